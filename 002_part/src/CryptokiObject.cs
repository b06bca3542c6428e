using System;
using System.Collections;
using System.Text;

namespace Cryptware.NCryptoki
{
    /// <summary>
    /// An object on the token. Its values are read from the token each time they are asked for.
    /// </summary>
    public class CryptokiObject
    {
        private const int CKR_ATTRIBUTE_SENSITIVE = 0x11;
        private const int CKR_ATTRIBUTE_TYPE_INVALID = 0x12;
        protected const int CKA_CLASS = 0x0;
        protected const int CKA_LABEL = 0x3;
        protected const int CKA_APPLICATION = 0x10;
        protected const int CKA_VALUE = 0x11;
        protected const int CKA_CERTIFICATE_TYPE = 0x80;
        protected const int CKA_KEY_TYPE = 0x100;
        private const int CKO_DATA = 0;
        private const int CKO_CERTIFICATE = 1;
        private const int CKO_PUBLIC_KEY = 2;
        private const int CKO_PRIVATE_KEY = 3;
        private const int CKO_SECRET_KEY = 4;

        private readonly int session;
        private readonly INCryptokiMngd adapter;

        internal CryptokiObject(int session, int handle, INCryptokiMngd adapter)
        {
            this.session = session;
            this.adapter = adapter;
            Handle = handle;
        }

        /// <summary>
        /// The object of the kind its CKA_CLASS names.
        /// </summary>
        internal static CryptokiObject Create(int session, int handle, INCryptokiMngd adapter)
        {
            CryptokiObject obj = new CryptokiObject(session, handle, adapter);
            switch (obj.GetInt(CKA_CLASS))
            {
                case CKO_DATA:
                    return new Data(session, handle, adapter);
                case CKO_CERTIFICATE:
                    return new Certificate(session, handle, adapter);
                case CKO_PUBLIC_KEY:
                case CKO_PRIVATE_KEY:
                case CKO_SECRET_KEY:
                    return new Key(session, handle, adapter);
                default:
                    return obj;
            }
        }

        public int Handle { get; private set; }

        public string Label
        {
            get { return GetString(CKA_LABEL); }
        }

        public string ClassName
        {
            get { return Pkcs11Names.Lookup(Pkcs11Names.ObjectClasses, GetInt(CKA_CLASS)); }
        }

        /// <summary>
        /// The value of an attribute, or null when the object has none or keeps it secret.
        /// </summary>
        protected byte[] GetBytes(int type)
        {
            ObjectAttribute attribute = new ObjectAttribute(type);
            int ret = adapter.C_GetAttributeValue(session, Handle, new CryptokiCollection { attribute });
            if (ret != CKR_ATTRIBUTE_SENSITIVE && ret != CKR_ATTRIBUTE_TYPE_INVALID)
            {
                CryptokiException.Check(ret);
            }
            // The adapter sets no value for a read of length 0: that value is empty.
            return ret == 0 && attribute.AttributeValue == null ? new byte[0] : attribute.AttributeValue as byte[];
        }

        protected string GetString(int type)
        {
            byte[] value = GetBytes(type);
            return value == null ? null : Encoding.UTF8.GetString(value);
        }

        /// <summary>
        /// A CK_ULONG value (4 bytes, little-endian), or -1 when the object has none.
        /// </summary>
        protected int GetInt(int type)
        {
            byte[] value = GetBytes(type);
            return value == null || value.Length < 4 ? -1 : BitConverter.ToInt32(value, 0);
        }
    }

    /// <summary>
    /// A public, private or secret key.
    /// </summary>
    public class Key : CryptokiObject
    {
        internal Key(int session, int handle, INCryptokiMngd adapter) : base(session, handle, adapter)
        {
        }

        public string KeyTypeName
        {
            get { return Pkcs11Names.Lookup(Pkcs11Names.KeyTypes, GetInt(CKA_KEY_TYPE)); }
        }
    }

    public class Certificate : CryptokiObject
    {
        internal Certificate(int session, int handle, INCryptokiMngd adapter) : base(session, handle, adapter)
        {
        }

        public string CertificateTypeName
        {
            get { return Pkcs11Names.Lookup(Pkcs11Names.CertificateTypes, GetInt(CKA_CERTIFICATE_TYPE)); }
        }

        public byte[] CertificateValue
        {
            get { return GetBytes(CKA_VALUE); }
        }
    }

    public class Data : CryptokiObject
    {
        internal Data(int session, int handle, INCryptokiMngd adapter) : base(session, handle, adapter)
        {
        }

        public string Application
        {
            get { return GetString(CKA_APPLICATION); }
        }

        public byte[] DataValue
        {
            get { return GetBytes(CKA_VALUE); }
        }
    }

    /// <summary>
    /// Attributes of a template, or objects found on a token.
    /// </summary>
    public class CryptokiCollection : ArrayList
    {
    }

    /// <summary>
    /// One attribute of an object: its type and its value.
    /// </summary>
    public class ObjectAttribute
    {
        internal ObjectAttribute(int type)
        {
            AttributeType = type;
        }

        public ObjectAttribute(int type, int value) : this(type, (object)value)
        {
        }

        public ObjectAttribute(int type, bool value) : this(type, (object)value)
        {
        }

        public ObjectAttribute(int type, string value) : this(type, (object)value)
        {
        }

        public ObjectAttribute(int type, byte[] value) : this(type, (object)value)
        {
        }

        private ObjectAttribute(int type, object value)
        {
            AttributeType = type;
            AttributeValue = value;
        }

        public int AttributeType { get; private set; }

        /// <summary>
        /// The value given, or the bytes read back from the token.
        /// </summary>
        public object AttributeValue { get; set; }

        /// <summary>
        /// The bytes sent to the token: an int as 4 bytes little-endian, a bool as 1 byte, a string
        /// as UTF-8 and a byte array as it is.
        /// </summary>
        public byte[] RawValue
        {
            get
            {
                if (AttributeValue is int)
                {
                    int value = (int)AttributeValue;
                    return new byte[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) };
                }
                if (AttributeValue is bool)
                {
                    return new byte[] { (bool)AttributeValue ? (byte)1 : (byte)0 };
                }
                if (AttributeValue is string)
                {
                    return Encoding.UTF8.GetBytes((string)AttributeValue);
                }
                return (byte[])AttributeValue;
            }
        }
    }
}
