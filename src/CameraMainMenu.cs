/*
 * Sets up the main menu scene: finds or creates the HudCanvas (landscape prefab on Android TV,
 * portrait otherwise), shows the bottom banner, resets time and audio pitch, initializes the
 * player rocket, and sends Escape presses to the HUD's back handler.
 */
using UnityEngine;

public class CameraMainMenu : MonoBehaviour {

    public GameObject hudPortrait;
    public GameObject hudLandscape;

    private Global global;
    private HudMainMenu hudCanvas;

    // Use this for initialization
    void Start () {
        global = GameObject.Find ("/Global").GetComponent<Global> ();

        // Instantiating only when no HudCanvas exists avoids creating a second one.
        if (GameObject.Find ("/HudCanvas") == null) {
            GameObject canvasMainMenu = UnityHelper.IsAndroidTV ? Instantiate (hudLandscape) : Instantiate (hudPortrait);
            canvasMainMenu.name = "HudCanvas";
        }

        // Looked up by path so hudCanvas is set whether the canvas was found or just created;
        // Update depends on it.
        hudCanvas = GameObject.Find("/HudCanvas").GetComponent<HudMainMenu>();

        global.Ads.ShowBottomBanner ();

        // 0.02 s gives 50 physics steps per second at timeScale 1.
        Time.fixedDeltaTime = 0.02f;
        Time.timeScale = 1f;
        global.AudioMgr.GlobalPitch = 1;
        GameObject.FindGameObjectWithTag ("Player").GetComponent<Rocket> ().Init ();

        if (UnityHelper.IsAndroidTV)
            transform.position -= Vector3.right * 8; // Move camera to see rocket on landscape mode
   }

    // Update is called once per frame
    void Update () {
       
        if (Input.GetKeyDown (KeyCode.Escape)) {
            hudCanvas.BackHwButtonPressed ();
        }
    }
}
