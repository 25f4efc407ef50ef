// Stands in for the Boo runtime helpers (Boo.Lang.Runtime.RuntimeServices) the scripts call.
using System;

namespace Boo.Lang
{
	// present so `using Boo.Lang;` resolves
	public class Hash : System.Collections.Hashtable { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string a, string b) => a + b;
		public static bool EqualityOperator(object a, object b)
		{
			if (a == null || b == null) return a == b;
			if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string)) return Convert.ToDouble(a) == Convert.ToDouble(b);
			return a.Equals(b);
		}
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType);
		}
		// slice from begin to the end; a negative begin counts from the end
		public static Array GetRange1(Array source, int begin)
		{
			if (begin < 0) begin = Math.Max(0, source.Length + begin);
			int n = Math.Max(0, source.Length - begin);
			Array r = Array.CreateInstance(source.GetType().GetElementType(), n);
			if (n > 0) Array.Copy(source, begin, r, 0, n);
			return r;
		}
	}
}
