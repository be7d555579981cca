/*
 * A player rocket entering the cloud is immobilized, the Thunder child is shown, the cloud darkens
 * and Game is told to flash. time then counts down from ReactivateTime, and while it is non-zero
 * the cloud ignores further triggers.
 */
using UnityEngine;

public class EntityThunderCloud : MonoBehaviour
{
	public static float BoltTime = 0.6f;
	private static float ReactivateTime = 5;

	private GameObject cloud;
	private GameObject thunder;
	private float time = 0;
	private Color origColor;
	private Color lightningColor;

	void Awake ()
	{
		cloud = transform.FindChild("Mesh").gameObject;
		thunder = transform.FindChild("Thunder").gameObject;
	}

	void Start ()
	{
		thunder.SetActive(false);
        origColor = cloud.GetComponent<Renderer>().material.color;
		lightningColor = new Color(Color.gray.r * 0.5f, Color.gray.g * 0.5f, Color.gray.b * 0.5f, origColor.a);
	}

	void Update ()
	{
		if (time != 0)
		{
			time = Mathf.Max(time - Time.deltaTime, 0);
			// Example with the defaults: time starts at 5 and the bolt hides once it drops to 4.4.
			// Color.Lerp clamps time - 3.5, so the cloud stays at lightningColor until 4.5, fades
			// back over the next second and is at origColor from 3.5.
			if (time <= ReactivateTime - BoltTime && thunder.activeSelf)
				thunder.SetActive(false);
            cloud.GetComponent<Renderer>().material.color = Color.Lerp(origColor, lightningColor, time - ReactivateTime * 0.7f);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (time != 0)
			return;
		Transform player = other.transform.root;
		if (player == null)
			return;
		Rocket playerRocket = player.GetComponent<Rocket>();
		if (playerRocket == null)
			return;
        GameObject.Find("Global").GetComponent<Global>().AudioMgr.PlaySound("Thunder");
		playerRocket.Immobilize();
		thunder.SetActive(true);
        cloud.GetComponent<Renderer>().material.color = Color.gray * 0.5f;
		GameObject.Find("Game").GetComponent<Game>().ThunderStruck();
		time = ReactivateTime;
	}
}
