// Stand-in for the CnControls virtual joystick plug-in: its axes are the player's Input axes.
using UnityEngine;

namespace CnControls
{
	public static class CnInputManager
	{
		public static float GetAxis(string axisName)
		{
			return Input.GetAxis(axisName);
		}
	}
}
