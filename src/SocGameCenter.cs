using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Specialisation of soc base class for Apple Game Center.
/// </summary>
public class SocGameCenter : SocBase {
} // class
