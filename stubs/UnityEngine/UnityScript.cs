// Plain stand-in for the engine's UnityScript runtime namespace, which the physics-to-animation tool imports but does not use.
namespace UnityScript.Lang
{
	public static class Extensions
	{
	}
}
