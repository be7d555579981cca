/*
 * Draws a marker at the player's record height and keeps its text and line offset sideways by half
 * the camera's visible width. Start converts the saved record to a world height and hides the
 * marker when there is no record or MoonReachedAt is nonzero.
 */
using UnityEngine;

public class RecordLine : MonoBehaviour 
{
    private Transform player;
    private CameraController mainCam;

    private Transform text;
    private Transform line;

    private float recordGUnits = 0;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        mainCam = Camera.main.GetComponent<CameraController>();
        UserData userData = GameObject.Find("Global").GetComponent<Global>().UserData;

        text = transform.FindChild("Text");
        line = transform.FindChild("Line");

        // The record is scaled linearly into world units; a record of 119427.5 maps to half of
        // BuildScene.WorldHeight.
        recordGUnits = userData.RecordDistance / 238855f * BuildScene.WorldHeight;

        if (recordGUnits == 0 || userData.MoonReachedAt != 0)
            gameObject.SetActive(false);
    }

    private void LateUpdate ()
    {
        // Runs after the player moves each frame, so the marker tracks the player's x and z while
        // its height stays fixed.
        transform.position = new Vector3(player.position.x, recordGUnits, player.position.z);

        // The width is measured at a depth equal to the camera's negated z.
        float frustumHalf = mainCam.GetFrustumWidthAt(-mainCam.transform.position.z) * 0.5f;

        text.localPosition = 
            new Vector3(frustumHalf, text.localPosition.y, text.localPosition.z);

        line.localPosition = 
            new Vector3(frustumHalf, line.localPosition.y, line.localPosition.z);
    }

}
