/*
 * Drives the laboratory scene's camera. Start looks up shared scene objects, starts the music and
 * a looped sound, hides the bottom banner, and initializes the rocket and the HUD. Each frame,
 * Update may queue one of two hint popup sequences and lock swiping and the UI until the nested
 * listener reports that the queue has finished. Otherwise a horizontal mouse or touch drag rotates
 * the platform. The swipeBlock flag is the state shared by Update, BlockUi and the listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraUpgradeRocket : MonoBehaviour {
	private Vector2 firstPressPos;
	private Vector2 currentSwipe;
	private float toPosX;
	private bool isDragging;
	private bool swipeBlock;
	private Global global;
	private Transform platform;
	private PlatformBase platformBase;
	private PopUp popUp;

	private void Start() {
		global = GameObject.Find("Global").GetComponent<Global>();
		global.AudioMgr.PlayMusic("Moon");
		platform = GameObject.Find("PlatformBase").transform;
		platformBase = platform.GetComponent<PlatformBase>();
		popUp = GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>();

		global.AudioMgr.PlaySoundLooped("Swosh");
		global.Ads.HideBottomBanner();

		GameObject.FindGameObjectWithTag("Player").GetComponent<Rocket>().Init();
		GameObject.Find("/HudCanvas").GetComponent<HudRocketUpgrade>().Init();

		// On Android TV the camera moves to a fixed position, and every child camera narrows to a
		// 30 degree field of view.
		if (UnityHelper.IsAndroidTV) {
			transform.position = new Vector3(-4.5f, 9.0f, -35.0f);
			foreach (Camera cam in transform.GetComponentsInChildren<Camera>()) {
				cam.fieldOfView = 30f;
			}
		}
	}

	private void Update() {
		// Both hint checks run every frame before the block test, so each one queues its popups
		// whenever its UserData call returns true.
		if (global.UserData.ShowHintLaboratoryIntro()) {
			popUp.SetListener(new PopUpListener(this));
			popUp.Duration = 3f;
			popUp.QueuedPopUp("Welcome\nat the\nlaboratory", 0.5f);
			popUp.QueuedPopUp("This is the\nplace where\nall upgrades\nare done");
			popUp.QueuedPopUp("To start\nworking on\nyour rocket");
			popUp.QueuedPopUp("Launch\nthis prototype\ninto the sky");
			popUp.QueuedPopUp("And collect\nsome coins");
			swipeBlock = true;
			BlockUi(true);
		}
		if (global.UserData.ShowHintHowToUpgrade()) {
			popUp.SetListener(new PopUpListener(this));
			popUp.Duration = 3f;
			popUp.QueuedPopUp("To make your\nfirst upgrade", 0.5f);
			popUp.QueuedPopUp("Select the part\nof your interest");
			popUp.QueuedPopUp("And press\n'part upgrade'\nbutton");
			popUp.QueuedPopUp("You can also");
			popUp.QueuedPopUp("Improve\nmounting strenght\nof a part");
			popUp.QueuedPopUp("by holding\n'mounting strength'\nbutton\nrespectively");
			popUp.QueuedPopUp("And that's all");
			popUp.QueuedPopUp("Now you can\nstart working\non your\nrocket");
			swipeBlock = true;
			BlockUi(true);
		}

		// While a hint sequence or BlockSwiping holds the block, no drag input is read, and
		// isDragging keeps whatever value it had.
		if (swipeBlock) {
			return;
		}

		if (Input.GetMouseButtonDown(0)) { // if finger touches the screen
			isDragging = false;
			firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y) ;      
		} else if(Input.GetMouseButton(0)) { // if finger touches the screen
			// This is the movement since the previous frame, because firstPressPos is overwritten
			// with the current position at the end of every held frame.
			currentSwipe = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - firstPressPos;
			float speedX = currentSwipe.x / Screen.width;
			// Example: on a 1000 px wide screen, a 30 px move gives 0.03 and calls Rotate(-3). A
			// 100 px move clamps to 0.05 and calls Rotate(-5).
			speedX = Mathf.Clamp(speedX, -0.05f, 0.05f);
			// Once any frame has moved, isDragging stays true for the rest of the press, so
			// IsDragging still reports a drag on frames with no movement.
			if (speedX != 0f || isDragging) {
				isDragging = true;
				platformBase.Rotate(-speedX * 100f);
			}
			firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		} else if (Input.GetMouseButtonUp(0)) {
			isDragging = false;
		}
	}

	public bool IsDragging {
		get { return isDragging; }
	}

	public void BlockSwiping(bool block) {
		swipeBlock = block;
	}

	public bool IsSwipingBlocked {
		get { return swipeBlock; }
	}

	/// <summary>
	/// Sets the swipe block, then enables or disables every Button or Slider under /HudCanvas/Main,
	/// inactive ones included. It also sets the blocked flag on each PartUpgrade found under
	/// Rocket/Meshes.
	/// </summary>
	public void BlockUi(bool block) {
		BlockSwiping(block);
		Selectable[] buttons = GameObject.Find("/HudCanvas/Main").GetComponentsInChildren<Selectable>(true);
		foreach (Selectable button in buttons) {
			// A Selectable that is neither a Button nor a Slider is left as it is.
			if (button.GetComponent<Button>() != null) {
				button.GetComponent<Button>().enabled = !block;
			} else if (button.GetComponent<Slider>() != null) {
				button.GetComponent<Slider>().enabled = !block;
			}
		}

		PartUpgrade[] upgrades = GameObject.Find("Rocket/Meshes").GetComponentsInChildren<PartUpgrade>();
		foreach (PartUpgrade upgrade in upgrades) {
			upgrade.blocked = block;
		}
	}

	/// <summary>
	/// Reads the same flag as IsSwipingBlocked, so a call to BlockSwiping alone also makes this
	/// true.
	/// </summary>
	public bool IsUiBlocked {
		get { return swipeBlock; }
	}

	/// <summary>
	/// Ignores events for single popups. Only when the whole queue finishes does it clear the swipe
	/// and UI block that Update set.
	/// </summary>
	private class PopUpListener : PopUp.Listener {
		private CameraUpgradeRocket cam;
		public PopUpListener(CameraUpgradeRocket camera) {
			cam = camera;
		}
		public void OnPop(string text) {} 
		public void OnOut(string text) {}
		public void OnQueuedPopUpFinished() {
			cam.swipeBlock = false;
			cam.BlockUi(false);
		}
	}
}
