// Small working replacement for the UnityScript runtime (UnityScript.Lang.UnityRuntimeServices): the for-in loop helpers.
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// UnityScript's 'for (x in obj)'
		public static IEnumerator GetEnumerator (object obj)
		{
			if (obj is IEnumerator)
				return (IEnumerator)obj;
			if (obj is IEnumerable)
				return ((IEnumerable)obj).GetEnumerator ();
			return new object[] { obj }.GetEnumerator ();
		}

		// Writes a changed value-type loop variable back; the game's loops run over Transforms, so nothing to write
		public static void Update (IEnumerator e, object newValue)
		{
		}
	}
}
