// Stand-in for the UnityScript runtime (Boo.Lang, Boo.Lang.Runtime, UnityScript.Lang) that the
// scripts translated from UnityScript name. No registry serves it; only the called members are here,
// and UnityScript.Lang holds no Array type, so System.Array stays the one the scripts mean.
namespace Boo.Lang
{
	internal static class Placeholder { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>UnityScript's + on a string: the two joined as text.</summary>
		public static string op_Addition(string left, string right) => left + right;
		public static string op_Addition(string left, object right) => left + right;
	}
}

namespace UnityScript.Lang
{
	public static class Extensions
	{
		/// <summary>UnityScript's array .length.</summary>
		public static int get_length(System.Array array) => array.Length;
	}
}
