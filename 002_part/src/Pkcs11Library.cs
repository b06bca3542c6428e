/*
 * Loads a PKCS#11 module into the process and collects the addresses of its C_ entry points into
 * one FunctionList. It exposes each entry as an internal method that forwards its arguments and
 * returns the module's raw int status. A constructor loads the module through NativeMemory, then
 * fills the funcs field either from the module's function-list export or by looking up each entry
 * by name; the wrappers read only that field afterwards. Each wrapper checks the disposed flag,
 * turns the stored address into the matching Cdecl delegate declared at the end of the class, and
 * invokes it. Dispose or the finalizer frees the module through Release and Close and sets
 * disposed, after which every wrapper throws ObjectDisposedException.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Cryptware.NCryptoki;

/// <summary>
/// Owns one loaded native module for its lifetime. Status codes come back unchanged: LoadFunctions
/// treats any non-zero value as failure, but no wrapper turns a non-zero code into an exception, so
/// each caller has to test the returned int itself.
/// </summary>
internal sealed class Pkcs11Library : IDisposable
{
 /// <summary>
 /// Set only by Release, and only after Close has run. Once true, it makes Close and every wrapper
 /// throw ObjectDisposedException, and it turns further Release calls into no-ops.
 /// </summary>
 private bool disposed = false;
 /// <summary>
 /// Entry-point addresses filled once by a constructor and only read afterwards. They point into
 /// the module held by hModule, so they are only meaningful while that module is loaded.
 /// </summary>
 private FunctionList funcs;
 /// <summary>
 /// Handle returned by NativeMemory.LoadModule. Zero means there is nothing to free. Close tests
 /// for zero and resets the field after freeing, so the module is released at most once per
 /// instance.
 /// </summary>
 private IntPtr hModule = IntPtr.Zero;
 /// <summary>
 /// Always takes the function-list path. The two-argument constructor below also offers lookup by
 /// name.
 /// </summary>
 internal Pkcs11Library(string modulePath)
 {
 // The check runs before any native work. If it throws, hModule is still zero, so when the runtime
 // later finalizes the unfinished instance, Close frees nothing.
 if (modulePath == null)
 {
 throw new ArgumentNullException(ResourceStrings.GetString(-667040097));
 }
 // The module must be loaded before LoadFunctions, which resolves its export through hModule. If
 // LoadFunctions then throws, hModule is already set, and the finalizer of the unfinished instance
 // frees it through Release and Close.
 this.hModule = NativeMemory.LoadModule(modulePath);
 this.LoadFunctions(out this.funcs);
 }
 /// <summary>
 /// The useFunctionList flag picks how funcs is filled. True uses the module's function-list export.
 /// False resolves each function by its exported name.
 /// </summary>
 internal Pkcs11Library(string modulePath, bool useFunctionList)
 {
 // Same null check as the one-argument constructor, made before the module is loaded so that a bad
 // argument loads nothing.
 if (modulePath == null)
 {
 throw new ArgumentNullException(ResourceStrings.GetString(-667040097));
 }
 // The handle has to exist before either loader runs, because both look up exports through
 // hModule.
 this.hModule = NativeMemory.LoadModule(modulePath);
 // The early return keeps funcs from being filled twice. Each loader assigns the whole out
 // parameter, so whichever runs last would decide the table.
 if (useFunctionList)
 {
 this.LoadFunctions(out this.funcs);
 return;
 }
 this.LoadFunctionsByName(out this.funcs);
 }
 /// <summary>
 /// Frees the native module but leaves disposed false; only Release sets it. Calling Close twice
 /// does nothing the second time because hModule is reset to zero, while calling it after Dispose
 /// throws.
 /// </summary>
 internal void Close()
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 // Zero here means the module was never loaded or has already been freed, so there is nothing to
 // release.
 if (this.hModule != IntPtr.Zero)
 {
 NativeMemory.FreeModule(this.hModule);
 this.hModule = IntPtr.Zero;
 }
 }
 /// <summary>
 /// Under PKCS#11 this has to succeed before slot, session or cryptographic calls are made. The
 /// class does not enforce that order; it only forwards args, whose layout is set by
 /// InitializeArgs.
 /// </summary>
 internal int C_Initialize(InitializeArgs args)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 // The delegate is rebuilt from the stored address on every call rather than cached. Every wrapper
 // below follows the same check, convert and invoke pattern with its own delegate type.
 Pkcs11Library.FuncC_Initialize function = (Pkcs11Library.FuncC_Initialize)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Initialize, typeof(Pkcs11Library.FuncC_Initialize));
 return function(args);
 }
 /// <summary>
 /// Ends the process's use of the module under PKCS#11, and the standard expects Reserved to be
 /// IntPtr.Zero. It does not unload the module, which happens only in Close.
 /// </summary>
 internal int C_Finalize(IntPtr Reserved)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_Finalize function = (Pkcs11Library.FuncC_Finalize)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Finalize, typeof(Pkcs11Library.FuncC_Finalize));
 return function(Reserved);
 }
 /// <summary>
 /// The module writes general information into Info in place. The ref lets the struct be marshaled
 /// to the module and back.
 /// </summary>
 internal int C_GetInfo(ref InfoStruct Info)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GetInfo function = (Pkcs11Library.FuncC_GetInfo)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetInfo, typeof(Pkcs11Library.FuncC_GetInfo));
 return function(ref Info);
 }
 /// <summary>
 /// Gets the module's own table of entry points with a single call instead of resolving each name.
 /// The resulting struct is handed back through pp.
 /// </summary>
 private void LoadFunctions(out FunctionList pp)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 // The export name comes from ResourceStrings by key. LoadFunctionsByName uses the same key to
 // fill C_GetFunctionList.
 IntPtr entry = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040019));
 // If entry is IntPtr.Zero, Marshal.GetDelegateForFunctionPointer throws ArgumentNullException
 // before the module is ever called.
 Pkcs11Library.FuncC_GetFunctionList funcC_GetFunctionList = (Pkcs11Library.FuncC_GetFunctionList)Marshal.GetDelegateForFunctionPointer(entry, typeof(Pkcs11Library.FuncC_GetFunctionList));
 IntPtr list = IntPtr.Zero;
 // The module writes the table address into list. It starts at zero so that a call that writes
 // nothing is caught by the check below.
 int status = funcC_GetFunctionList(out list);
 // A non-zero status and a null table are both treated as failure. A module that reports success
 // but supplies no table therefore still ends in InternalException instead of a read at address
 // zero.
 if (status != 0 || list == IntPtr.Zero)
 {
 throw new InternalException(ResourceStrings.GetString(-667040011));
 }
 // Only the Unix and MacOSX platform values take the holder path. Every other value reads the
 // table directly.
 PlatformID platform = Environment.OSVersion.Platform;
 if (platform == PlatformID.Unix || platform == PlatformID.MacOSX)
 {
 // On those platforms the memory at list is read as FunctionListHolder, and its FillFunctionList
 // produces the FunctionList stored in pp.
 FunctionListHolder functionListHolder = (FunctionListHolder)NativeMemory.PtrToStructure(list, typeof(FunctionListHolder));
 pp = functionListHolder.FillFunctionList();
 return;
 }
 // Elsewhere the memory at list is read straight into FunctionList, so FunctionList's field order
 // has to match the order of the module's table.
 pp = (FunctionList)NativeMemory.PtrToStructure(list, typeof(FunctionList));
 }
 /// <summary>
 /// Looks up each entry point separately by name instead of reading the module's table. Whatever
 /// each lookup returns is stored as is and turned into a delegate only when its wrapper runs.
 /// </summary>
 private void LoadFunctionsByName(out FunctionList pp)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 // Starting from default leaves every FunctionList field that is not assigned below at
 // IntPtr.Zero.
 pp = default(FunctionList);
 // Each ResourceStrings key is paired with the field it fills. Changing a key changes which export
 // that wrapper ends up calling.
 pp.C_Initialize = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040205));
 pp.C_Finalize = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040250));
 pp.C_GetInfo = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040233));
 pp.C_GetFunctionList = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040019));
 pp.C_GetSlotList = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040153));
 pp.C_GetSlotInfo = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040181));
 pp.C_GetTokenInfo = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040161));
 pp.C_GetMechanismList = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667039840));
 pp.C_GetMechanismInfo = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667039863));
 pp.C_InitToken = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667039850));
 pp.C_InitPIN = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667039772));
 pp.C_SetPIN = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667039756));
 pp.C_OpenSession = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667039801));
 pp.C_CloseSession = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667039957));
 pp.C_CloseAllSessions = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667039940));
 pp.C_GetSessionInfo = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667039995));
 pp.C_GetOperationState = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667039892));
 pp.C_SetOperationState = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667039926));
 pp.C_Login = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667039920));
 pp.C_Logout = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041630));
 pp.C_CreateObject = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041603));
 pp.C_CopyObject = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041658));
 pp.C_DestroyObject = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041643));
 pp.C_GetObjectSize = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041537));
 pp.C_GetAttributeValue = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041599));
 pp.C_SetAttributeValue = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041745));
 pp.C_FindObjectsInit = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041739));
 pp.C_FindObjects = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041763));
 pp.C_FindObjectsFinal = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041695));
 pp.C_EncryptInit = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041714));
 pp.C_Encrypt = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041710));
 pp.C_EncryptUpdate = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041374));
 pp.C_EncryptFinal = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041356));
 pp.C_DecryptInit = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041383));
 pp.C_Decrypt = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041299));
 pp.C_DecryptUpdate = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041283));
 pp.C_DecryptFinal = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041337));
 pp.C_DigestInit = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041496));
 pp.C_Digest = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041473));
 pp.C_DigestUpdate = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041522));
 pp.C_DigestKey = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041517));
 pp.C_DigestFinal = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041439));
 pp.C_SignInit = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041419));
 pp.C_Sign = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041446));
 pp.C_SignUpdate = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041449));
 pp.C_SignFinal = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041094));
 pp.C_SignRecoverInit = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041144));
 pp.C_SignRecover = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041136));
 pp.C_VerifyInit = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041052));
 pp.C_Verify = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041077));
 pp.C_VerifyUpdate = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041062));
 pp.C_VerifyFinal = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041233));
 pp.C_VerifyRecoverInit = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041229));
 pp.C_VerifyRecover = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041255));
 pp.C_DigestEncryptUpdate = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041181));
 pp.C_DecryptDigestUpdate = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041201));
 pp.C_SignEncryptUpdate = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040853));
 pp.C_DecryptVerifyUpdate = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040847));
 pp.C_GenerateKey = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040867));
 pp.C_GenerateKeyPair = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040799));
 pp.C_WrapKey = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040823));
 pp.C_UnwrapKey = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040807));
 pp.C_DeriveKey = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040977));
 pp.C_SeedRandom = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040963));
 pp.C_GenerateRandom = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667041024));
 pp.C_GetFunctionStatus = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040917));
 pp.C_CancelFunction = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040911));
 pp.C_WaitForSlotEvent = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040936));
 }
 /// <summary>
 /// TokenPresent limits the list to slots that hold a token. Under PKCS#11, a null SlotList asks
 /// only for the count in Count, and a second call with an array of that size fills it. For
 /// example, with three slots the first call sets Count to 3; an int[3] passed with Count 3 then
 /// comes back filled. Count must not exceed SlotList.Length.
 /// </summary>
 internal int C_GetSlotList(bool TokenPresent, int[] SlotList, ref int Count)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GetSlotList function = (Pkcs11Library.FuncC_GetSlotList)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetSlotList, typeof(Pkcs11Library.FuncC_GetSlotList));
 // int[] is blittable, so the marshaler pins it for the call and the module writes slot IDs
 // straight into the managed array.
 return function(TokenPresent, SlotList, ref Count);
 }
 /// <summary>
 /// Uses Count the same way as C_GetSlotList: a null array returns only the number of mechanism
 /// types for SlotID, and a second call fills an array of that size.
 /// </summary>
 internal int C_GetMechanismList(int SlotID, int[] MechanismList, ref int Count)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GetMechanismList function = (Pkcs11Library.FuncC_GetMechanismList)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetMechanismList, typeof(Pkcs11Library.FuncC_GetMechanismList));
 return function(SlotID, MechanismList, ref Count);
 }
 /// <summary>
 /// The module fills SlotInfo for SlotID in place. No length is passed because the struct has a
 /// fixed layout.
 /// </summary>
 internal int C_GetSlotInfo(int SlotID, ref SlotInfoStruct SlotInfo)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GetSlotInfo function = (Pkcs11Library.FuncC_GetSlotInfo)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetSlotInfo, typeof(Pkcs11Library.FuncC_GetSlotInfo));
 return function(SlotID, ref SlotInfo);
 }
 /// <summary>
 /// Same in-place fill as C_GetSlotInfo, but for the token in SlotID. Under PKCS#11 an empty slot
 /// returns a non-zero status instead of data.
 /// </summary>
 internal int C_GetTokenInfo(int SlotID, ref TokenInfoStruct TokenInfo)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GetTokenInfo function = (Pkcs11Library.FuncC_GetTokenInfo)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetTokenInfo, typeof(Pkcs11Library.FuncC_GetTokenInfo));
 return function(SlotID, ref TokenInfo);
 }
 /// <summary>
 /// Type is a mechanism type code, such as one returned by C_GetMechanismList. The module writes
 /// that mechanism's details into MechanismInfo.
 /// </summary>
 internal int C_GetMechanismInfo(int SlotID, int Type, ref MechanismInfoStruct MechanismInfo)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GetMechanismInfo function = (Pkcs11Library.FuncC_GetMechanismInfo)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetMechanismInfo, typeof(Pkcs11Library.FuncC_GetMechanismInfo));
 return function(SlotID, Type, ref MechanismInfo);
 }
 /// <summary>
 /// PinLen gives how many bytes of Pin the module reads, independently of Pin.Length. Label has no
 /// length parameter: the standard reads it at a fixed 32 bytes padded with blanks, so the array
 /// must hold at least 32 bytes.
 /// </summary>
 internal int C_InitToken(int SlotID, byte[] Pin, int PinLen, byte[] Label)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_InitToken function = (Pkcs11Library.FuncC_InitToken)Marshal.GetDelegateForFunctionPointer(this.funcs.C_InitToken, typeof(Pkcs11Library.FuncC_InitToken));
 return function(SlotID, Pin, PinLen, Label);
 }
 /// <summary>
 /// Acts through an open session. The first PinLen bytes of Pin become the normal user's PIN.
 /// </summary>
 internal int C_InitPIN(int SessionHandle, byte[] Pin, int PinLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_InitPIN function = (Pkcs11Library.FuncC_InitPIN)Marshal.GetDelegateForFunctionPointer(this.funcs.C_InitPIN, typeof(Pkcs11Library.FuncC_InitPIN));
 return function(SessionHandle, Pin, PinLen);
 }
 /// <summary>
 /// OldLen and NewLen are the byte counts read from each array. The PIN changed is the one for the
 /// user logged into SessionHandle.
 /// </summary>
 internal int C_SetPIN(int SessionHandle, byte[] OldPin, int OldLen, byte[] NewPin, int NewLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_SetPIN function = (Pkcs11Library.FuncC_SetPIN)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SetPIN, typeof(Pkcs11Library.FuncC_SetPIN));
 return function(SessionHandle, OldPin, OldLen, NewPin, NewLen);
 }
 /// <summary>
 /// Flags are session flag bits passed unchanged. Application and Notify are raw pointers, so no
 /// managed callback is set up here, and IntPtr.Zero passes none. The module writes the new
 /// session's handle into SessionHandle.
 /// </summary>
 internal int C_OpenSession(int SlotID, int Flags, IntPtr Application, IntPtr Notify, ref int SessionHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_OpenSession function = (Pkcs11Library.FuncC_OpenSession)Marshal.GetDelegateForFunctionPointer(this.funcs.C_OpenSession, typeof(Pkcs11Library.FuncC_OpenSession));
 return function(SlotID, Flags, Application, Notify, ref SessionHandle);
 }
 /// <summary>
 /// After this call the handle is no longer valid, and any operation or search running on it ends
 /// with the session.
 /// </summary>
 internal int C_CloseSession(int SessionHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_CloseSession function = (Pkcs11Library.FuncC_CloseSession)Marshal.GetDelegateForFunctionPointer(this.funcs.C_CloseSession, typeof(Pkcs11Library.FuncC_CloseSession));
 return function(SessionHandle);
 }
 /// <summary>
 /// Closes every session the application holds on SlotID, not only those opened through a single
 /// caller.
 /// </summary>
 internal int C_CloseAllSessions(int SlotID)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_CloseAllSessions function = (Pkcs11Library.FuncC_CloseAllSessions)Marshal.GetDelegateForFunctionPointer(this.funcs.C_CloseAllSessions, typeof(Pkcs11Library.FuncC_CloseAllSessions));
 return function(SlotID);
 }
 /// <summary>
 /// The module writes the session's state and flags into SessionInfo in place.
 /// </summary>
 internal int C_GetSessionInfo(int SessionHandle, ref SessionInfoStruct SessionInfo)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GetSessionInfo function = (Pkcs11Library.FuncC_GetSessionInfo)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetSessionInfo, typeof(Pkcs11Library.FuncC_GetSessionInfo));
 return function(SessionHandle, ref SessionInfo);
 }
 /// <summary>
 /// OperationLen goes in as the capacity of OperationState and comes back as the bytes the module
 /// wrote or needs. The saved bytes are what C_SetOperationState takes back.
 /// </summary>
 internal int C_GetOperationState(int SessionHandle, byte[] OperationState, ref int OperationLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GetOperationState function = (Pkcs11Library.FuncC_GetOperationState)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetOperationState, typeof(Pkcs11Library.FuncC_GetOperationState));
 return function(SessionHandle, OperationState, ref OperationLen);
 }
 /// <summary>
 /// Restores state taken by C_GetOperationState, and OperationLen is input only here. The two key
 /// handles supply keys that the saved state needs, and zero passes none.
 /// </summary>
 internal int C_SetOperationState(int SessionHandle, byte[] OperationState, int OperationLen, int EncryptionKeyHandle, int AuthenticationKeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_SetOperationState function = (Pkcs11Library.FuncC_SetOperationState)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SetOperationState, typeof(Pkcs11Library.FuncC_SetOperationState));
 return function(SessionHandle, OperationState, OperationLen, EncryptionKeyHandle, AuthenticationKeyHandle);
 }
 /// <summary>
 /// UserType selects which user logs in, and PinLen bytes of Pin are sent. Under PKCS#11 the login
 /// applies to all of the application's sessions on that token, not only to SessionHandle.
 /// </summary>
 internal int C_Login(int SessionHandle, int UserType, byte[] Pin, int PinLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_Login function = (Pkcs11Library.FuncC_Login)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Login, typeof(Pkcs11Library.FuncC_Login));
 return function(SessionHandle, UserType, Pin, PinLen);
 }
 /// <summary>
 /// Like C_Login, this acts on every session of the application on the token.
 /// </summary>
 internal int C_Logout(int SessionHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_Logout function = (Pkcs11Library.FuncC_Logout)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Logout, typeof(Pkcs11Library.FuncC_Logout));
 return function(SessionHandle);
 }
 /// <summary>
 /// ulCount is the number of template entries the module reads, independently of pTemplate.Length.
 /// The template is passed in only, and the new object's handle is written into ObjectHandle.
 /// </summary>
 internal int C_CreateObject(int SessionHandle, AttributeStruct[] pTemplate, int ulCount, ref int ObjectHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_CreateObject function = (Pkcs11Library.FuncC_CreateObject)Marshal.GetDelegateForFunctionPointer(this.funcs.C_CreateObject, typeof(Pkcs11Library.FuncC_CreateObject));
 return function(SessionHandle, pTemplate, ulCount, ref ObjectHandle);
 }
 /// <summary>
 /// The template lists only the attributes that should differ in the copy. The copy's handle comes
 /// back in NewHandle.
 /// </summary>
 internal int C_CopyObject(int SessionHandle, int ObjectHandle, AttributeStruct[] pTemplate, int ulCount, ref int NewHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_CopyObject function = (Pkcs11Library.FuncC_CopyObject)Marshal.GetDelegateForFunctionPointer(this.funcs.C_CopyObject, typeof(Pkcs11Library.FuncC_CopyObject));
 return function(SessionHandle, ObjectHandle, pTemplate, ulCount, ref NewHandle);
 }
 /// <summary>
 /// After this call ObjectHandle no longer refers to anything in the session.
 /// </summary>
 internal int C_DestroyObject(int SessionHandle, int ObjectHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_DestroyObject function = (Pkcs11Library.FuncC_DestroyObject)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DestroyObject, typeof(Pkcs11Library.FuncC_DestroyObject));
 return function(SessionHandle, ObjectHandle);
 }
 /// <summary>
 /// The module writes the object's size into ObjectSize.
 /// </summary>
 internal int C_GetObjectSize(int SessionHandle, int ObjectHandle, ref int ObjectSize)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GetObjectSize function = (Pkcs11Library.FuncC_GetObjectSize)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetObjectSize, typeof(Pkcs11Library.FuncC_GetObjectSize));
 return function(SessionHandle, ObjectHandle, ref ObjectSize);
 }
 /// <summary>
 /// The template travels both ways: the module reads which attributes are wanted and writes values
 /// or lengths back. This relies on the [In][Out] marking of the delegate's array parameter. Under
 /// PKCS#11 an entry with no value buffer asks only for the length, so values are usually fetched
 /// in two calls.
 /// </summary>
 internal int C_GetAttributeValue(int SessionHandle, int ObjectHandle, AttributeStruct[] Template, int Count)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GetAttributeValue function = (Pkcs11Library.FuncC_GetAttributeValue)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetAttributeValue, typeof(Pkcs11Library.FuncC_GetAttributeValue));
 return function(SessionHandle, ObjectHandle, Template, Count);
 }
 /// <summary>
 /// Count entries are read, and the delegate's array parameter has no [Out] marking, so nothing is
 /// copied back into Template.
 /// </summary>
 internal int C_SetAttributeValue(int SessionHandle, int ObjectHandle, AttributeStruct[] Template, int Count)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_SetAttributeValue function = (Pkcs11Library.FuncC_SetAttributeValue)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SetAttributeValue, typeof(Pkcs11Library.FuncC_SetAttributeValue));
 return function(SessionHandle, ObjectHandle, Template, Count);
 }
 /// <summary>
 /// Starts a search. Under PKCS#11 the sequence C_FindObjectsInit, C_FindObjects,
 /// C_FindObjectsFinal must run in that order, with one active search per session. A template with
 /// Count 0 matches every object the session can see.
 /// </summary>
 internal int C_FindObjectsInit(int SessionHandle, AttributeStruct[] Template, int Count)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_FindObjectsInit function = (Pkcs11Library.FuncC_FindObjectsInit)Marshal.GetDelegateForFunctionPointer(this.funcs.C_FindObjectsInit, typeof(Pkcs11Library.FuncC_FindObjectsInit));
 return function(SessionHandle, Template, Count);
 }
 /// <summary>
 /// MaxObject caps how many handles the module writes into ObjectHandleList, and ObjectCount
 /// returns how many it wrote. For example, 23 matches read with MaxObject 10 give counts of 10,
 /// 10, 3 and then 0. ObjectHandleList must hold at least MaxObject entries.
 /// </summary>
 internal int C_FindObjects(int SessionHandle, int[] ObjectHandleList, int MaxObject, ref int ObjectCount)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_FindObjects function = (Pkcs11Library.FuncC_FindObjects)Marshal.GetDelegateForFunctionPointer(this.funcs.C_FindObjects, typeof(Pkcs11Library.FuncC_FindObjects));
 return function(SessionHandle, ObjectHandleList, MaxObject, ref ObjectCount);
 }
 /// <summary>
 /// Ends the search started by C_FindObjectsInit, so the session can start another.
 /// </summary>
 internal int C_FindObjectsFinal(int SessionHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_FindObjectsFinal function = (Pkcs11Library.FuncC_FindObjectsFinal)Marshal.GetDelegateForFunctionPointer(this.funcs.C_FindObjectsFinal, typeof(Pkcs11Library.FuncC_FindObjectsFinal));
 return function(SessionHandle);
 }
 /// <summary>
 /// Binds a mechanism and key to the session's encryption operation until C_Encrypt or
 /// C_EncryptFinal ends it. Mechanism is passed by ref because the module reads the struct through
 /// a pointer.
 /// </summary>
 internal int C_EncryptInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_EncryptInit function = (Pkcs11Library.FuncC_EncryptInit)Marshal.GetDelegateForFunctionPointer(this.funcs.C_EncryptInit, typeof(Pkcs11Library.FuncC_EncryptInit));
 return function(SessionHandle, ref Mechanism, KeyHandle);
 }
 /// <summary>
 /// Encrypts DataLen bytes in one call. EncryptedDataLen goes in as the capacity of EncryptedData
 /// and comes back as the length written; under PKCS#11 a null output array returns only the needed
 /// length. For example, it goes in as 32 and comes back as 16 when the module writes 16 bytes.
 /// </summary>
 internal int C_Encrypt(int SessionHandle, byte[] Data, int DataLen, byte[] EncryptedData, ref int EncryptedDataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_Encrypt function = (Pkcs11Library.FuncC_Encrypt)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Encrypt, typeof(Pkcs11Library.FuncC_Encrypt));
 return function(SessionHandle, Data, DataLen, EncryptedData, ref EncryptedDataLen);
 }
 /// <summary>
 /// One step of a multi-part encryption. A step can write fewer output bytes than it reads, even
 /// none, because the module may hold data back for later parts or for C_EncryptFinal.
 /// </summary>
 internal int C_EncryptUpdate(int SessionHandle, byte[] Data, int DataLen, byte[] EncryptedData, ref int EncryptedDataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_EncryptUpdate function = (Pkcs11Library.FuncC_EncryptUpdate)Marshal.GetDelegateForFunctionPointer(this.funcs.C_EncryptUpdate, typeof(Pkcs11Library.FuncC_EncryptUpdate));
 return function(SessionHandle, Data, DataLen, EncryptedData, ref EncryptedDataLen);
 }
 /// <summary>
 /// Writes any held-back output and ends the operation. LastEncryptedPartLen is used in and out
 /// like EncryptedDataLen above.
 /// </summary>
 internal int C_EncryptFinal(int SessionHandle, byte[] LastEncryptedPart, ref int LastEncryptedPartLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_EncryptFinal function = (Pkcs11Library.FuncC_EncryptFinal)Marshal.GetDelegateForFunctionPointer(this.funcs.C_EncryptFinal, typeof(Pkcs11Library.FuncC_EncryptFinal));
 return function(SessionHandle, LastEncryptedPart, ref LastEncryptedPartLen);
 }
 /// <summary>
 /// Same role as C_EncryptInit, but for decryption with the given key.
 /// </summary>
 internal int C_DecryptInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_DecryptInit function = (Pkcs11Library.FuncC_DecryptInit)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DecryptInit, typeof(Pkcs11Library.FuncC_DecryptInit));
 return function(SessionHandle, ref Mechanism, KeyHandle);
 }
 /// <summary>
 /// Mirrors C_Encrypt: EncryptedDataLen is input only, while DataLen goes in as the capacity of
 /// Data and comes back as the number of plaintext bytes written.
 /// </summary>
 internal int C_Decrypt(int SessionHandle, byte[] EncryptedData, int EncryptedDataLen, byte[] Data, ref int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_Decrypt function = (Pkcs11Library.FuncC_Decrypt)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Decrypt, typeof(Pkcs11Library.FuncC_Decrypt));
 return function(SessionHandle, EncryptedData, EncryptedDataLen, Data, ref DataLen);
 }
 /// <summary>
 /// One step of a multi-part decryption, using DataLen the same way as C_Decrypt.
 /// </summary>
 internal int C_DecryptUpdate(int SessionHandle, byte[] EncryptedData, int EncryptedDataLen, byte[] Data, ref int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_DecryptUpdate function = (Pkcs11Library.FuncC_DecryptUpdate)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DecryptUpdate, typeof(Pkcs11Library.FuncC_DecryptUpdate));
 return function(SessionHandle, EncryptedData, EncryptedDataLen, Data, ref DataLen);
 }
 /// <summary>
 /// Writes any remaining plaintext into LastPart and ends the decryption operation.
 /// </summary>
 internal int C_DecryptFinal(int SessionHandle, byte[] LastPart, ref int LastPartLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_DecryptFinal function = (Pkcs11Library.FuncC_DecryptFinal)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DecryptFinal, typeof(Pkcs11Library.FuncC_DecryptFinal));
 return function(SessionHandle, LastPart, ref LastPartLen);
 }
 /// <summary>
 /// Takes no key handle, because a digest needs only the mechanism.
 /// </summary>
 internal int C_DigestInit(int SessionHandle, ref MechanismStruct Mechanism)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_DigestInit function = (Pkcs11Library.FuncC_DigestInit)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DigestInit, typeof(Pkcs11Library.FuncC_DigestInit));
 return function(SessionHandle, ref Mechanism);
 }
 /// <summary>
 /// Digests DataLen bytes in one call. DataDigestLen goes in as the capacity of DataDigest and
 /// comes back as the digest length, for example 32 for SHA-256.
 /// </summary>
 internal int C_Digest(int SessionHandle, byte[] Data, int DataLen, byte[] DataDigest, ref int DataDigestLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_Digest function = (Pkcs11Library.FuncC_Digest)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Digest, typeof(Pkcs11Library.FuncC_Digest));
 return function(SessionHandle, Data, DataLen, DataDigest, ref DataDigestLen);
 }
 /// <summary>
 /// Produces no output, so there is no output length. The digest only comes out at C_DigestFinal.
 /// </summary>
 internal int C_DigestUpdate(int SessionHandle, byte[] Data, int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_DigestUpdate function = (Pkcs11Library.FuncC_DigestUpdate)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DigestUpdate, typeof(Pkcs11Library.FuncC_DigestUpdate));
 return function(SessionHandle, Data, DataLen);
 }
 /// <summary>
 /// Feeds a secret key object's value into the running digest by handle, so the key bytes never
 /// pass through managed code.
 /// </summary>
 internal int C_DigestKey(int SessionHandle, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_DigestKey function = (Pkcs11Library.FuncC_DigestKey)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DigestKey, typeof(Pkcs11Library.FuncC_DigestKey));
 return function(SessionHandle, KeyHandle);
 }
 /// <summary>
 /// Writes the digest of everything fed in since C_DigestInit, and ends the operation.
 /// </summary>
 internal int C_DigestFinal(int SessionHandle, byte[] DataDigest, ref int DataDigestLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_DigestFinal function = (Pkcs11Library.FuncC_DigestFinal)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DigestFinal, typeof(Pkcs11Library.FuncC_DigestFinal));
 return function(SessionHandle, DataDigest, ref DataDigestLen);
 }
 /// <summary>
 /// Binds a mechanism and signing key to the session until C_Sign or C_SignFinal ends the
 /// operation.
 /// </summary>
 internal int C_SignInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_SignInit function = (Pkcs11Library.FuncC_SignInit)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SignInit, typeof(Pkcs11Library.FuncC_SignInit));
 return function(SessionHandle, ref Mechanism, KeyHandle);
 }
 /// <summary>
 /// SignatureLen goes in as the buffer's capacity and comes back as the signature length. For
 /// example, an RSA key with a 2048-bit modulus gives 256 bytes.
 /// </summary>
 internal int C_Sign(int SessionHandle, byte[] Data, int DataLen, byte[] Signature, ref int SignatureLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_Sign function = (Pkcs11Library.FuncC_Sign)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Sign, typeof(Pkcs11Library.FuncC_Sign));
 return function(SessionHandle, Data, DataLen, Signature, ref SignatureLen);
 }
 /// <summary>
 /// Adds a part to a multi-part signature. Nothing is output until C_SignFinal.
 /// </summary>
 internal int C_SignUpdate(int SessionHandle, byte[] Data, int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_SignUpdate function = (Pkcs11Library.FuncC_SignUpdate)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SignUpdate, typeof(Pkcs11Library.FuncC_SignUpdate));
 return function(SessionHandle, Data, DataLen);
 }
 /// <summary>
 /// Writes the signature over all parts and ends the operation. SignatureLen is used in and out as
 /// in C_Sign.
 /// </summary>
 internal int C_SignFinal(int SessionHandle, byte[] Signature, ref int SignatureLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_SignFinal function = (Pkcs11Library.FuncC_SignFinal)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SignFinal, typeof(Pkcs11Library.FuncC_SignFinal));
 return function(SessionHandle, Signature, ref SignatureLen);
 }
 /// <summary>
 /// Starts a signing operation whose signature lets the data be recovered later with
 /// C_VerifyRecover.
 /// </summary>
 internal int C_SignRecoverInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_SignRecoverInit function = (Pkcs11Library.FuncC_SignRecoverInit)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SignRecoverInit, typeof(Pkcs11Library.FuncC_SignRecoverInit));
 return function(SessionHandle, ref Mechanism, KeyHandle);
 }
 /// <summary>
 /// SignatureLen is used in and out as in C_Sign.
 /// </summary>
 internal int C_SignRecover(int SessionHandle, byte[] Data, int DataLen, byte[] Signature, ref int SignatureLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_SignRecover function = (Pkcs11Library.FuncC_SignRecover)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SignRecover, typeof(Pkcs11Library.FuncC_SignRecover));
 return function(SessionHandle, Data, DataLen, Signature, ref SignatureLen);
 }
 /// <summary>
 /// Binds a mechanism and verification key until C_Verify or C_VerifyFinal ends the operation.
 /// </summary>
 internal int C_VerifyInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_VerifyInit function = (Pkcs11Library.FuncC_VerifyInit)Marshal.GetDelegateForFunctionPointer(this.funcs.C_VerifyInit, typeof(Pkcs11Library.FuncC_VerifyInit));
 return function(SessionHandle, ref Mechanism, KeyHandle);
 }
 /// <summary>
 /// Unlike in C_Sign, SignatureLen is input only. The outcome is carried only by the status, so a
 /// signature that does not match shows up as a non-zero return rather than an exception.
 /// </summary>
 internal int C_Verify(int SessionHandle, byte[] Data, int DataLen, byte[] Signature, int SignatureLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_Verify function = (Pkcs11Library.FuncC_Verify)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Verify, typeof(Pkcs11Library.FuncC_Verify));
 return function(SessionHandle, Data, DataLen, Signature, SignatureLen);
 }
 /// <summary>
 /// Adds a part to a multi-part verification without any output.
 /// </summary>
 internal int C_VerifyUpdate(int SessionHandle, byte[] Data, int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_VerifyUpdate function = (Pkcs11Library.FuncC_VerifyUpdate)Marshal.GetDelegateForFunctionPointer(this.funcs.C_VerifyUpdate, typeof(Pkcs11Library.FuncC_VerifyUpdate));
 return function(SessionHandle, Data, DataLen);
 }
 /// <summary>
 /// Checks the signature against all parts since C_VerifyInit. SignatureLen is input only, and the
 /// result is only the returned status.
 /// </summary>
 internal int C_VerifyFinal(int SessionHandle, byte[] Signature, int SignatureLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_VerifyFinal function = (Pkcs11Library.FuncC_VerifyFinal)Marshal.GetDelegateForFunctionPointer(this.funcs.C_VerifyFinal, typeof(Pkcs11Library.FuncC_VerifyFinal));
 return function(SessionHandle, Signature, SignatureLen);
 }
 /// <summary>
 /// Starts the operation that recovers the data from a signature made with C_SignRecover.
 /// </summary>
 internal int C_VerifyRecoverInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_VerifyRecoverInit function = (Pkcs11Library.FuncC_VerifyRecoverInit)Marshal.GetDelegateForFunctionPointer(this.funcs.C_VerifyRecoverInit, typeof(Pkcs11Library.FuncC_VerifyRecoverInit));
 return function(SessionHandle, ref Mechanism, KeyHandle);
 }
 /// <summary>
 /// SignatureLen is input only. DataLen goes in as the capacity of Data and comes back as the
 /// number of bytes recovered.
 /// </summary>
 internal int C_VerifyRecover(int SessionHandle, byte[] Signature, int SignatureLen, byte[] Data, ref int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_VerifyRecover function = (Pkcs11Library.FuncC_VerifyRecover)Marshal.GetDelegateForFunctionPointer(this.funcs.C_VerifyRecover, typeof(Pkcs11Library.FuncC_VerifyRecover));
 return function(SessionHandle, Signature, SignatureLen, Data, ref DataLen);
 }
 /// <summary>
 /// Feeds one part to both a digest and an encryption operation, so both Init calls must already
 /// have run on this session.
 /// </summary>
 internal int C_DigestEncryptUpdate(int SessionHandle, byte[] Data, int DataLen, byte[] EncryptedPart, ref int EncryptedPartLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_DigestEncryptUpdate function = (Pkcs11Library.FuncC_DigestEncryptUpdate)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DigestEncryptUpdate, typeof(Pkcs11Library.FuncC_DigestEncryptUpdate));
 return function(SessionHandle, Data, DataLen, EncryptedPart, ref EncryptedPartLen);
 }
 /// <summary>
 /// Decrypts one part and feeds the plaintext to the digest, so both operations have to be active
 /// on the session.
 /// </summary>
 internal int C_DecryptDigestUpdate(int SessionHandle, byte[] EncryptedPart, int EncryptedPartLen, byte[] Data, ref int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_DecryptDigestUpdate function = (Pkcs11Library.FuncC_DecryptDigestUpdate)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DecryptDigestUpdate, typeof(Pkcs11Library.FuncC_DecryptDigestUpdate));
 return function(SessionHandle, EncryptedPart, EncryptedPartLen, Data, ref DataLen);
 }
 /// <summary>
 /// Feeds one part to both signing and encryption, so both operations have to be started first.
 /// </summary>
 internal int C_SignEncryptUpdate(int SessionHandle, byte[] Data, int DataLen, byte[] EncryptedData, ref int EncryptedDataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_SignEncryptUpdate function = (Pkcs11Library.FuncC_SignEncryptUpdate)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SignEncryptUpdate, typeof(Pkcs11Library.FuncC_SignEncryptUpdate));
 return function(SessionHandle, Data, DataLen, EncryptedData, ref EncryptedDataLen);
 }
 /// <summary>
 /// Decrypts one part and feeds the plaintext into verification, so both operations have to be
 /// active on the session.
 /// </summary>
 internal int C_DecryptVerifyUpdate(int SessionHandle, byte[] EncryptedData, int EncryptedDataLen, byte[] Data, ref int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_DecryptVerifyUpdate function = (Pkcs11Library.FuncC_DecryptVerifyUpdate)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DecryptVerifyUpdate, typeof(Pkcs11Library.FuncC_DecryptVerifyUpdate));
 return function(SessionHandle, EncryptedData, EncryptedDataLen, Data, ref DataLen);
 }
 /// <summary>
 /// Count is the number of template entries describing the new key. Its handle comes back in
 /// KeyHandle.
 /// </summary>
 internal int C_GenerateKey(int SessionHandle, ref MechanismStruct Mechanism, AttributeStruct[] Template, int Count, ref int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GenerateKey function = (Pkcs11Library.FuncC_GenerateKey)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GenerateKey, typeof(Pkcs11Library.FuncC_GenerateKey));
 return function(SessionHandle, ref Mechanism, Template, Count, ref KeyHandle);
 }
 /// <summary>
 /// Each template has its own entry count, and Public and Private receive the two new handles. For
 /// example, 5 public and 7 private entries mean passing PubTemplateCount 5 and PrivTemplateCount
 /// 7.
 /// </summary>
 internal int C_GenerateKeyPair(int SessionHandle, ref MechanismStruct Mechanism, AttributeStruct[] PublicTemplate, int PubTemplateCount, AttributeStruct[] PrivateTemplate, int PrivTemplateCount, ref int Public, ref int Private)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GenerateKeyPair function = (Pkcs11Library.FuncC_GenerateKeyPair)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GenerateKeyPair, typeof(Pkcs11Library.FuncC_GenerateKeyPair));
 return function(SessionHandle, ref Mechanism, PublicTemplate, PubTemplateCount, PrivateTemplate, PrivTemplateCount, ref Public, ref Private);
 }
 /// <summary>
 /// Encrypts the key KeyHandle under WrappingKeyHandle and writes the bytes into WrappedKey.
 /// WrappedKeyLen is used in and out as in C_Encrypt.
 /// </summary>
 internal int C_WrapKey(int SessionHandle, ref MechanismStruct Mechanism, int WrappingKeyHandle, int KeyHandle, byte[] WrappedKey, ref int WrappedKeyLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_WrapKey function = (Pkcs11Library.FuncC_WrapKey)Marshal.GetDelegateForFunctionPointer(this.funcs.C_WrapKey, typeof(Pkcs11Library.FuncC_WrapKey));
 return function(SessionHandle, ref Mechanism, WrappingKeyHandle, KeyHandle, WrappedKey, ref WrappedKeyLen);
 }
 /// <summary>
 /// WrappedKeyLen is input only. Template describes the key created from the wrapped bytes, and its
 /// handle comes back in KeyHandle.
 /// </summary>
 internal int C_UnwrapKey(int SessionHandle, ref MechanismStruct Mechanism, int UnwrappingKeyHandle, byte[] WrappedKey, int WrappedKeyLen, AttributeStruct[] Template, int Count, ref int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_UnwrapKey function = (Pkcs11Library.FuncC_UnwrapKey)Marshal.GetDelegateForFunctionPointer(this.funcs.C_UnwrapKey, typeof(Pkcs11Library.FuncC_UnwrapKey));
 return function(SessionHandle, ref Mechanism, UnwrappingKeyHandle, WrappedKey, WrappedKeyLen, Template, Count, ref KeyHandle);
 }
 /// <summary>
 /// Creates a key from BaseKeyHandle using the mechanism. Template describes the new key, and its
 /// handle comes back in KeyHandle.
 /// </summary>
 internal int C_DeriveKey(int SessionHandle, ref MechanismStruct Mechanism, int BaseKeyHandle, AttributeStruct[] Template, int Count, ref int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_DeriveKey function = (Pkcs11Library.FuncC_DeriveKey)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DeriveKey, typeof(Pkcs11Library.FuncC_DeriveKey));
 return function(SessionHandle, ref Mechanism, BaseKeyHandle, Template, Count, ref KeyHandle);
 }
 /// <summary>
 /// Mixes SeedLen bytes of Seed into the module's random generator.
 /// </summary>
 internal int C_SeedRandom(int SessionHandle, byte[] Seed, int SeedLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_SeedRandom function = (Pkcs11Library.FuncC_SeedRandom)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SeedRandom, typeof(Pkcs11Library.FuncC_SeedRandom));
 return function(SessionHandle, Seed, SeedLen);
 }
 /// <summary>
 /// Num is input only: the module writes exactly Num bytes, so RandomNum must hold at least Num.
 /// </summary>
 internal int C_GenerateRandom(int SessionHandle, byte[] RandomNum, int Num)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GenerateRandom function = (Pkcs11Library.FuncC_GenerateRandom)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GenerateRandom, typeof(Pkcs11Library.FuncC_GenerateRandom));
 return function(SessionHandle, RandomNum, Num);
 }
 /// <summary>
 /// Forwarded unchanged. The result is only the returned status for the session.
 /// </summary>
 internal int C_GetFunctionStatus(int SessionHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GetFunctionStatus function = (Pkcs11Library.FuncC_GetFunctionStatus)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetFunctionStatus, typeof(Pkcs11Library.FuncC_GetFunctionStatus));
 return function(SessionHandle);
 }
 /// <summary>
 /// Forwarded unchanged. The result is only the returned status for the session.
 /// </summary>
 internal int C_CancelFunction(int SessionHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_CancelFunction function = (Pkcs11Library.FuncC_CancelFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_CancelFunction, typeof(Pkcs11Library.FuncC_CancelFunction));
 return function(SessionHandle);
 }
 /// <summary>
 /// Flags choose whether the call blocks, and SlotID receives the slot where an event happened. The
 /// standard expects Reserved to be IntPtr.Zero. A blocking call holds the calling thread until an
 /// event occurs or C_Finalize runs.
 /// </summary>
 internal int C_WaitForSlotEvent(int Flags, ref int SlotID, IntPtr Reserved)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_WaitForSlotEvent function = (Pkcs11Library.FuncC_WaitForSlotEvent)Marshal.GetDelegateForFunctionPointer(this.funcs.C_WaitForSlotEvent, typeof(Pkcs11Library.FuncC_WaitForSlotEvent));
 return function(Flags, ref SlotID, Reserved);
 }
 /// <summary>
 /// SuppressFinalize comes after Release, so the finalizer does not run again once the module is
 /// freed. A second Dispose is a no-op because Release checks disposed first.
 /// </summary>
 public void Dispose()
 {
 this.Release(true);
 GC.SuppressFinalize(this);
 }
 /// <summary>
 /// disposing is not read, so Dispose and the finalizer run the same steps. Close has to run before
 /// the flag is set, because Close throws once disposed is true.
 /// </summary>
 private void Release(bool disposing)
 {
 if (!this.disposed)
 {
 this.Close();
 this.disposed = true;
 }
 }
 /// <summary>
 /// Frees the module if Dispose never ran. It does not call C_Finalize; it only unloads the module.
 /// </summary>
 ~Pkcs11Library()
 {
 this.Release(false);
 }
 /// <summary>
 /// All delegates below use Cdecl to match the module's exports. Each is named after the entry it
 /// is bound to in the wrappers above, and its parameter list matches that entry.
 /// </summary>
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_CancelFunction(int SessionHandle);
 /// <summary>
 /// Parameter order in each delegate is the native argument order. Swapping two int parameters
 /// would still compile but pass the values to the wrong native arguments.
 /// </summary>
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_CloseAllSessions(int SlotID);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_CloseSession(int SessionHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_CreateObject(int SessionHandle, AttributeStruct[] pTemplate, int ulCount, ref int ObjectHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_CopyObject(int SessionHandle, int ObjectHandle, AttributeStruct[] pTemplate, int ulCount, ref int NewHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_Decrypt(int SessionHandle, byte[] EncryptedData, int EncryptedDataLen, byte[] Data, ref int DataLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_DecryptDigestUpdate(int SessionHandle, byte[] EncryptedPart, int EncryptedPartLen, byte[] Data, ref int DataLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_DecryptFinal(int SessionHandle, byte[] LastPart, ref int LastPartLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_DecryptInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_DecryptUpdate(int SessionHandle, byte[] EncryptedData, int EncryptedDataLen, byte[] Data, ref int DataLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_DeriveKey(int SessionHandle, ref MechanismStruct Mechanism, int BaseKeyHandle, AttributeStruct[] Template, int Count, ref int KeyHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_DecryptVerifyUpdate(int SessionHandle, byte[] EncryptedData, int EncryptedDataLen, byte[] Data, ref int DataLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_DestroyObject(int SessionHandle, int ObjectHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_Digest(int SessionHandle, byte[] Data, int DataLen, byte[] DataDigest, ref int DataDigestLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_DigestEncryptUpdate(int SessionHandle, byte[] Data, int DataLen, byte[] EncryptedPart, ref int EncryptedPartLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_DigestFinal(int SessionHandle, byte[] DataDigest, ref int DataDigestLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_DigestInit(int SessionHandle, ref MechanismStruct Mechanism);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_DigestUpdate(int SessionHandle, byte[] Data, int DataLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_DigestKey(int SessionHandle, int KeyHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_Encrypt(int SessionHandle, byte[] Data, int DataLen, byte[] EncryptedData, ref int EncryptedDataLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_EncryptFinal(int SessionHandle, byte[] LastEncryptedPart, ref int LastEncryptedPartLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_EncryptInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_EncryptUpdate(int SessionHandle, byte[] Data, int DataLen, byte[] EncryptedData, ref int EncryptedDataLen);
 /// <summary>
 /// Reserved is forwarded as a raw pointer.
 /// </summary>
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_Finalize(IntPtr Reserved);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_FindObjectsFinal(int SessionHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_FindObjects(int SessionHandle, int[] ObjectHandleList, int MaxObject, ref int ObjectCount);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_FindObjectsInit(int SessionHandle, AttributeStruct[] Template, int Count);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GenerateKey(int SessionHandle, ref MechanismStruct Mechanism, AttributeStruct[] Template, int Count, ref int KeyHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GenerateKeyPair(int SessionHandle, ref MechanismStruct Mechanism, AttributeStruct[] PublicTemplate, int PubTemplateCount, AttributeStruct[] PrivateTemplate, int PrivTemplateCount, ref int Public, ref int Private);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GenerateRandom(int SessionHandle, byte[] RandomNum, int Num);
 /// <summary>
 /// The [In][Out] marking is what lets C_GetAttributeValue see values the module writes into the
 /// template. The other AttributeStruct[] parameters are passed in only.
 /// </summary>
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetAttributeValue(int SessionHandle, int ObjectHandle, [In] [Out] AttributeStruct[] Template, int Count);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetFunctionStatus(int SessionHandle);
 /// <summary>
 /// The out IntPtr receives the address of the module's table. Only LoadFunctions invokes this
 /// delegate.
 /// </summary>
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetFunctionList(out IntPtr ListPointer);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetInfo(ref InfoStruct Info);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetMechanismInfo(int SlotID, int Type, ref MechanismInfoStruct MechanismInfo);
 /// <summary>
 /// The int[] is pinned for the call, so a non-null array is filled in place.
 /// </summary>
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetMechanismList(int SlotID, int[] MechanismList, ref int Count);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetObjectSize(int SessionHandle, int ObjectHandle, ref int ObjectSize);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetOperationState(int SessionHandle, byte[] OperationState, ref int OperationLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetSlotInfo(int SlotID, ref SlotInfoStruct SlotInfo);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetSessionInfo(int SessionHandle, ref SessionInfoStruct SessionInfo);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetSlotList(bool TokenPresent, int[] SlotList, ref int Count);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetTokenInfo(int SlotID, ref TokenInfoStruct TokenInfo);
 /// <summary>
 /// InitializeArgs is passed as declared, so whether the module receives a copy or a pointer
 /// depends on whether InitializeArgs is a struct or a class.
 /// </summary>
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_Initialize(InitializeArgs args);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_InitPIN(int SessionHandle, byte[] Pin, int PinLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_InitToken(int SlotID, byte[] Pin, int PinLen, byte[] Label);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_Logout(int SessionHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_Login(int SessionHandle, int UserType, byte[] Pin, int PinLen);
 /// <summary>
 /// Application and Notify stay raw pointers, so no managed delegate is marshaled as a callback.
 /// </summary>
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_OpenSession(int SlotID, int Flags, IntPtr Application, IntPtr Notify, ref int SessionHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_SeedRandom(int SessionHandle, byte[] Seed, int SeedLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_SetAttributeValue(int SessionHandle, int ObjectHandle, AttributeStruct[] Template, int Count);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_SetOperationState(int SessionHandle, byte[] OperationState, int OperationLen, int EncryptionKeyHandle, int AuthenticationKeyHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_SetPIN(int SessionHandle, byte[] OldPin, int OldLen, byte[] NewPin, int NewLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_SignEncryptUpdate(int SessionHandle, byte[] Data, int DataLen, byte[] EncryptedData, ref int EncryptedDataLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_Sign(int SessionHandle, byte[] Data, int DataLen, byte[] Signature, ref int SignatureLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_SignFinal(int SessionHandle, byte[] Signature, ref int SignatureLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_SignInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_SignRecover(int SessionHandle, byte[] Data, int DataLen, byte[] Signature, ref int SignatureLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_SignRecoverInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_SignUpdate(int SessionHandle, byte[] Data, int DataLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_Verify(int SessionHandle, byte[] Data, int DataLen, byte[] Signature, int SignatureLen);
 /// <summary>
 /// Both WrappedKeyLen and Count are plain input ints. Only KeyHandle is written back.
 /// </summary>
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_UnwrapKey(int SessionHandle, ref MechanismStruct Mechanism, int UnwrappingKeyHandle, byte[] WrappedKey, int WrappedKeyLen, AttributeStruct[] Template, int Count, ref int KeyHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_VerifyFinal(int SessionHandle, byte[] Signature, int SignatureLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_VerifyInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_VerifyRecover(int SessionHandle, byte[] Signature, int SignatureLen, byte[] Data, ref int DataLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_VerifyRecoverInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_VerifyUpdate(int SessionHandle, byte[] Data, int DataLen);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_WrapKey(int SessionHandle, ref MechanismStruct Mechanism, int WrappingKeyHandle, int KeyHandle, byte[] WrappedKey, ref int WrappedKeyLen);
 /// <summary>
 /// SlotID is passed by ref so the module can report which slot raised the event.
 /// </summary>
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_WaitForSlotEvent(int Flags, ref int SlotID, IntPtr Reserved);
}
