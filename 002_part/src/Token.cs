/*
 * Exposes a slot's token. Its info is read from the adapter on each access, its mechanisms are
 * gathered into a new list each time MechanismList is read, and OpenSession turns a new session
 * handle into a Session bound to the same adapter. The info classes hold what the adapter fills
 * in, and their setters are closed to code outside the library.
 */
using System.Collections.Generic;

namespace Cryptware.NCryptoki
{
    /// <summary>
    /// The token in a slot.
    /// </summary>
    public class Token
    {
        /// <summary>
        /// The token is addressed only by its slot id, which every call passes on to the adapter.
        /// </summary>
        private readonly int slotID;
        private readonly INCryptokiMngd adapter;

        internal Token(int slotID, INCryptokiMngd adapter)
        {
            this.slotID = slotID;
            this.adapter = adapter;
        }

        public TokenInfo Info
        {
            get
            {
                TokenInfo info = new TokenInfo();
                CryptokiException.Check(adapter.C_GetTokenInfo(slotID, info));
                return info;
            }
        }

        public MechanismList MechanismList
        {
            // A fresh list on each read, which queries every mechanism again.
            get { return new MechanismList(slotID, adapter); }
        }

        public Session OpenSession(int flags)
        {
            int session;
            // The flags go to the adapter unchanged; a Session is built only after the code passes
            // the check.
            CryptokiException.Check(adapter.C_OpenSession(slotID, flags, out session));
            return new Session(session, adapter);
        }
    }

    public class TokenInfo
    {
        public string Label { get; internal set; }
        public string ManufacturerID { get; internal set; }
        public string Model { get; internal set; }
        public string SerialNumber { get; internal set; }
        public int Flags { get; internal set; }
        public int MaxSessionCount { get; internal set; }
        public int SessionCount { get; internal set; }
        public int MaxRWSessionCount { get; internal set; }
        public int RWSessionCount { get; internal set; }
        public int MaxPINLen { get; internal set; }
        public int MinPINLen { get; internal set; }
        public int TotalPublicMemory { get; internal set; }
        public int FreePublicMemory { get; internal set; }
        public int TotalPrivateMemory { get; internal set; }
        public int FreePrivateMemory { get; internal set; }
        public string HardwareVersion { get; internal set; }
        public string FirmwareVersion { get; internal set; }
        public string UTCTime { get; internal set; }
    }

    /// <summary>
    /// The mechanisms a token offers, read when the list is made.
    /// </summary>
    public class MechanismList : List<MechanismInfo>
    {
        internal MechanismList(int slotID, INCryptokiMngd adapter)
        {
            // Collects the mechanism types first, then asks for the details of each one in the
            // order given; each code goes through CryptokiException.Check before its entry is
            // added.
            List<int> types = new List<int>();
            CryptokiException.Check(adapter.C_GetMechanismList(slotID, types));
            foreach (int type in types)
            {
                // The type is fixed here, and the adapter fills in the key sizes and flags.
                MechanismInfo info = new MechanismInfo(type);
                CryptokiException.Check(adapter.C_GetMechanismInfo(slotID, type, info));
                Add(info);
            }
        }
    }

    public class MechanismInfo
    {
        internal MechanismInfo(int mechanismType)
        {
            MechanismType = mechanismType;
        }

        public int MechanismType { get; private set; }
        public int MinKeySize { get; internal set; }
        public int MaxKeySize { get; internal set; }
        public int Flags { get; internal set; }

        /// <summary>
        /// The PKCS#11 name of the mechanism, or null for a type without a known name.
        /// </summary>
        public string MechanismName
        {
            // Computed from MechanismType on each read, not stored.
            get { return Pkcs11Names.Lookup(Pkcs11Names.Mechanisms, MechanismType); }
        }
    }

    /// <summary>
    /// A mechanism and its parameter, as the cryptographic calls take them.
    /// </summary>
    public class Mechanism
    {
        /// <summary>
        /// Both properties are settable, so a caller fills in the type and, where needed, the
        /// parameter before using the mechanism.
        /// </summary>
        public int MechanismType { get; set; }
        public object Parameter { get; set; }
    }
}
