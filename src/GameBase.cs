/*
 * Base scene behaviour holding an electricity curve; by default every position counts as in space.
 */
using UnityEngine;

public class GameBase : MonoBehaviour
{
	public AnimationCurve electricity;

	virtual public bool IsInSpace (Vector3 position)
	{
		return true;
	}
}
