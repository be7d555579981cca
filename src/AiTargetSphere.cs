using UnityEngine;

// The rocket's AiTarget child: pointCount points on a circle around it, in the plane of play, that enemies fly at
public class AiTargetSphere : MonoBehaviour
{
	public int pointCount = 8;
	public float radius = 20;

	public Vector3 GetAiPoint(int i)
	{
		return transform.position + Quaternion.AngleAxis(i * 360f / pointCount, Vector3.forward) * Vector3.right * radius;
	}
}
