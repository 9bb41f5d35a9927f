// Stand-in for UnityScript's Array (UnityScript.Lang.Array): a plain list.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();
		public int length => items.Count;
		public void RemoveAt(int index) => items.RemoveAt(index);
		public override string ToString() => string.Join(",", items);
	}
}
