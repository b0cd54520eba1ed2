// Stand-in for java.util.ArrayList, the list type that the Konik getters return.
using System.Collections.Generic;
using System.Linq;

namespace java.util
{
    public class ArrayList<T> : List<T>
    {
        public object[] toArray() => this.Cast<object>().ToArray();

        public override string ToString() => "[" + string.Join(", ", this) + "]";
    }
}
