/*
 * Shared helpers: looping curve approximations of sine and cosine built in Awake, recursive name
 * searches over a transform hierarchy, a time formatter, and Android share intents sent through
 * the Java bridge. Sin and Cos need this instance's Awake to have run; the search and format
 * helpers are static.
 */
using UnityEngine;
using System.Collections.Generic;

public class Utils : MonoBehaviour
{
    AnimationCurve sin;
    AnimationCurve cos;

    private void Awake()
    {
        InitTrigonometricFunctions();
    }

    /// <summary>
    /// phase is in whole cycles, not radians, so 0.25 is the peak and 1.0 one full turn. The Loop
    /// wrap modes repeat the curve for any phase, e.g. Sin(1.25) equals Sin(0.25) = 1.
    /// </summary>
    public float Sin(float phase)
    {
        return sin.Evaluate(phase);
    }

    public float Cos(float phase)
    {
        return cos.Evaluate(phase);
    }

    void InitTrigonometricFunctions()
    {
        // Keys sit at every quarter cycle with zero tangents, so the curve eases between them
        // rather than following a true sine. At phase 0.125 the ease from 0 to 1 gives 0.5, while
        // sin 45° is about 0.707.
        sin = new AnimationCurve(new Keyframe[]
        {
            new Keyframe(0.00f, 0.0f, 0, 0),
            new Keyframe(0.25f, 1.0f, 0, 0),
            new Keyframe(0.50f, 0.0f, 0, 0),
            new Keyframe(0.75f, -1.0f, 0, 0),
            new Keyframe(1f, 0.0f, 0, 0)
        });
        sin.preWrapMode = WrapMode.Loop;
        sin.postWrapMode = WrapMode.Loop;

        cos = new AnimationCurve(new Keyframe[]
        {
            new Keyframe(0, 1.0f, 0, 0),
            new Keyframe(0.25f, 0.0f, 0, 0),
            new Keyframe(0.50f, -1.0f, 0, 0),
            new Keyframe(0.75f, 0.0f, 0, 0),
            new Keyframe(1f, 1.0f, 0, 0)
        });
        cos.preWrapMode = WrapMode.Loop;
        cos.postWrapMode = WrapMode.Loop;
    }

    /// <summary>
    /// Each child is tested, then its whole subtree, before the next sibling. node's own name
    /// counts only when no descendant matches.
    /// </summary>
    public static Transform FindTransform(Transform node, string transformName)
    {
        // Depth first search
        foreach (Transform child in node)
        {
            if (child.name == transformName)
                return child;

            Transform found = FindTransform(child, transformName);
            if (found != null)
                return found;
        }

        return node.name == transformName ? node : null;
    }

    public static Transform[] FindTransforms(Transform node, string transformName)
    {
        List<Transform> transformList = new List<Transform>();

        if (node.name == transformName)
            transformList.Add(node);

        foreach (Transform child in node)
        {
            Transform[] found = FindTransforms(child, transformName);
            if (found != null)
                transformList.AddRange(found);
        }

        // Returns null rather than an empty array when nothing matches, which is why the recursive
        // call above checks for null.
        return transformList.Count == 0 ? null : transformList.ToArray();
    }

    public static string TimeToString(float seconds)
    {
        System.TimeSpan time = System.TimeSpan.FromSeconds(seconds);
        // Minutes is the minutes component of the span, so whole hours are dropped, and
        // milliseconds are cut to hundredths. 75.456 gives 01:15.45, and 3725 gives 02:05.00.
        return string.Format("{0:00}:{1:00}.{2:00}", time.Minutes, time.Seconds, time.Milliseconds / 10);
    }

    /// <summary>
    /// Builds an ACTION_SEND intent of type text/plain with subject and text extras, then starts it
    /// from the current Unity player activity. It depends on the Android runtime.
    /// </summary>
    public void ShareText(string subject, string text)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("startActivity", intentObject);
    }

    public void ShareImage(string subject, string text, string absoluteName, string fileType)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // The MIME type is built from fileType; for example, png gives image/png.
        intentObject.Call<AndroidJavaObject>("setType", "image/"+fileType);
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", absoluteName);
        // The image is attached as EXTRA_STREAM, using a file URI that Uri.fromFile makes from
        // absoluteName.
        AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("startActivity", intentObject);
    }
}
