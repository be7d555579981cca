using UnityEngine;

// Game/ItemHelper: the scale that every pickup's mesh takes
public class ItemHelper : MonoBehaviour
{
	public Vector3 itemScale = Vector3.one;
}
