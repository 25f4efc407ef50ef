// Stands in for the UnityScript runtime classes the scripts call (UnityScript.Lang.Array).
using System.Collections;

namespace UnityScript.Lang
{
	// UnityScript's growable untyped array
	public class Array : IEnumerable
	{
		/// <summary>
		/// Only indexing, length, Count and push are here, unlike UnityScript's Array, which also
		/// has members such as Pop and Shift.
		/// </summary>
		ArrayList items = new ArrayList();
		public Array() { }
		public object this[int index] { get => items[index]; set { while (items.Count <= index) items.Add(null); items[index] = value; } }
		public int length => items.Count;
		public int Count => items.Count;
		public void push(object value) { items.Add(value); }
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}
}
