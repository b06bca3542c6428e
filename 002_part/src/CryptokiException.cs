using System;

namespace Cryptware.NCryptoki
{
    /// <summary>
    /// A call the module answered with an error code.
    /// </summary>
    public class CryptokiException : Exception
    {
        public CryptokiException(int error) : base(GetErrorString(error))
        {
            ErrorString = GetErrorString(error);
        }

        public string ErrorString { get; private set; }

        /// <summary>
        /// The PKCS#11 name of a return value, or its hexadecimal text for a value without a name.
        /// </summary>
        public static string GetErrorString(int error)
        {
            return Pkcs11Names.Lookup(Pkcs11Names.ReturnValues, error) ?? "0x" + error.ToString("X8");
        }

        internal static void Check(int error)
        {
            if (error != 0)
            {
                throw new CryptokiException(error);
            }
        }
    }
}
