using System;

namespace Cryptware.NCryptoki
{
    /// <summary>
    /// A fault inside the library, such as a module that hands out no function table.
    /// </summary>
    public class InternalException : Exception
    {
        public InternalException(string message) : base(message)
        {
        }
    }
}
