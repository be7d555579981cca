// Stand-in for 2D Toolkit's text mesh component (tk2dTextMesh): holds its text and color.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	// Width of one character and height of one line, in local units, used to estimate the mesh bounds.
	private const float CharWidth = 0.5f;
	private const float LineHeight = 1f;

	[SerializeField]
	private string _text = "";
	[SerializeField]
	private Color _color = Color.white;

	public string text
	{
		get { return _text; }
		set { _text = value ?? ""; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		string[] lines = (str ?? "").Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			longest = Mathf.Max(longest, line.Length);
		}
		Vector3 size = new Vector3(longest * CharWidth, lines.Length * LineHeight, 0f);
		return new Bounds(Vector3.zero, size);
	}
}
