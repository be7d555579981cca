// Stand-in for the Unity engine API: Behaviour.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				Engine.Refresh(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return running; }
		}
	}
}
