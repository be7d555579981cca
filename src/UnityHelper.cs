/*
 * Static helpers: two Android queries made through Unity's Java bridge classes, and a point
 * rotation. GetUniqueDeviceId reads the secure android_id setting through the current activity's
 * content resolver, and it logs and returns null if any bridge call throws. IsAndroidTV compares
 * the UI mode manager's current mode type with the television constant, and it does not catch
 * exceptions from the bridge. RotateAroundPivot moves a point into pivot-relative space, rotates
 * it there and moves it back.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class UnityHelper : MonoBehaviour {
public static string GetUniqueDeviceId() {
	/* Source: http://answers.unity3d.com/questions/1003064/android-unique-id.html
	 * Source: http://stackoverflow.com/questions/2785485/is-there-a-unique-android-device-id*/
	try {
		AndroidJavaClass cUPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = cUPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
		AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
		return secure.CallStatic<string>("getString", contentResolver, "android_id");
	} catch(Exception ex) {
		Debug.Log(ex);
		return null;
	}
}

public static int GetPlatformId() {
	return 1;
}

// rotate point around pivot using quaternion
public static Vector3 RotateAroundPivot(Vector3 point, Vector3 pivot, Quaternion angle) {
	// E.g. point (1,0,0) around pivot (0,0,0) with a 90° turn about Y gives (0,0,-1).
	return angle * (point - pivot) + pivot;
}

public static bool IsAndroidTV {
	get {
		AndroidJavaClass cUPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = cUPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaClass cContext = new AndroidJavaClass ("android.content.Context");
		AndroidJavaObject UI_MODE_SERVICE = cContext.GetStatic<AndroidJavaObject> ("UI_MODE_SERVICE");
		AndroidJavaObject uiModeManager = currentActivity.Call<AndroidJavaObject> ("getSystemService", UI_MODE_SERVICE);
		// The mode type and the television constant are both read from the device, so no value is
		// hard-coded here.
		int uiType = uiModeManager.Call<int> ("getCurrentModeType");
		AndroidJavaClass cConfiguration = new AndroidJavaClass ("android.content.res.Configuration");
		int UI_MODE_TYPE_TELEVISION = cConfiguration.GetStatic<int> ("UI_MODE_TYPE_TELEVISION");

		return UI_MODE_TYPE_TELEVISION == uiType;
	}
}

} // class
