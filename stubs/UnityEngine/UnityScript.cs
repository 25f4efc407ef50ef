// Stands in for the UnityScript runtime classes the scripts call (UnityScript.Lang.Array, UnityRuntimeServices, Extensions).
using System.Collections;

namespace UnityScript.Lang
{
	// UnityScript's growable untyped array
	public class Array : IEnumerable
	{
		ArrayList items = new ArrayList();
		public Array() { }
		public object this[int index] { get => items[index]; set { while (items.Count <= index) items.Add(null); items[index] = value; } }
		public int length => items.Count;
		public int Count => items.Count;
		public void push(object value) { items.Add(value); }
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public static class Extensions
	{
		public static int get_length(System.Array a) => a.Length;
	}

	public static class UnityRuntimeServices
	{
		// a list enumerator lets Update write the loop variable back, as UnityScript's for-in does
		class ListEnumerator : IEnumerator
		{
			public IList list; public int i = -1;
			public object Current => list[i];
			public bool MoveNext() => ++i < list.Count;
			public void Reset() { i = -1; }
		}
		public static IEnumerator GetEnumerator(object o) => o is IList l && !l.IsReadOnly && !l.IsFixedSize ? new ListEnumerator { list = l } : o is IEnumerable e ? e.GetEnumerator() : new object[0].GetEnumerator();
		public static void Update(IEnumerator e, object value) { if (e is ListEnumerator le && !Equals(le.list[le.i], value)) le.list[le.i] = value; }
	}
}
