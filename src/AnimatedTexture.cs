/*
 * Plays a sprite sheet of _uvTieX by _uvTieY frames at _fps by shifting the texture offset,
 * reading left to right from the top row. With a 4 by 2 grid at 10 fps, at 1.25 seconds the index
 * is 12 % 8 = 4, so u = 0, v = 1 and the offset is (0, 0).
 */
using UnityEngine;

public class AnimatedTexture : MonoBehaviour
{
	public int   _uvTieX = 1;
	public int   _uvTieY = 1;
	public int   _fps = 10;
	private Vector2 _size;

	private Renderer	_myRenderer;

	private int			_lastIndex = -1;

	private void Start () 
	{
		_size = new Vector2 (1.0f / _uvTieX, 1.0f / _uvTieY);

		_myRenderer = GetComponent<Renderer>();

		if (_myRenderer == null)
		{
			enabled = false;
		}
	}

	private void Update () 
	{		
		int spriteIndex = (int)(Time.timeSinceLevelLoad * _fps) % (_uvTieX * _uvTieY);

		if (spriteIndex != _lastIndex)
		{
			int u = spriteIndex % _uvTieX;
			int v = spriteIndex / _uvTieX;

			// The v term counts down from the top, because texture offsets are measured from the
			// bottom edge.
			Vector2 offset = new Vector2(u * _size.x, 1.0f - _size.y - v * _size.y);

			_myRenderer.material.SetTextureOffset("_MainTex", offset);
			_myRenderer.material.SetTextureScale("_MainTex", _size);

			_lastIndex = spriteIndex;
		}
		
	}
}
