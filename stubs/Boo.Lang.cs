// Stand-in for the Boo runtime (Boo.Lang), which no registry serves: only the string
// concatenation that the game's scripts call.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) => lhs + rhs;

        public static string op_Addition(string lhs, object rhs) => lhs + Text(rhs);

        public static string op_Addition(object lhs, string rhs) => Text(lhs) + rhs;

        private static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
