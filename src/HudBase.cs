/*
 * Watches whether a joystick is connected and, on Android TV, shows a no-joystick info panel and
 * pauses a sibling HudCanvas when the pad is lost.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HudBase : MonoBehaviour {


	private bool	padAvailable;

	#region Monobehaviour functions

	// Use this for initialization
	protected void			Start() {
		// Seeded inverted so that the first Update sees a change and sets the panel state.
		padAvailable = !IsAvailable;
		EventSystem.current.GetComponent<StandaloneInputModule>().forceModuleActive = UnityHelper.IsAndroidTV;
	}

	protected void			Update() {
		if (UnityHelper.IsAndroidTV && padAvailable != IsAvailable) {
			padAvailable = IsAvailable;
			this.transform.FindChild("NoJoystick/Info").gameObject.SetActive(!padAvailable);
			if (!padAvailable && this.GetComponent<HudCanvas>() != null)
				this.GetComponent<HudCanvas>().Paused = true;
		}
	}

	#endregion
	#region Properties

	public bool				IsAvailable {
		get {
			string[]	joyNames = Input.GetJoystickNames();
			// Only the first reported joystick name counts, and an empty name is treated as
			// disconnected.
			return (joyNames != null && joyNames.Length > 0 && !string.IsNullOrEmpty(joyNames[0]));
		}
	}

	#endregion
}
