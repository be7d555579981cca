/*
 * A serializable pair of floats whose alias properties min/max, left/right and from/to all read
 * and write the same two fields, so setting min also changes left and from.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TwoValues {
public float first;
public float second;

public TwoValues() {
	first = 0;
	second = 0;
}

public TwoValues(float first, float second) {
	this.first = first;
	this.second = second;
}

public void SetBoth(float value) {
	first = value;
	second = value;
}

public float min {
	get { return first; }
	set { first = value; }
}

public float max {
	get { return second; }
	set { second = value; }
}

public float left {
	get { return first; }
	set { first = value; }
}

public float right {
	get { return second; }
	set { second = value; }
}

public float from {
	get { return first; }
	set { first = value; }
}

public float to {
	get { return second; }
	set { second = value; }
}


} // class
