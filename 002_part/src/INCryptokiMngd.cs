/*
 * Declares the managed interface to a loaded module, with one abstract member per PKCS#11 function
 * plus Attach2NativeCryptoki and Detach. Results come back through objects, collections or out
 * parameters that the caller supplies. The returned int is left for the caller to check, as
 * Cryptoki and CryptokiObject do with CryptokiException.Check. Slots, sessions, objects and keys
 * travel as int handles the module gave out earlier. Cryptoki attaches first, in its constructor,
 * and only then reaches the other members.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cryptware.NCryptoki
{
    /// <summary>
    /// The managed side of a token module: one member for each PKCS#11 call. Every call returns the
    /// module's return value, 0 meaning success.
    /// </summary>
    internal abstract class INCryptokiMngd
    {
        /// <summary>
        /// Cryptoki passes the module path as engineName and null for pkcsLib and lic, and throws
        /// on any nonzero result.
        /// </summary>
        public abstract int Attach2NativeCryptoki(string engineName, string pkcsLib, string lic);
        public abstract int Detach();
        /// <summary>
        /// Cryptoki.Initialize passes true and returns the code without checking it.
        /// </summary>
        public abstract int C_Initialize(bool init);
        public abstract int C_Finalize(IntPtr args);
        /// <summary>
        /// The passed CryptokiInfo is the result: Cryptoki creates it empty and returns it once the
        /// code is 0.
        /// </summary>
        public abstract int C_GetInfo(CryptokiInfo info);
        /// <summary>
        /// Found slots are added to the caller's collection; include is the token-present filter,
        /// which Cryptoki.Slots turns off.
        /// </summary>
        public abstract int C_GetSlotList(bool include, ICollection<Slot> slots);
        public abstract int C_GetSlotInfo(int slotID, SlotInfo slotInfo);
        public abstract int C_GetTokenInfo(int slotID, TokenInfo tokenInfo);
        /// <summary>
        /// The slot ID comes back through slot, and Cryptoki wraps it in a new Slot that shares
        /// this adapter.
        /// </summary>
        public abstract int C_WaitForSlotEvent(int flags, out int slot);
        public abstract int C_GetMechanismList(int slotID, List<int> mechanism);
        public abstract int C_GetMechanismInfo(int slotID, int mechanism, MechanismInfo mechInfo);
        /// <summary>
        /// The session handle comes back through session and is the first argument of the later
        /// session calls.
        /// </summary>
        public abstract int C_OpenSession(int slotID, int flags, out int session);
        public abstract int C_GetSessionInfo(int session, SessionInfo sessionInfo);
        public abstract int C_CloseSession(int session);
        public abstract int C_CloseAllSessions(int slot);
        /// <summary>
        /// Each PIN call that takes text has an overload that takes the PIN as bytes; C_Login pairs
        /// the same way.
        /// </summary>
        public abstract int C_SetPIN(int session, IList<byte> oldPin, IList<byte> newPin);
        public abstract int C_SetPIN(int session, string oldPin, string newPin);
        public abstract int C_InitPIN(int session, IList<byte> newPin);
        public abstract int C_Login(int session, int userType, IList<byte> pin);
        public abstract int C_Login(int session, int userType, string pin);
        public abstract int C_Logout(int session);
        /// <summary>
        /// attributes is a template, such as a CryptokiCollection of ObjectAttribute whose RawValue
        /// gives each value's bytes; the new object's handle comes back through objectID.
        /// </summary>
        public abstract int C_CreateObject(int session, ICollection attributes, out int objectID);
        public abstract int C_DestroyObject(int session, int objectID);
        public abstract int C_CopyObject(int session, int srcObject, ICollection attributes, out int destObject);
        /// <summary>
        /// Under PKCS#11 a search runs C_FindObjectsInit, then C_FindObjects as often as needed,
        /// then C_FindObjectsFinal before the session starts another search.
        /// </summary>
        public abstract int C_FindObjectsInit(int session, ICollection templ);
        /// <summary>
        /// maxObjectCount caps how many handles one call adds to objects.
        /// </summary>
        public abstract int C_FindObjects(int session, int maxObjectCount, List<int> objects);
        public abstract int C_FindObjectsFinal(int session);
        public abstract int C_GetObjectSize(int session, int objectID, out int size);
        /// <summary>
        /// Values are read into each ObjectAttribute's AttributeValue; CryptokiObject.GetBytes
        /// accepts codes 0x11 and 0x12 here as no value rather than as errors.
        /// </summary>
        public abstract int C_GetAttributeValue(int session, int objectID, ICollection attributes);
        public abstract int C_SetAttributeValue(int session, int objectID, ICollection attributes);
        /// <summary>
        /// Each operation follows the standard's order: its Init call, then either the single-part
        /// call or Update calls closed by Final.
        /// </summary>
        public abstract int C_DigestInit(int session, Mechanism mechanism);
        public abstract int C_DigestUpdate(int session, IList<byte> data);
        public abstract int C_DigestFinal(int session, IList<byte> digest);
        public abstract int C_Digest(int session, IList<byte> data, IList<byte> digest);
        public abstract int C_SignInit(int session, Mechanism mechanism, int keyID);
        public abstract int C_SignUpdate(int session, IList<byte> data);
        public abstract int C_SignFinal(int session, IList<byte> signature);
        public abstract int C_Sign(int session, IList<byte> data, IList<byte> signature);
        public abstract int C_SignRecoverInit(int session, Mechanism mechanism, int keyID);
        public abstract int C_SignRecover(int session, IList<byte> data, IList<byte> signature);
        public abstract int C_VerifyInit(int session, Mechanism mechanism, int keyID);
        public abstract int C_VerifyUpdate(int session, IList<byte> data);
        public abstract int C_VerifyFinal(int session, IList<byte> signature);
        public abstract int C_Verify(int session, IList<byte> data, IList<byte> signature);
        public abstract int C_VerifyRecoverInit(int session, Mechanism mechanism, int keyID);
        public abstract int C_VerifyRecover(int session, IList<byte> rdata, IList<byte> signature);
        public abstract int C_EncryptInit(int session, Mechanism mechanism, int keyID);
        public abstract int C_EncryptUpdate(int session, IList<byte> plainText, IList<byte> encText);
        public abstract int C_EncryptFinal(int session, IList<byte> encContent);
        public abstract int C_Encrypt(int session, IList<byte> plainText, IList<byte> encContent);
        public abstract int C_DigestEncryptUpdate(int session, IList<byte> plainText, IList<byte> encText);
        public abstract int C_SignEncryptUpdate(int session, IList<byte> plainText, IList<byte> encText);
        public abstract int C_DecryptInit(int session, Mechanism mechanism, int keyID);
        public abstract int C_DecryptUpdate(int session, IList<byte> encText, IList<byte> recData);
        public abstract int C_DecryptDigestUpdate(int session, IList<byte> encText, IList<byte> recData);
        public abstract int C_DecryptFinal(int session, IList<byte> data);
        public abstract int C_Decrypt(int session, IList<byte> encText, IList<byte> data);
        public abstract int C_DecryptVerifyUpdate(int session, IList<byte> encText, IList<byte> recData);
        public abstract int C_WrapKey(int session, Mechanism mechanism, int wrapping, int key, IList<byte> wrappedKey);
        /// <summary>
        /// Like C_DeriveKey, C_GenerateKey and C_GenerateKeyPair below, this returns the new key's
        /// handle through an out parameter.
        /// </summary>
        public abstract int C_UnwrapKey(int session, Mechanism mechanism, int unwrappingKey, IList<byte> wrappedKey, ICollection templ, out int key);
        public abstract int C_DigestKey(int session, int key);
        public abstract int C_DeriveKey(int session, Mechanism mechanism, int baseKey, ICollection templ, out int key);
        public abstract int C_GenerateKey(int session, Mechanism mechanism, ICollection templ, out int key);
        public abstract int C_GenerateKeyPair(int session, Mechanism mechanism, ICollection pubTemplate, ICollection privTemplate, out int pubKey, out int privKey);
        public abstract int C_CancelFunction(int session);
        public abstract int C_GetFunctionStatus(int session);
        public abstract int C_InitToken(int slot, IList<byte> pin, string label);
        /// <summary>
        /// length is the number of random bytes asked for, placed in randomData.
        /// </summary>
        public abstract int C_GenerateRandom(int session, IList<byte> randomData, int length);
        public abstract int C_SeedRandom(int session, IList<byte> seed);
        public abstract int C_GetOperationState(int session, IList<byte> operationState);
        public abstract int C_SetOperationState(int session, IList<byte> operationState, int encryptionKey, int authenticationKey);
    }
}
