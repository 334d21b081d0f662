/*
 * Exposes one byte array built once from a UTF-8 string literal; every caller gets the same
 * mutable instance.
 */
using System.Text;

namespace ObjectCache
{
    internal static class Key
    {
        private static readonly byte[] _keyArray = Encoding.UTF8.GetBytes("12345678901234567890123456789012");

        internal static byte[] KeyArray { get { return _keyArray; } }
    }
}
