/*
 * Lets the player pick a rocket part by clicking it, and shows a floating label over each part. At
 * start, each PartUpgrade creates a PartSelector from a prefab and parents it to its own part. A
 * click sets the shared static CurrentSelection; RefreshPercentages then walks every child of the
 * Player's Meshes and updates each selector's highlight and percent. PartSelector reads part
 * levels and percents from the Global object's user data. Each frame it turns its label along -Z
 * and fades it by how squarely the part faces the camera.
 */
using UnityEngine;

public class PartSelector : MonoBehaviour
{
	private MeshRenderer icon;
	private tk2dTextMesh text;
	private tk2dTextMesh percent;
	
	private bool selected = false;
	
	/// <summary>
	/// Init must run before Select or Update, because it fills icon, text and percent, which both
	/// use; only the shown label is renamed, while part.name stays the key for the selection.
	/// </summary>
	public void Init(Transform part) {
		name = "Selector";
		transform.parent = part;
		// Centres the selector on the part's BoxCollider, so every part needs one.
		transform.localPosition = part.gameObject.GetComponent<BoxCollider>().center;
		transform.localRotation = Quaternion.identity;

		string label = part.name;
		if (string.Equals(label, "FuelTank")) {
			label = "Fuel\nTank";
		}
		if (string.Equals(label, "Generator")) {
			label = "Nitro\nTank";
		}
		if (string.Equals(label, "Ammo")) {
			label = "Ammo\nClip";
		}
		
		icon = transform.FindChild("Icon").GetComponent<MeshRenderer>();
		text = transform.FindChild("Text").GetComponent<tk2dTextMesh>();
		percent = transform.FindChild("Percent").GetComponent<tk2dTextMesh>();
		text.text = label;
		
		// Goes through the property so the percent text is shown or hidden for the starting state
		// too.
		Select = string.Equals(part.name, PartUpgrade.CurrentSelection);
	}
	
	public bool Select{ 
		get {
			return selected;
		}
		set {
			// With no part chosen, only the percent text is hidden; selected is assigned just in
			// the else branch, so it keeps its previous value here.
			if (PartUpgrade.CurrentSelection == null) {
				percent.gameObject.SetActive(false);
			} else {
				Global global = GameObject.Find("Global").GetComponent<Global>();
				
				// Level and percent are looked up for CurrentSelection, not for this selector's
				// own part; the percent shows only when that part is below Rocket.UpgradesCount
				// and value is true.
				bool upgradable = global.UserData.RocketUpgrade.PartLevel[PartUpgrade.CurrentSelection] < Rocket.UpgradesCount;
				percent.gameObject.SetActive(upgradable && value);
				if (upgradable && value) {
					Percent = (int)global.UserData.RocketUpgrade.PartPercent[PartUpgrade.CurrentSelection];
				}
				
				selected = value;
			}
		}
	}
	
	public int Percent{ set{
				percent.text = string.Format("{0}%", value);
			}
	}
	
	private void Update() {
		if (transform.parent != null) {
			
			// Keeps the label facing along -Z whatever way the part is turned.
			transform.rotation = Quaternion.LookRotation(Vector3.back);
			// Hull and Engine labels stay fully opaque: red when selected, white otherwise.
			if (string.Equals("Hull", transform.parent.name) || string.Equals("Engine", transform.parent.name)) {
				text.color = selected ? new Color(1.0f, 0.0f, 0.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 1.0f);
				percent.color = selected ? new Color(1.0f, 0.0f, 0.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 1.0f);
				icon.material.color = selected ? new Color(1.0f, 0.0f, 0.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 1.0f);
			} else {
				// The dot of the part's back direction with the camera's view direction is 1 when
				// the part faces the camera head on and 0.5 at 60 degrees away.
				float alpha = Vector3.Dot(-transform.parent.forward, Camera.main.transform.forward);
				// The part can be clicked only while that dot is above 0.5.
				transform.parent.GetComponent<BoxCollider>().enabled = alpha > 0.5f;
				
				// Remaps 0.5..1 onto 0..1, so a dot of 0.75 gives alpha 0.5 and anything at or
				// below 0.5 gives 0; labels vanish at the same angle where clicks stop.
				alpha = Mathf.Max(0.0f, alpha*2.0f - 1.0f);
				text.color = selected ? new Color(1.0f, 0.0f, 0.0f, alpha) : new Color(1.0f, 1.0f, 1.0f, alpha);
				percent.color = selected ? new Color(1.0f, 0.0f, 0.0f, alpha) : new Color(1.0f, 1.0f, 1.0f, alpha);
				icon.material.color = selected ? new Color(1.0f, 0.0f, 0.0f, alpha) : new Color(1.0f, 1.0f, 1.0f, alpha);
			}
			
		}
	}
	
}

public class PartUpgrade : MonoBehaviour
{
	/// <summary>
	/// Name of the chosen part, shared by every PartUpgrade and PartSelector; null until the first
	/// click.
	/// </summary>
	public static string CurrentSelection;
	public bool blocked;
	private HudRocketUpgradeButtonsUpgr uiUpgrades;
	private Global global;
	
    void Start () {
		global = GameObject.Find("Global").GetComponent<Global>();
		uiUpgrades = GameObject.Find("/HudCanvas/Main/Bottom").GetComponent<HudRocketUpgradeButtonsUpgr>();
		// Sets the click collider to 2 units on each local axis.
		gameObject.GetComponent<BoxCollider>().size = Vector3.one*2.0f;
		
		GameObject selectorGo = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/PartSelector"));
		selectorGo.GetComponent<PartSelector>().Init(this.transform);
		
		// Read once at Start; later changes to the camera's IsUiBlocked reach this part only if
		// blocked is set again from outside.
		blocked = Camera.main.GetComponent<CameraUpgradeRocket>().IsUiBlocked;
	}
	
	public static void RefreshPercentages(){
		// Each child of Meshes is expected to have a Selector child, which PartUpgrade.Start
		// creates.
		Transform partsTransform = GameObject.FindGameObjectWithTag("Player").transform.FindChild("Meshes");
        for (int i = 0; i < partsTransform.childCount; i++) {
			Transform child = partsTransform.GetChild(i);
			PartSelector selector = child.FindChild("Selector").GetComponent<PartSelector>();
			
			if (string.Equals(child.name, PartUpgrade.CurrentSelection)) {
				Global global = GameObject.Find("Global").GetComponent<Global>();
				int percentage = (int)global.UserData.RocketUpgrade.PartPercent[PartUpgrade.CurrentSelection];
				selector.Percent = percentage;
			}
			// Select on the chosen part can set Percent again if the part is still upgradable.
			selector.Select = string.Equals(child.name, PartUpgrade.CurrentSelection);
		}
	}
	
	
	public void OnMouseDown(){
		// Clicking the part that is already chosen does nothing, so the sound and refreshes do not
		// repeat.
		if (blocked || string.Equals(CurrentSelection, transform.name)) {
			return;
		}

		// Must be stored before the refresh calls below, because they all read CurrentSelection.
		CurrentSelection = transform.name;

		global.AudioMgr.PlaySound("Click");
		
		uiUpgrades.Refresh();
		
		RefreshPercentages();
		
		GameObject.Find("/HudCanvas").GetComponent<HudRocketUpgrade>().PartSelected(CurrentSelection);
	}
	
	private void OnMouseEnter(){
	}

	private void OnMouseExit(){
	}

	private void OnMouseUp(){
	}
}
