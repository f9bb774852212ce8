// Plain stand-in for the engine's UnityScript runtime namespace, which part 001 imports but does not use.
namespace UnityScript.Lang
{
	public static class Extensions
	{
	}
}
