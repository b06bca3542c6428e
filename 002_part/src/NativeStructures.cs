/*
 * Declares the layouts that PKCS#11 structures are marshalled through: versions, library, slot,
 * token, session and mechanism info, attributes, mechanisms and the initialize arguments. Field
 * order and sizes must match the C structures exactly, since every type is laid out sequentially.
 * Fixed-size text fields are byte arrays of the standard's lengths, which PKCS#11 pads with blanks
 * and does not null-terminate.
 */
using System;
using System.Runtime.InteropServices;

namespace Cryptware.NCryptoki
{
    // The module's structures as the delegates pass them: natural alignment, CK_ULONG as 32 bits.

    [StructLayout(LayoutKind.Sequential)]
    internal struct VersionStruct
    {
        /// <summary>
        /// SizeConst 1 makes each field one byte, so VersionStruct takes 2 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] major;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] minor;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct InfoStruct
    {
        public VersionStruct cryptokiVersion;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] manufacturerID;
        /// <summary>
        /// After 2 version bytes and 32 ID bytes, flags is aligned from offset 34 to 36;
        /// libraryDescription follows at 40, and the struct ends at 76.
        /// </summary>
        public uint flags;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] libraryDescription;
        public VersionStruct libraryVersion;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct SlotInfoStruct
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] slotDescription;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] manufacturerID;
        /// <summary>
        /// 64 + 32 = 96 is already a multiple of 4, so flags needs no padding here.
        /// </summary>
        public uint flags;
        public VersionStruct hardwareVersion;
        public VersionStruct firmwareVersion;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct TokenInfoStruct
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] label;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] manufacturerID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] model;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] serialNumber;
        public uint flags;
        public uint maxSessionCount;
        public uint sessionCount;
        public uint maxRwSessionCount;
        public uint rwSessionCount;
        public uint maxPinLen;
        public uint minPinLen;
        public uint totalPublicMemory;
        public uint freePublicMemory;
        public uint totalPrivateMemory;
        public uint freePrivateMemory;
        public VersionStruct hardwareVersion;
        public VersionStruct firmwareVersion;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] utcTime;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct SessionInfoStruct
    {
        public uint slotID;
        public uint state;
        public uint flags;
        public uint ulDeviceError;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct MechanismInfoStruct
    {
        public uint ulMinKeySize;
        public uint ulMaxKeySize;
        public uint flags;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct AttributeStruct
    {
        public uint type;
        /// <summary>
        /// With 8-byte pointers, pValue moves from offset 4 to 8, putting ulValueLen at 16 and
        /// making the struct 24 bytes.
        /// </summary>
        public IntPtr pValue;
        /// <summary>
        /// Under PKCS#11, a read with a null pValue makes the module report the needed length here.
        /// </summary>
        public uint ulValueLen;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct MechanismStruct
    {
        public uint mechanism;
        public IntPtr pParameter;
        public uint ulParameterLen;
    }

    /// <summary>
    /// A class, so that it goes to the module by reference and null stands for no arguments.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class InitializeArgs
    {
        public IntPtr mutexCreate;
        public IntPtr mutexDestroy;
        public IntPtr mutexLock;
        public IntPtr mutexUnlock;
        public uint flags;
        /// <summary>
        /// PKCS#11 requires _reserved to be null.
        /// </summary>
        public IntPtr _reserved;
    }
}
