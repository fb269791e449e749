// Stand-in for the UnityScript library (UnityScript.Lang), which no registry serves: the
// dynamic Array, with the members that the game's scripts call.
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        private readonly List<object> items = new List<object>();

        public int length => this.items.Count;

        public object this[int index] => this.items[index];

        public void Push(object value) => this.items.Add(value);
    }
}
