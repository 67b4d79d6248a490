// Stand-in for the Boo.Lang runtime (ICallable, RuntimeServices) and the UnityScript.Lang
// namespace that scripts converted from UnityScript name.
namespace Boo.Lang
{
    public interface ICallable
    {
        object Call(object[] args);
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool EqualityOperator(object lhs, object rhs)
        {
            return object.Equals(lhs, rhs);
        }

        public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
        public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
        public static string op_Addition(object lhs, string rhs) { return lhs + rhs; }

        // The substring from begin up to (not including) end. A negative index counts from the
        // end of the string; indexes are kept within the string.
        public static string Mid(string s, int begin, int end)
        {
            begin = Index(s, begin);
            end = Index(s, end);
            return end > begin ? s.Substring(begin, end - begin) : string.Empty;
        }

        private static int Index(string s, int i)
        {
            if (i < 0) i += s.Length;
            return i < 0 ? 0 : (i > s.Length ? s.Length : i);
        }
    }
}

namespace UnityScript.Lang
{
    // Only the namespace is named by src (a using); it holds no members src calls.
    internal static class Namespace { }
}
