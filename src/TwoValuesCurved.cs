/*
 * Adds an AnimationCurve, linear from 0 to 1 by default, that GetValueAt uses to interpolate
 * between min and max.
 */
using UnityEngine;

[System.Serializable]
public class TwoValuesCurved : TwoValues {
public AnimationCurve curve;

public TwoValuesCurved(): base() {
	curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
}

public TwoValuesCurved(float first, float second, AnimationCurve curve = null) : base(first, second) {
	this.curve = curve ?? AnimationCurve.Linear(0f, 0f, 1f, 1f);
}

public float GetValueAt(float i) {
	// With min 2, max 10 and the linear curve, i = 0.25 gives 2 + 8 × 0.25 = 4.
	return min + (max - min) * curve.Evaluate(i);
}

} // class
