/*
 * Describes the function table a PKCS#11 module hands out and converts it between two memory
 * layouts. FunctionList reads the version and 68 function pointers with no padding, while
 * FunctionListHolder reads the same data with natural alignment and keeps the pointers in an
 * array. FillFunctionList copies a holder into a packed unmanaged buffer and marshals that buffer
 * back as a FunctionList, so both layouts end in the same struct.
 */
using System;
using System.Runtime.InteropServices;

namespace Cryptware.NCryptoki
{
    /// <summary>
    /// The module's function table as Windows packs it: the version, then one entry per PKCS#11
    /// function in the standard's order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FunctionList
    {
        /// <summary>
        /// VersionStruct is two one-byte fields, so under Pack = 1 the first pointer sits at offset
        /// 2.
        /// </summary>
        public VersionStruct version;
        /// <summary>
        /// Fields are read by position: moving, adding or dropping one shifts every later pointer
        /// onto the wrong function.
        /// </summary>
        public IntPtr C_Initialize;
        public IntPtr C_Finalize;
        public IntPtr C_GetInfo;
        public IntPtr C_GetFunctionList;
        public IntPtr C_GetSlotList;
        public IntPtr C_GetSlotInfo;
        public IntPtr C_GetTokenInfo;
        public IntPtr C_GetMechanismList;
        public IntPtr C_GetMechanismInfo;
        public IntPtr C_InitToken;
        public IntPtr C_InitPIN;
        public IntPtr C_SetPIN;
        public IntPtr C_OpenSession;
        public IntPtr C_CloseSession;
        public IntPtr C_CloseAllSessions;
        public IntPtr C_GetSessionInfo;
        public IntPtr C_GetOperationState;
        public IntPtr C_SetOperationState;
        public IntPtr C_Login;
        public IntPtr C_Logout;
        public IntPtr C_CreateObject;
        public IntPtr C_CopyObject;
        public IntPtr C_DestroyObject;
        public IntPtr C_GetObjectSize;
        public IntPtr C_GetAttributeValue;
        public IntPtr C_SetAttributeValue;
        public IntPtr C_FindObjectsInit;
        public IntPtr C_FindObjects;
        public IntPtr C_FindObjectsFinal;
        public IntPtr C_EncryptInit;
        public IntPtr C_Encrypt;
        public IntPtr C_EncryptUpdate;
        public IntPtr C_EncryptFinal;
        public IntPtr C_DecryptInit;
        public IntPtr C_Decrypt;
        public IntPtr C_DecryptUpdate;
        public IntPtr C_DecryptFinal;
        public IntPtr C_DigestInit;
        public IntPtr C_Digest;
        public IntPtr C_DigestUpdate;
        public IntPtr C_DigestKey;
        public IntPtr C_DigestFinal;
        public IntPtr C_SignInit;
        public IntPtr C_Sign;
        public IntPtr C_SignUpdate;
        public IntPtr C_SignFinal;
        public IntPtr C_SignRecoverInit;
        public IntPtr C_SignRecover;
        public IntPtr C_VerifyInit;
        public IntPtr C_Verify;
        public IntPtr C_VerifyUpdate;
        public IntPtr C_VerifyFinal;
        public IntPtr C_VerifyRecoverInit;
        public IntPtr C_VerifyRecover;
        public IntPtr C_DigestEncryptUpdate;
        public IntPtr C_DecryptDigestUpdate;
        public IntPtr C_SignEncryptUpdate;
        public IntPtr C_DecryptVerifyUpdate;
        public IntPtr C_GenerateKey;
        public IntPtr C_GenerateKeyPair;
        public IntPtr C_WrapKey;
        public IntPtr C_UnwrapKey;
        public IntPtr C_DeriveKey;
        public IntPtr C_SeedRandom;
        public IntPtr C_GenerateRandom;
        public IntPtr C_GetFunctionStatus;
        public IntPtr C_CancelFunction;
        public IntPtr C_WaitForSlotEvent;
    }

    /// <summary>
    /// The same table with natural alignment, as Unix modules lay it out.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct FunctionListHolder
    {
        /// <summary>
        /// Under natural alignment the pointers start at the next multiple of IntPtr.Size after
        /// these 2 bytes: offset 8 in a 64-bit process, 4 in a 32-bit one.
        /// </summary>
        public VersionStruct version;
        /// <summary>
        /// 68 matches the pointer fields of FunctionList, C_Initialize through C_WaitForSlotEvent,
        /// so the two counts must change together.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 68)]
        public IntPtr[] entries;

        /// <summary>
        /// Lays the table out packed and reads it back as a FunctionList.
        /// </summary>
        internal FunctionList FillFunctionList()
        {
            // The buffer holds 2 version bytes plus one pointer per entry: with IntPtr.Size 8 that
            // is 2 + 8 × 68 = 546 bytes, which is FunctionList's packed size.
            IntPtr packed = NativeMemory.Allocate(2 + IntPtr.Size * entries.Length);
            try
            {
                // Only element 0 of each one-byte array is copied, major then minor, into offsets
                // 0 and 1.
                NativeMemory.Write(packed, new byte[] { version.major[0], version.minor[0] });
                // The pointers start right at offset 2, without the padding the holder's layout
                // had.
                Marshal.Copy(entries, 0, new IntPtr(packed.ToInt64() + 2), entries.Length);
                return (FunctionList)NativeMemory.PtrToStructure(packed, typeof(FunctionList));
            }
            finally
            {
                // PtrToStructure has already copied the values out, so freeing here leaves the
                // returned struct intact; finally also frees the buffer when a step throws.
                NativeMemory.Free(ref packed);
            }
        }
    }
}
