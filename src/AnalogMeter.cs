using UnityEngine;

// Dial on the HUD (speed, fuel, nitro): turns its child "Needle" between minAngle and maxAngle as Value goes from 0 to maxValue
public class AnalogMeter : MonoBehaviour
{
	public float maxValue = 100;
	public float minAngle = 120;
	public float maxAngle = -120;

	private float value;

	public float Value
	{
		get { return value; }
		set
		{
			this.value = value;

			Transform needle = transform.FindChild("Needle");
			if (needle != null)
			{
				needle.localRotation = Quaternion.Euler(0, 0, Mathf.Lerp(minAngle, maxAngle, value / maxValue));
			}
		}
	}
}
