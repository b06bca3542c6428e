using System;

namespace Cryptware.NCryptoki
{
    /// <summary>
    /// Text encodings of binary data.
    /// </summary>
    internal static class Base64Codec
    {
        /// <summary>
        /// Turns length characters of hexadecimal text, from offset on, into bytes.
        /// </summary>
        internal static byte[] ConvertHex(string text, int offset, int length)
        {
            byte[] value = new byte[length / 2];
            for (int i = 0; i < value.Length; i++)
            {
                value[i] = Convert.ToByte(text.Substring(offset + 2 * i, 2), 16);
            }
            return value;
        }
    }
}
