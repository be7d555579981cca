// Stand-in for the Unity engine API: AudioClip (a name and a length; blank clips last 1 s unless set).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		float clipLength = 1f;

		public float length
		{
			get { return clipLength; }
			set { clipLength = value; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}
}
