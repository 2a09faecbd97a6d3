// Small working replacement for the Boo runtime (Boo.Lang.Runtime.RuntimeServices): the members the game's decompiled UnityScript calls.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// UnityScript's string '+'
		public static string op_Addition (string lhs, string rhs)
		{
			return (lhs ?? "") + (rhs ?? "");
		}

		// UnityScript's conversion of a dynamically typed value to a declared type
		public static object Coerce (object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType (value))
				return value;
			foreach (Type t in new Type[] { value.GetType (), toType }) {
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Public | BindingFlags.Static)) {
					if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType
						&& m.GetParameters ().Length == 1 && m.GetParameters () [0].ParameterType.IsInstanceOfType (value))
						return m.Invoke (null, new object[] { value });
				}
			}
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom (toType))
				return Convert.ChangeType (value, toType);
			throw new InvalidCastException ("Cannot convert " + value.GetType () + " to " + toType);
		}
	}
}
