using UnityEngine;

// The rocket's aim cross (its AimCross child): put on the point the gun aims at
public class AimCrossController : MonoBehaviour
{
	public void Set(Vector3 point)
	{
		transform.position = point;
	}
}
