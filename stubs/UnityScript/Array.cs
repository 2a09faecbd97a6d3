// Small working replacement for the UnityScript runtime's JavaScript-style Array (UnityScript.Lang.Array).
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public int length {
			get { return Count; }
		}

		public void Add (object value)
		{
			InnerList.Add (value);
		}

		public object this [int index] {
			get { return InnerList [index]; }
			set { InnerList [index] = value; }
		}
	}
}
