using System;
using System.Runtime.InteropServices;
using System.Text;
using Cryptware.NCryptoki;

/// <summary>
/// Wraps one loaded token module. Every call resolves a function pointer from the table filled in
/// the constructor and invokes it through a Cdecl delegate. The module's int return code goes back
/// unchanged, with 0 meaning success. Nothing here turns return codes into exceptions; callers must
/// check them.
/// </summary>
internal sealed class Pkcs11Library : IDisposable
{
 /// <summary>
 /// Set only by Release. Once true, every entry point, Close included, throws
 /// ObjectDisposedException.
 /// </summary>
 private bool disposed = false;
 /// <summary>
 /// Function table read from the module. It is only meaningful while hModule is loaded, since Close
 /// frees the module without clearing these pointers.
 /// </summary>
 private FunctionList funcs;
 /// <summary>
 /// IntPtr.Zero means no module is loaded, or it has already been freed. Close checks for this so
 /// the module is never freed twice.
 /// </summary>
 private IntPtr hModule = IntPtr.Zero;
 internal Pkcs11Library(string modulePath)
 {
 // Checked before loading so that a null path never reaches the native loader.
 if (modulePath == null)
 {
 throw new ArgumentNullException(ResourceStrings.GetString(-667040097));
 }
 this.hModule = NativeMemory.LoadModule(modulePath);
 // Fills funcs from the module's own function-list export rather than resolving each function by
 // name.
 this.LoadFunctions(out this.funcs);
 }
 /// <summary>
 /// The lockHandler flag picks how funcs is filled. True uses the module's function-list export.
 /// False resolves each function by its exported name.
 /// </summary>
 internal Pkcs11Library(string modulePath, bool lockHandler)
 {
 if (modulePath == null)
 {
 throw new ArgumentNullException(ResourceStrings.GetString(-667040097));
 }
 this.hModule = NativeMemory.LoadModule(modulePath);
 if (lockHandler)
 {
 this.LoadFunctions(out this.funcs);
 return;
 }
 this.LoadFunctionsNonLockHandler(out this.funcs);
 }
 /// <summary>
 /// Frees the module handle but leaves disposed false. Another Close call then does nothing, while
 /// the wrapper methods still pass the disposed check and would call into freed code. It throws if
 /// the object was already disposed, so Release must call it before setting disposed.
 /// </summary>
 internal void Close()
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 if (this.hModule != IntPtr.Zero)
 {
 NativeMemory.FreeModule(this.hModule);
 this.hModule = IntPtr.Zero;
 }
 }
 /// <summary>
 /// The argument is passed through as given. Per PKCS#11 this must run before any other call except
 /// C_GetFunctionList.
 /// </summary>
 internal int C_Initialize(InitializeArgs args)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 // A new delegate is built on every call. If the table entry is IntPtr.Zero,
 // Marshal.GetDelegateForFunctionPointer throws ArgumentNullException before anything native runs.
 Pkcs11Library.GetInfoFunction @object = (Pkcs11Library.GetInfoFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Initialize, typeof(Pkcs11Library.GetInfoFunction));
 return @object(args);
 }
 /// <summary>
 /// Per PKCS#11, Reserved must be IntPtr.Zero.
 /// </summary>
 internal int C_Finalize(IntPtr Reserved)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_Finalize @object = (Pkcs11Library.FuncC_Finalize)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Finalize, typeof(Pkcs11Library.FuncC_Finalize));
 return @object(Reserved);
 }
 /// <summary>
 /// Info is passed by reference, so the module fills the caller's struct in place.
 /// </summary>
 internal int C_GetInfo(ref InfoStruct Info)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GetFunctionListFunction @object = (Pkcs11Library.GetFunctionListFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetInfo, typeof(Pkcs11Library.GetFunctionListFunction));
 return @object(ref Info);
 }
 /// <summary>
 /// Requires hModule to be loaded. A failed return from the list function, or a null list pointer,
 /// raises InternalException, so funcs is never left half-filled from a bad pointer.
 /// </summary>
 private void LoadFunctions(out FunctionList pp)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 IntPtr intPtr = NativeMemory.GetProcAddress(this.hModule, ResourceStrings.GetString(-667040019));
 Pkcs11Library.FuncC_GetFunctionList funcC_GetFunctionList = (Pkcs11Library.FuncC_GetFunctionList)Marshal.GetDelegateForFunctionPointer(intPtr, typeof(Pkcs11Library.FuncC_GetFunctionList));
 IntPtr ptr = IntPtr.Zero;
 // The list pointer points into the module's memory. It is copied into a managed struct below and
 // not kept.
 int num = funcC_GetFunctionList(out ptr);
 if (num != 0 || ptr == IntPtr.Zero)
 {
 throw new InternalException(ResourceStrings.GetString(-667040011));
 }
 // On Unix and macOS the table is read through FunctionListHolder and converted. Every other
 // platform reads the native block straight into FunctionList. The two layouts must each match the
 // native table on their own platforms.
 PlatformID platform = Environment.OSVersion.Platform;
 if (platform == PlatformID.Unix || platform == PlatformID.MacOSX)
 {
 FunctionListHolder functionListHolder = (FunctionListHolder)NativeMemory.PtrToStructure(ptr, typeof(FunctionListHolder));
 pp = functionListHolder.FillFunctionList();
 return;
 }
 pp = (FunctionList)NativeMemory.PtrToStructure(ptr, typeof(FunctionList));
 }
 /// <summary>
 /// Looks up each entry point by export name instead of asking the module for its table. Any name
 /// the module does not export leaves that field with whatever GetProcAddress returns for a missing
 /// symbol. Calling that wrapper then fails, or misbehaves, at call time rather than here.
 /// </summary>
 private void LoadFunctionsNonLockHandler(out FunctionList pp)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 // Starts from default so that every field not assigned below stays IntPtr.Zero.
 pp = default(FunctionList);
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
 /// Two-call sizing pattern. Pass SlotList as null to have Count set to the number of slots. Then
 /// pass an array of at least Count elements. On return, Count holds the number actually written.
 /// </summary>
 internal int C_GetSlotList(bool TokenPresent, int[] SlotList, ref int Count)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.InitializeFunction @object = (Pkcs11Library.InitializeFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetSlotList, typeof(Pkcs11Library.InitializeFunction));
 return @object(TokenPresent, SlotList, ref Count);
 }
 /// <summary>
 /// Same sizing pattern as C_GetSlotList. A null MechanismList asks only for the count.
 /// </summary>
 internal int C_GetMechanismList(int SlotID, int[] MechanismList, ref int Count)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GetTokenInfoFunction @object = (Pkcs11Library.GetTokenInfoFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetMechanismList, typeof(Pkcs11Library.GetTokenInfoFunction));
 return @object(SlotID, MechanismList, ref Count);
 }
 internal int C_GetSlotInfo(int SlotID, ref SlotInfoStruct SlotInfo)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GetMechanismInfoFunction @object = (Pkcs11Library.GetMechanismInfoFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetSlotInfo, typeof(Pkcs11Library.GetMechanismInfoFunction));
 return @object(SlotID, ref SlotInfo);
 }
 internal int C_GetTokenInfo(int SlotID, ref TokenInfoStruct TokenInfo)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GetMechanismListFunction @object = (Pkcs11Library.GetMechanismListFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetTokenInfo, typeof(Pkcs11Library.GetMechanismListFunction));
 return @object(SlotID, ref TokenInfo);
 }
 internal int C_GetMechanismInfo(int SlotID, int Type, ref MechanismInfoStruct MechanismInfo)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GetSlotInfoFunction @object = (Pkcs11Library.GetSlotInfoFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetMechanismInfo, typeof(Pkcs11Library.GetSlotInfoFunction));
 return @object(SlotID, Type, ref MechanismInfo);
 }
 /// <summary>
 /// PinLen gives the PIN length separately from the array. It must not exceed Pin.Length, since the
 /// module reads that many bytes.
 /// </summary>
 internal int C_InitToken(int SlotID, byte[] Pin, int PinLen, byte[] Label)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.SignInitFunction @object = (Pkcs11Library.SignInitFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_InitToken, typeof(Pkcs11Library.SignInitFunction));
 return @object(SlotID, Pin, PinLen, Label);
 }
 internal int C_InitPIN(int SessionHandle, byte[] Pin, int PinLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GenerateRandomFunction @object = (Pkcs11Library.GenerateRandomFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_InitPIN, typeof(Pkcs11Library.GenerateRandomFunction));
 return @object(SessionHandle, Pin, PinLen);
 }
 /// <summary>
 /// OldLen and NewLen must each fit within their own arrays. Neither is checked here.
 /// </summary>
 internal int C_SetPIN(int SessionHandle, byte[] OldPin, int OldLen, byte[] NewPin, int NewLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.DecryptFunction @object = (Pkcs11Library.DecryptFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SetPIN, typeof(Pkcs11Library.DecryptFunction));
 return @object(SessionHandle, OldPin, OldLen, NewPin, NewLen);
 }
 /// <summary>
 /// Application and Notify are passed through as raw pointers. SessionHandle receives the new
 /// session only when the return code is 0.
 /// </summary>
 internal int C_OpenSession(int SlotID, int Flags, IntPtr Application, IntPtr Notify, ref int SessionHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.CreateObjectFunction @object = (Pkcs11Library.CreateObjectFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_OpenSession, typeof(Pkcs11Library.CreateObjectFunction));
 return @object(SlotID, Flags, Application, Notify, ref SessionHandle);
 }
 internal int C_CloseSession(int SessionHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.LogoutFunction @object = (Pkcs11Library.LogoutFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_CloseSession, typeof(Pkcs11Library.LogoutFunction));
 return @object(SessionHandle);
 }
 /// <summary>
 /// Calls the module's close-all-sessions entry for the given slot, despite its name. Every session
 /// on that slot is ended, not just ones opened through this wrapper.
 /// </summary>
 internal int Start(int SlotID)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FinalizeFunction @object = (Pkcs11Library.FinalizeFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_CloseAllSessions, typeof(Pkcs11Library.FinalizeFunction));
 return @object(SlotID);
 }
 internal int C_GetSessionInfo(int SessionHandle, ref SessionInfoStruct SessionInfo)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GetAttributeSizeFunction @object = (Pkcs11Library.GetAttributeSizeFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetSessionInfo, typeof(Pkcs11Library.GetAttributeSizeFunction));
 return @object(SessionHandle, ref SessionInfo);
 }
 /// <summary>
 /// Same sizing pattern. A null OperationState asks for the required length in OperationLen.
 /// </summary>
 internal int C_GetOperationState(int SessionHandle, byte[] OperationState, ref int OperationLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.SeedRandomFunction @object = (Pkcs11Library.SeedRandomFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetOperationState, typeof(Pkcs11Library.SeedRandomFunction));
 return @object(SessionHandle, OperationState, ref OperationLen);
 }
 /// <summary>
 /// Restores a state blob from C_GetOperationState. OperationLen must match the blob's length.
 /// </summary>
 internal int C_SetOperationState(int SessionHandle, byte[] OperationState, int OperationLen, int EncryptionKeyHandle, int AuthenticationKeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GenerateKeyPairFunction @object = (Pkcs11Library.GenerateKeyPairFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SetOperationState, typeof(Pkcs11Library.GenerateKeyPairFunction));
 return @object(SessionHandle, OperationState, OperationLen, EncryptionKeyHandle, AuthenticationKeyHandle);
 }
 internal int C_Login(int SessionHandle, int UserType, byte[] Pin, int PinLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.SetOperationStateFunction @object = (Pkcs11Library.SetOperationStateFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Login, typeof(Pkcs11Library.SetOperationStateFunction));
 return @object(SessionHandle, UserType, Pin, PinLen);
 }
 /// <summary>
 /// Calls the module's logout entry for the session's token.
 /// </summary>
 internal int Stop(int SessionHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GetFunctionStatusFunction @object = (Pkcs11Library.GetFunctionStatusFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Logout, typeof(Pkcs11Library.GetFunctionStatusFunction));
 return @object(SessionHandle);
 }
 /// <summary>
 /// ulCount is the number of template entries to read. It must not exceed pTemplate.Length.
 /// </summary>
 internal int C_CreateObject(int SessionHandle, AttributeStruct[] pTemplate, int ulCount, ref int ObjectHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GetSlotListFunction @object = (Pkcs11Library.GetSlotListFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_CreateObject, typeof(Pkcs11Library.GetSlotListFunction));
 return @object(SessionHandle, pTemplate, ulCount, ref ObjectHandle);
 }
 internal int C_CopyObject(int SessionHandle, int ObjectHandle, AttributeStruct[] pTemplate, int ulCount, ref int NewHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.WaitForSlotEventFunction @object = (Pkcs11Library.WaitForSlotEventFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_CopyObject, typeof(Pkcs11Library.WaitForSlotEventFunction));
 return @object(SessionHandle, ObjectHandle, pTemplate, ulCount, ref NewHandle);
 }
 internal int C_DestroyObject(int SessionHandle, int ObjectHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.CloseAllSessionsFunction @object = (Pkcs11Library.CloseAllSessionsFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DestroyObject, typeof(Pkcs11Library.CloseAllSessionsFunction));
 return @object(SessionHandle, ObjectHandle);
 }
 internal int C_GetObjectSize(int SessionHandle, int ObjectHandle, ref int ObjectSize)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.SetPinFunction @object = (Pkcs11Library.SetPinFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetObjectSize, typeof(Pkcs11Library.SetPinFunction));
 return @object(SessionHandle, ObjectHandle, ref ObjectSize);
 }
 /// <summary>
 /// This is the only template call whose delegate marks the array [In][Out], so values the module
 /// writes into the entries are copied back to the caller's array. Call it once with null value
 /// pointers to get lengths, then again with buffers of those lengths.
 /// </summary>
 internal int C_GetAttributeValue(int SessionHandle, int ObjectHandle, AttributeStruct[] Template, int Count)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GetAttributeValue @object = (Pkcs11Library.FuncC_GetAttributeValue)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetAttributeValue, typeof(Pkcs11Library.FuncC_GetAttributeValue));
 return @object(SessionHandle, ObjectHandle, Template, Count);
 }
 internal int C_SetAttributeValue(int SessionHandle, int ObjectHandle, AttributeStruct[] Template, int Count)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GetObjectSizeFunction @object = (Pkcs11Library.GetObjectSizeFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SetAttributeValue, typeof(Pkcs11Library.GetObjectSizeFunction));
 return @object(SessionHandle, ObjectHandle, Template, Count);
 }
 /// <summary>
 /// Begins a search. Only one search can be active per session until Reset ends it.
 /// </summary>
 internal int C_FindObjectsInit(int SessionHandle, AttributeStruct[] Template, int Count)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_FindObjectsInit @object = (Pkcs11Library.FuncC_FindObjectsInit)Marshal.GetDelegateForFunctionPointer(this.funcs.C_FindObjectsInit, typeof(Pkcs11Library.FuncC_FindObjectsInit));
 return @object(SessionHandle, Template, Count);
 }
 /// <summary>
 /// MaxObject caps how many handles are written. ObjectCount reports how many were. A count of 0
 /// means the search is exhausted.
 /// </summary>
 internal int C_FindObjects(int SessionHandle, int[] ObjectHandleList, int MaxObject, ref int ObjectCount)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_FindObjects @object = (Pkcs11Library.FuncC_FindObjects)Marshal.GetDelegateForFunctionPointer(this.funcs.C_FindObjects, typeof(Pkcs11Library.FuncC_FindObjects));
 return @object(SessionHandle, ObjectHandleList, MaxObject, ref ObjectCount);
 }
 /// <summary>
 /// Calls the module's find-objects-final entry, ending the search begun by C_FindObjectsInit.
 /// </summary>
 internal int Reset(int SessionHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_FindObjectsFinal @object = (Pkcs11Library.FuncC_FindObjectsFinal)Marshal.GetDelegateForFunctionPointer(this.funcs.C_FindObjectsFinal, typeof(Pkcs11Library.FuncC_FindObjectsFinal));
 return @object(SessionHandle);
 }
 internal int C_EncryptInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_EncryptInit @object = (Pkcs11Library.FuncC_EncryptInit)Marshal.GetDelegateForFunctionPointer(this.funcs.C_EncryptInit, typeof(Pkcs11Library.FuncC_EncryptInit));
 return @object(SessionHandle, ref Mechanism, KeyHandle);
 }
 /// <summary>
 /// Single-part encryption. EncryptedDataLen is the buffer size on input and the output length on
 /// return. Pass EncryptedData as null to learn the needed size without ending the operation.
 /// </summary>
 internal int C_Encrypt(int SessionHandle, byte[] Data, int DataLen, byte[] EncryptedData, ref int EncryptedDataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.DigestFunction @object = (Pkcs11Library.DigestFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Encrypt, typeof(Pkcs11Library.DigestFunction));
 return @object(SessionHandle, Data, DataLen, EncryptedData, ref EncryptedDataLen);
 }
 /// <summary>
 /// Multi-part step. Output may be shorter than the input, or empty, while the mechanism buffers a
 /// partial block.
 /// </summary>
 internal int C_EncryptUpdate(int SessionHandle, byte[] Data, int DataLen, byte[] EncryptedData, ref int EncryptedDataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_EncryptUpdate @object = (Pkcs11Library.FuncC_EncryptUpdate)Marshal.GetDelegateForFunctionPointer(this.funcs.C_EncryptUpdate, typeof(Pkcs11Library.FuncC_EncryptUpdate));
 return @object(SessionHandle, Data, DataLen, EncryptedData, ref EncryptedDataLen);
 }
 /// <summary>
 /// Ends the multi-part encryption and emits any buffered bytes. The same sizing rule applies to
 /// LastEncryptedPart.
 /// </summary>
 internal int C_EncryptFinal(int SessionHandle, byte[] LastEncryptedPart, ref int LastEncryptedPartLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GetOperationStateFunction @object = (Pkcs11Library.GetOperationStateFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_EncryptFinal, typeof(Pkcs11Library.GetOperationStateFunction));
 return @object(SessionHandle, LastEncryptedPart, ref LastEncryptedPartLen);
 }
 internal int C_DecryptInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GetAttributeValueFunction @object = (Pkcs11Library.GetAttributeValueFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DecryptInit, typeof(Pkcs11Library.GetAttributeValueFunction));
 return @object(SessionHandle, ref Mechanism, KeyHandle);
 }
 /// <summary>
 /// Same in/out length rule as C_Encrypt, with Data as the output buffer.
 /// </summary>
 internal int C_Decrypt(int SessionHandle, byte[] EncryptedData, int EncryptedDataLen, byte[] Data, ref int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.EncryptUpdateFunction @object = (Pkcs11Library.EncryptUpdateFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Decrypt, typeof(Pkcs11Library.EncryptUpdateFunction));
 return @object(SessionHandle, EncryptedData, EncryptedDataLen, Data, ref DataLen);
 }
 internal int C_DecryptUpdate(int SessionHandle, byte[] EncryptedData, int EncryptedDataLen, byte[] Data, ref int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.SignUpdateFunction @object = (Pkcs11Library.SignUpdateFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DecryptUpdate, typeof(Pkcs11Library.SignUpdateFunction));
 return @object(SessionHandle, EncryptedData, EncryptedDataLen, Data, ref DataLen);
 }
 internal int C_DecryptFinal(int SessionHandle, byte[] LastPart, ref int LastPartLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.DigestKeyFunction @object = (Pkcs11Library.DigestKeyFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DecryptFinal, typeof(Pkcs11Library.DigestKeyFunction));
 return @object(SessionHandle, LastPart, ref LastPartLen);
 }
 internal int C_DigestInit(int SessionHandle, ref MechanismStruct Mechanism)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FindObjectsInitFunction @object = (Pkcs11Library.FindObjectsInitFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DigestInit, typeof(Pkcs11Library.FindObjectsInitFunction));
 return @object(SessionHandle, ref Mechanism);
 }
 /// <summary>
 /// Same in/out length rule. A null DataDigest returns the digest length only.
 /// </summary>
 internal int C_Digest(int SessionHandle, byte[] Data, int DataLen, byte[] DataDigest, ref int DataDigestLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.EncryptFinalFunction @object = (Pkcs11Library.EncryptFinalFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Digest, typeof(Pkcs11Library.EncryptFinalFunction));
 return @object(SessionHandle, Data, DataLen, DataDigest, ref DataDigestLen);
 }
 internal int C_DigestUpdate(int SessionHandle, byte[] Data, int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.SignFinalFunction @object = (Pkcs11Library.SignFinalFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DigestUpdate, typeof(Pkcs11Library.SignFinalFunction));
 return @object(SessionHandle, Data, DataLen);
 }
 /// <summary>
 /// Feeds the value of a key object into the running digest, so no key bytes pass through managed
 /// memory.
 /// </summary>
 internal int C_DigestKey(int SessionHandle, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GetSessionInfoFunction @object = (Pkcs11Library.GetSessionInfoFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DigestKey, typeof(Pkcs11Library.GetSessionInfoFunction));
 return @object(SessionHandle, KeyHandle);
 }
 internal int C_DigestFinal(int SessionHandle, byte[] DataDigest, ref int DataDigestLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.SetAttributeValueFunction @object = (Pkcs11Library.SetAttributeValueFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DigestFinal, typeof(Pkcs11Library.SetAttributeValueFunction));
 return @object(SessionHandle, DataDigest, ref DataDigestLen);
 }
 internal int C_SignInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.GetSlotSessionFunction @object = (Pkcs11Library.GetSlotSessionFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SignInit, typeof(Pkcs11Library.GetSlotSessionFunction));
 return @object(SessionHandle, ref Mechanism, KeyHandle);
 }
 /// <summary>
 /// Same in/out length rule as C_Encrypt. A null Signature returns the signature length.
 /// </summary>
 internal int C_Sign(int SessionHandle, byte[] Data, int DataLen, byte[] Signature, ref int SignatureLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.SignRecoverFunction @object = (Pkcs11Library.SignRecoverFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Sign, typeof(Pkcs11Library.SignRecoverFunction));
 return @object(SessionHandle, Data, DataLen, Signature, ref SignatureLen);
 }
 internal int C_SignUpdate(int SessionHandle, byte[] Data, int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.DecryptFinalFunction @object = (Pkcs11Library.DecryptFinalFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SignUpdate, typeof(Pkcs11Library.DecryptFinalFunction));
 return @object(SessionHandle, Data, DataLen);
 }
 internal int C_SignFinal(int SessionHandle, byte[] Signature, ref int SignatureLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.DigestFinalFunction @object = (Pkcs11Library.DigestFinalFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SignFinal, typeof(Pkcs11Library.DigestFinalFunction));
 return @object(SessionHandle, Signature, ref SignatureLen);
 }
 internal int C_SignRecoverInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.InitPinFunction @object = (Pkcs11Library.InitPinFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SignRecoverInit, typeof(Pkcs11Library.InitPinFunction));
 return @object(SessionHandle, ref Mechanism, KeyHandle);
 }
 /// <summary>
 /// Calls the module's sign-recover entry. It must follow C_SignRecoverInit, not C_SignInit.
 /// </summary>
 internal int Sign(int SessionHandle, byte[] Data, int DataLen, byte[] Signature, ref int SignatureLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.CopyObjectFunction @object = (Pkcs11Library.CopyObjectFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SignRecover, typeof(Pkcs11Library.CopyObjectFunction));
 return @object(SessionHandle, Data, DataLen, Signature, ref SignatureLen);
 }
 internal int C_VerifyInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.SessionLoginFunction @object = (Pkcs11Library.SessionLoginFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_VerifyInit, typeof(Pkcs11Library.SessionLoginFunction));
 return @object(SessionHandle, ref Mechanism, KeyHandle);
 }
 /// <summary>
 /// SignatureLen is input only here. The result is carried in the return code, with no output
 /// length.
 /// </summary>
 internal int C_Verify(int SessionHandle, byte[] Data, int DataLen, byte[] Signature, int SignatureLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.VerifyInitFunction @object = (Pkcs11Library.VerifyInitFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_Verify, typeof(Pkcs11Library.VerifyInitFunction));
 return @object(SessionHandle, Data, DataLen, Signature, SignatureLen);
 }
 internal int C_VerifyUpdate(int SessionHandle, byte[] Data, int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.DigestInitFunction @object = (Pkcs11Library.DigestInitFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_VerifyUpdate, typeof(Pkcs11Library.DigestInitFunction));
 return @object(SessionHandle, Data, DataLen);
 }
 /// <summary>
 /// Ends a multi-part verify. A mismatch is reported through the return code, not an exception.
 /// </summary>
 internal int C_VerifyFinal(int SessionHandle, byte[] Signature, int SignatureLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.EncryptInitFunction @object = (Pkcs11Library.EncryptInitFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_VerifyFinal, typeof(Pkcs11Library.EncryptInitFunction));
 return @object(SessionHandle, Signature, SignatureLen);
 }
 internal int C_VerifyRecoverInit(int SessionHandle, ref MechanismStruct Mechanism, int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.WrapKeyFunction @object = (Pkcs11Library.WrapKeyFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_VerifyRecoverInit, typeof(Pkcs11Library.WrapKeyFunction));
 return @object(SessionHandle, ref Mechanism, KeyHandle);
 }
 /// <summary>
 /// Recovers data from the signature. DataLen follows the usual in/out length rule.
 /// </summary>
 internal int C_VerifyRecover(int SessionHandle, byte[] Signature, int SignatureLen, byte[] Data, ref int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.VerifyRecoverFunction @object = (Pkcs11Library.VerifyRecoverFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_VerifyRecover, typeof(Pkcs11Library.VerifyRecoverFunction));
 return @object(SessionHandle, Signature, SignatureLen, Data, ref DataLen);
 }
 /// <summary>
 /// Dual-function step. Digest and encryption operations must both be active on the session.
 /// </summary>
 internal int C_DigestEncryptUpdate(int SessionHandle, byte[] Data, int DataLen, byte[] EncryptedPart, ref int EncryptedPartLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.DigestUpdateFunction @object = (Pkcs11Library.DigestUpdateFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DigestEncryptUpdate, typeof(Pkcs11Library.DigestUpdateFunction));
 return @object(SessionHandle, Data, DataLen, EncryptedPart, ref EncryptedPartLen);
 }
 internal int C_DecryptDigestUpdate(int SessionHandle, byte[] EncryptedPart, int EncryptedPartLen, byte[] Data, ref int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.DecryptUpdateFunction @object = (Pkcs11Library.DecryptUpdateFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DecryptDigestUpdate, typeof(Pkcs11Library.DecryptUpdateFunction));
 return @object(SessionHandle, EncryptedPart, EncryptedPartLen, Data, ref DataLen);
 }
 /// <summary>
 /// Dual-function step. Signing and encryption must both be active on the session.
 /// </summary>
 internal int C_SignEncryptUpdate(int SessionHandle, byte[] Data, int DataLen, byte[] EncryptedData, ref int EncryptedDataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.EncryptFunction @object = (Pkcs11Library.EncryptFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SignEncryptUpdate, typeof(Pkcs11Library.EncryptFunction));
 return @object(SessionHandle, Data, DataLen, EncryptedData, ref EncryptedDataLen);
 }
 /// <summary>
 /// Calls the module's decrypt-verify-update entry. Decryption and verification must both be active
 /// on the session.
 /// </summary>
 internal int Verify(int SessionHandle, byte[] EncryptedData, int EncryptedDataLen, byte[] Data, ref int DataLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.VerifyUpdateFunction @object = (Pkcs11Library.VerifyUpdateFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DecryptVerifyUpdate, typeof(Pkcs11Library.VerifyUpdateFunction));
 return @object(SessionHandle, EncryptedData, EncryptedDataLen, Data, ref DataLen);
 }
 internal int C_GenerateKey(int SessionHandle, ref MechanismStruct Mechanism, AttributeStruct[] Template, int Count, ref int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GenerateKey @object = (Pkcs11Library.FuncC_GenerateKey)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GenerateKey, typeof(Pkcs11Library.FuncC_GenerateKey));
 return @object(SessionHandle, ref Mechanism, Template, Count, ref KeyHandle);
 }
 /// <summary>
 /// Public and Private receive the two new key handles. They are only meaningful when the return
 /// code is 0.
 /// </summary>
 internal int C_GenerateKeyPair(int SessionHandle, ref MechanismStruct Mechanism, AttributeStruct[] PublicTemplate, int PubTempletCount, AttributeStruct[] PrivateTemplate, int PrivTempletCount, ref int Public, ref int Private)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GenerateKeyPair @object = (Pkcs11Library.FuncC_GenerateKeyPair)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GenerateKeyPair, typeof(Pkcs11Library.FuncC_GenerateKeyPair));
 return @object(SessionHandle, ref Mechanism, PublicTemplate, PubTempletCount, PrivateTemplate, PrivTempletCount, ref Public, ref Private);
 }
 /// <summary>
 /// Same sizing rule. A null WrappedKey returns the wrapped length in WrappedKeyLen.
 /// </summary>
 internal int C_WrapKey(int SessionHandle, ref MechanismStruct Mechanism, int WrappingKeyHandle, int KeyHandle, byte[] WrappedKey, ref int WrappedKeyLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.DeriveKeyFunction @object = (Pkcs11Library.DeriveKeyFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_WrapKey, typeof(Pkcs11Library.DeriveKeyFunction));
 return @object(SessionHandle, ref Mechanism, WrappingKeyHandle, KeyHandle, WrappedKey, ref WrappedKeyLen);
 }
 internal int C_UnwrapKey(int SessionHandle, ref MechanismStruct Mechanism, int UnwrappingKeyHandle, byte[] WrappedKey, int WrappedKeyLen, AttributeStruct[] Template, int Count, ref int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FindObjectsBatchFunction @object = (Pkcs11Library.FindObjectsBatchFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_UnwrapKey, typeof(Pkcs11Library.FindObjectsBatchFunction));
 return @object(SessionHandle, ref Mechanism, UnwrappingKeyHandle, WrappedKey, WrappedKeyLen, Template, Count, ref KeyHandle);
 }
 /// <summary>
 /// The new key's handle is written to KeyHandle. The base key is left in place.
 /// </summary>
 internal int C_DeriveKey(int SessionHandle, ref MechanismStruct Mechanism, int BaseKeyHandle, AttributeStruct[] Template, int Count, ref int KeyHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FindObjectsFunction @object = (Pkcs11Library.FindObjectsFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_DeriveKey, typeof(Pkcs11Library.FindObjectsFunction));
 return @object(SessionHandle, ref Mechanism, BaseKeyHandle, Template, Count, ref KeyHandle);
 }
 internal int C_SeedRandom(int SessionHandle, byte[] Seed, int SeedLen)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.VerifyFinalFunction @object = (Pkcs11Library.VerifyFinalFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_SeedRandom, typeof(Pkcs11Library.VerifyFinalFunction));
 return @object(SessionHandle, Seed, SeedLen);
 }
 /// <summary>
 /// Num bytes are written into RandomNum, so the array must be at least Num long.
 /// </summary>
 internal int C_GenerateRandom(int SessionHandle, byte[] RandomNum, int Num)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GenerateRandom @object = (Pkcs11Library.FuncC_GenerateRandom)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GenerateRandom, typeof(Pkcs11Library.FuncC_GenerateRandom));
 return @object(SessionHandle, RandomNum, Num);
 }
 /// <summary>
 /// Calls the module's get-function-status entry for the session, despite its name.
 /// </summary>
 internal int Unlock(int SessionHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.FuncC_GetFunctionStatus @object = (Pkcs11Library.FuncC_GetFunctionStatus)Marshal.GetDelegateForFunctionPointer(this.funcs.C_GetFunctionStatus, typeof(Pkcs11Library.FuncC_GetFunctionStatus));
 return @object(SessionHandle);
 }
 /// <summary>
 /// Calls the module's cancel-function entry for the session, despite its name.
 /// </summary>
 internal int Lock(int SessionHandle)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.CloseSessionFunction @object = (Pkcs11Library.CloseSessionFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_CancelFunction, typeof(Pkcs11Library.CloseSessionFunction));
 return @object(SessionHandle);
 }
 /// <summary>
 /// Depending on Flags, this may block until a slot event. SlotID receives the slot that changed.
 /// </summary>
 internal int C_WaitForSlotEvent(int Flags, ref int SlotID, IntPtr Reserved)
 {
 if (this.disposed)
 {
 throw new ObjectDisposedException(base.GetType().FullName);
 }
 Pkcs11Library.SeedSessionFunction @object = (Pkcs11Library.SeedSessionFunction)Marshal.GetDelegateForFunctionPointer(this.funcs.C_WaitForSlotEvent, typeof(Pkcs11Library.SeedSessionFunction));
 return @object(Flags, ref SlotID, Reserved);
 }
 /// <summary>
 /// Suppresses finalization only after the release runs, so a throwing Close leaves the finalizer
 /// armed.
 /// </summary>
 public void Dispose()
 {
 this.Release(true);
 GC.SuppressFinalize(this);
 }
 /// <summary>
 /// Ordering matters: Close runs first because it throws once disposed is set. This runs the same
 /// on the finalizer path, freeing the module without touching other managed objects.
 /// </summary>
 protected void Release(bool disposing)
 {
 if (!this.disposed)
 {
 this.Close();
 this.disposed = true;
 }
 }
 /// <summary>
 /// Frees the module only if Dispose was never called.
 /// </summary>
 ~Pkcs11Library()
 {
 this.Release(false);
 }
 /// <summary>
 /// All delegates below use Cdecl to match the module's exports. A delegate's name does not tell
 /// which entry it calls; what matters is that its parameter list matches the entry it is bound to
 /// in the wrappers above.
 /// </summary>
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int CloseSessionFunction(int p0);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FinalizeFunction(int p0);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int LogoutFunction(int p0);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetSlotListFunction(int p0, AttributeStruct[] p1, int p2, ref int p3);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int WaitForSlotEventFunction(int p0, int p1, AttributeStruct[] p2, int p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int EncryptUpdateFunction(int p0, byte[] p1, int p2, byte[] p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int DecryptUpdateFunction(int p0, byte[] p1, int p2, byte[] p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int DigestKeyFunction(int p0, byte[] p1, ref int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetAttributeValueFunction(int p0, ref MechanismStruct p1, int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int SignUpdateFunction(int p0, byte[] p1, int p2, byte[] p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FindObjectsFunction(int p0, ref MechanismStruct p1, int p2, AttributeStruct[] p3, int p4, ref int p5);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int VerifyUpdateFunction(int p0, byte[] p1, int p2, byte[] p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int CloseAllSessionsFunction(int p0, int p1);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int EncryptFinalFunction(int p0, byte[] p1, int p2, byte[] p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int DigestUpdateFunction(int p0, byte[] p1, int p2, byte[] p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int SetAttributeValueFunction(int p0, byte[] p1, ref int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FindObjectsInitFunction(int p0, ref MechanismStruct p1);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int SignFinalFunction(int p0, byte[] p1, int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetSessionInfoFunction(int p0, int p1);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int DigestFunction(int p0, byte[] p1, int p2, byte[] p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetOperationStateFunction(int p0, byte[] p1, ref int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_EncryptInit(int p0, ref MechanismStruct p1, int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_EncryptUpdate(int p0, byte[] p1, int p2, byte[] p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_Finalize(IntPtr p0);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_FindObjectsFinal(int p0);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_FindObjects(int p0, int[] p1, int p2, ref int p3);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_FindObjectsInit(int p0, AttributeStruct[] p1, int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GenerateKey(int p0, ref MechanismStruct p1, AttributeStruct[] p2, int p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GenerateKeyPair(int p0, ref MechanismStruct p1, AttributeStruct[] p2, int p3, AttributeStruct[] p4, int p5, ref int p6, ref int p7);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GenerateRandom(int p0, byte[] p1, int p2);
 /// <summary>
 /// [In][Out] makes attribute entries filled by the module copy back into the managed array.
 /// </summary>
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetAttributeValue(int p0, int p1, [In] [Out] AttributeStruct[] p2, int p3);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetFunctionStatus(int p0);
 /// <summary>
 /// The table pointer comes back through the out parameter. It stays valid only while the module is
 /// loaded.
 /// </summary>
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FuncC_GetFunctionList(out IntPtr p0);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetFunctionListFunction(ref InfoStruct p0);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetSlotInfoFunction(int p0, int p1, ref MechanismInfoStruct p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetTokenInfoFunction(int p0, int[] p1, ref int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int SetPinFunction(int p0, int p1, ref int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int SeedRandomFunction(int p0, byte[] p1, ref int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetMechanismInfoFunction(int p0, ref SlotInfoStruct p1);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetAttributeSizeFunction(int p0, ref SessionInfoStruct p1);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int InitializeFunction(bool p0, int[] p1, ref int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetMechanismListFunction(int p0, ref TokenInfoStruct p1);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetInfoFunction(InitializeArgs p0);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GenerateRandomFunction(int p0, byte[] p1, int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int SignInitFunction(int p0, byte[] p1, int p2, byte[] p3);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetFunctionStatusFunction(int p0);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int SetOperationStateFunction(int p0, int p1, byte[] p2, int p3);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int CreateObjectFunction(int p0, int p1, IntPtr p2, IntPtr p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int VerifyFinalFunction(int p0, byte[] p1, int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetObjectSizeFunction(int p0, int p1, AttributeStruct[] p2, int p3);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GenerateKeyPairFunction(int p0, byte[] p1, int p2, int p3, int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int DecryptFunction(int p0, byte[] p1, int p2, byte[] p3, int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int EncryptFunction(int p0, byte[] p1, int p2, byte[] p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int SignRecoverFunction(int p0, byte[] p1, int p2, byte[] p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int DigestFinalFunction(int p0, byte[] p1, ref int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int GetSlotSessionFunction(int p0, ref MechanismStruct p1, int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int CopyObjectFunction(int p0, byte[] p1, int p2, byte[] p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int InitPinFunction(int p0, ref MechanismStruct p1, int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int DecryptFinalFunction(int p0, byte[] p1, int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int VerifyInitFunction(int p0, byte[] p1, int p2, byte[] p3, int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int FindObjectsBatchFunction(int p0, ref MechanismStruct p1, int p2, byte[] p3, int p4, AttributeStruct[] p5, int p6, ref int p7);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int EncryptInitFunction(int p0, byte[] p1, int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int SessionLoginFunction(int p0, ref MechanismStruct p1, int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int VerifyRecoverFunction(int p0, byte[] p1, int p2, byte[] p3, ref int p4);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int WrapKeyFunction(int p0, ref MechanismStruct p1, int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int DigestInitFunction(int p0, byte[] p1, int p2);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int DeriveKeyFunction(int p0, ref MechanismStruct p1, int p2, int p3, byte[] p4, ref int p5);
 [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
 internal delegate int SeedSessionFunction(int p0, ref int p1, IntPtr p2);
}
