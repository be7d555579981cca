// Stand-in for the Unity engine API: UnityEngine.Rendering (the enums that shader settings take).
namespace UnityEngine.Rendering
{
	public enum BlendMode
	{
		Zero,
		One,
		DstColor,
		SrcColor,
		OneMinusDstColor,
		SrcAlpha,
		OneMinusSrcColor,
		DstAlpha,
		OneMinusDstAlpha,
		SrcAlphaSaturate,
		OneMinusSrcAlpha
	}

	public enum CullMode
	{
		Off,
		Front,
		Back
	}

	public enum CompareFunction
	{
		Disabled,
		Never,
		Less,
		Equal,
		LessEqual,
		Greater,
		NotEqual,
		GreaterEqual,
		Always
	}
}
