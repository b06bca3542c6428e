/*
 * Bridges the managed INCryptokiMngd interface to a native PKCS#11 module reached through a
 * Pkcs11Library instance held in mTL. Attach2NativeCryptoki must run first, because it creates
 * mTL; every other call goes through it, and Detach closes it. Each C_ method turns managed
 * collections, strings, Mechanism and ObjectAttribute objects into marshalling structs and
 * unmanaged buffers, makes the native call, copies results back into caller-supplied collections
 * and returns the native status code. Variable-length outputs use two calls: one with a null
 * buffer to learn the size, then one with an array of that size. Memory allocated by
 * MarshalParameter and CopyAttributes is released by FreeParameter and FreeAttributes after each
 * native call.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Cryptware.NCryptoki;
using System.Windows.Forms;

/// <summary>
/// Every public method returns a PKCS#11 status code, or a local code for an empty template. Output
/// collections are appended to and never cleared, so callers must pass empty collections if they
/// want only the new results.
/// </summary>
internal sealed class CryptokiAdapter : INCryptokiMngd
{
    /// <summary>
    /// PKCS#11 return values this adapter checks or returns itself. CKR_ATTRIBUTE_SENSITIVE and
    /// CKR_ATTRIBUTE_TYPE_INVALID are tolerated by C_GetAttributeValue. CKR_TEMPLATE_INCOMPLETE is
    /// returned without calling the library when a required template is empty.
    /// </summary>
    private const int CKR_OK = 0;
    private const int CKR_ATTRIBUTE_SENSITIVE = 0x11;
    private const int CKR_ATTRIBUTE_TYPE_INVALID = 0x12;
    private const int CKR_TEMPLATE_INCOMPLETE = 0xD0;

    /// <summary>
    /// The native library wrapper. It is null until Attach2NativeCryptoki succeeds, so calling any
    /// other member before that throws NullReferenceException.
    /// </summary>
    private Pkcs11Library mTL;

    internal CryptokiAdapter()
    {
    }

    /// <summary>
    /// Static 16-byte key given to AesCipher.SetKey when the license string is decoded in
    /// Attach2NativeCryptoki.
    /// </summary>
    static byte[] values32_0 = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, //16 - 128 bits
                                                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00}; 

    /// <summary>
    /// Loads the native engine named by engineName, then checks lic against pkcsLib. Only a
    /// Win32Exception from loading the engine is turned into a return value. Any exception during
    /// the license check is caught and shown to the user in a message box.
    /// </summary>
    public override int Attach2NativeCryptoki(string engineName, string pkcsLib, string lic)
    {
        try 
        {
            // A Win32Exception here ends the method early with that exception's ErrorCode, leaving
            // mTL null. Exceptions of any other type propagate to the caller.
            mTL = new Pkcs11Library(engineName, true);
        } 
        catch (Win32Exception e) 
        {
            return e.ErrorCode;
        }
        try
        {
            AesCipher cbc;
            byte[] encBin;
            byte[] decBin;
            int size;
            int lic32_0;
            byte[] liccode;

            // Drops the last two characters and then every dash before decoding. A string shorter
            // than two characters makes Substring throw, which lands in the catch below.
            lic = lic.Substring(0, lic.Length - 2); // remove last 2
            lic = lic.Replace("-", string.Empty);

            // The cleaned string is turned into bytes, and one 16-byte block is decrypted with the
            // static key into decBin.
            cbc = new AesCipher();
            cbc.SetKey(false, values32_0);
            encBin = Base64Codec.ConvertHex(lic, 0, lic.Length);
            decBin = new byte[16];
            cbc.Decrypt(encBin, 0, decBin, 0);
            // Builds a little-endian int from decBin[4..7]. For example, bytes 0x10, 0x00, 0x00,
            // 0x00 give 16.
            size = (decBin[7] << 24) + (decBin[6] << 16) + (decBin[5] << 8) + decBin[4];

            // Compares the decrypted value with a hash of pkcsLib. liccode has exactly one
            // element, so the index succeeds only when size equals lic32_0. Any other difference
            // throws IndexOutOfRangeException and leads to the warning dialog.
            lic32_0 = GetDictionary(pkcsLib);
            liccode = new byte[1];
            byte tst;
            tst = liccode[size - lic32_0];
        }
        catch (Exception)
        {
            MessageBox.Show("Invalid license", "License error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        return 0;
    }
    /// <summary>
    /// Closes the native library. mTL is not cleared, so later calls reach the closed wrapper.
    /// </summary>
    public override int Detach()
    {
        mTL.Close();
        return 0;
    }
    /// <summary>
    /// When init is true, an argument block is passed with flags set to 2 and all four mutex
    /// callback pointers and the reserved pointer set to zero. When init is false, a null args
    /// object is passed.
    /// </summary>
    public override int C_Initialize(bool init)
    {
        InitializeArgs args = null;

        if (init)
        {
            args = new InitializeArgs();
            args.flags = 2u;
            args.mutexCreate = IntPtr.Zero;
            args.mutexDestroy = IntPtr.Zero;
            args.mutexLock = IntPtr.Zero;
            args._reserved = IntPtr.Zero;
            args.mutexUnlock = IntPtr.Zero;
        }
        return mTL.C_Initialize(args);
    }
    public override int C_Finalize(IntPtr args)
    {
        return mTL.C_Finalize(args);
    }
    /// <summary>
    /// Fills the caller's CryptokiInfo only on success, so on failure it keeps its previous values.
    /// </summary>
    public override int C_GetInfo(CryptokiInfo info)
    {
        InfoStruct infoMarsh;
        int status;

        infoMarsh = new InfoStruct();
        
        status = mTL.C_GetInfo(ref infoMarsh);
        if (status != 0)
        {
            return status;
        }

        // A version string is built from the first byte of the major and minor fields. For
        // example, major[0] = 2 and minor[0] = 20 give "2.20". The text fields are decoded from
        // fixed 32-byte arrays without trimming, so any padding bytes stay in the strings.
        info.Version = infoMarsh.cryptokiVersion.major[0] + "." + infoMarsh.cryptokiVersion.minor[0];
        info.ManufacturerID = Encoding.UTF8.GetString(infoMarsh.manufacturerID, 0, 32);
        info.LibDescription = Encoding.UTF8.GetString(infoMarsh.libraryDescription, 0, 32);
        info.LibVersion = infoMarsh.libraryVersion.major[0] + "." + infoMarsh.libraryVersion.minor[0];
        info.Flags = (int)infoMarsh.flags;
        return 0;
    }

    /// <summary>
    /// Uses the two-call size pattern. The first call passes a null array so the library reports
    /// the slot count in numOfSlots.
    /// </summary>
    public override int C_GetSlotList(bool include, ICollection<Slot> slots)
    {
        int status;
        int numOfSlots = 0;
        int[] slotsMarsh;

        status = mTL.C_GetSlotList(include, null, ref numOfSlots);
        if (status == 0)
        {
            // With zero slots the second call is skipped and the status (0) is returned without
            // adding anything.
            if (numOfSlots > 0)
            {
                slotsMarsh = new int[numOfSlots];
                status = mTL.C_GetSlotList(include, slotsMarsh, ref numOfSlots);
                if (status != 0)
                {
                    return status;
                }
                // Only numOfSlots entries are added, using the count returned by the second call.
                // Each Slot receives this adapter so it can make further calls through it.
                for (int i = 0; i < numOfSlots; i++)
                {
                    slots.Add(new Slot(slotsMarsh[i], this));
                }
                return 0;
            }
            else
            {
                return status;
            }
        }
        else
        {
            return status;
        }
    }

    /// <summary>
    /// On success, copies the fixed-width slot fields into slotInfo. The description is 64 bytes
    /// and the manufacturer ID is 32 bytes, both decoded as UTF-8 without trimming.
    /// </summary>
    public override int C_GetSlotInfo(int slotID, SlotInfo slotInfo)
    {
        SlotInfoStruct slotInfoMarsh;
        int status;

        slotInfoMarsh = new SlotInfoStruct();
        status = mTL.C_GetSlotInfo(slotID, ref slotInfoMarsh);
        if (status != 0)
        {
            return status;
        }

        slotInfo.Description                    = Encoding.UTF8.GetString(slotInfoMarsh.slotDescription, 0, 64);
        slotInfo.FirmwareVersion                = slotInfoMarsh.firmwareVersion.major[0] + "." + slotInfoMarsh.firmwareVersion.minor[0];
        slotInfo.HardwareVersion                = slotInfoMarsh.hardwareVersion.major[0] + "." + slotInfoMarsh.hardwareVersion.minor[0];
        slotInfo.Flags                          = (int)slotInfoMarsh.flags;
        slotInfo.ManufacturerID                 = Encoding.UTF8.GetString(slotInfoMarsh.manufacturerID, 0, 32);
        return 0;
    }

    /// <summary>
    /// On success, copies every token field into tokenInfo. Native counters are cast to int. Label
    /// and manufacturer ID are 32-byte fields, model and serial number are 16-byte fields, and the
    /// time string uses the whole utcTime array.
    /// </summary>
    public override int C_GetTokenInfo(int slotID, TokenInfo tokenInfo)
    {
        TokenInfoStruct tokenInfoMarsh;
        int status;

        tokenInfoMarsh = new TokenInfoStruct();
        status = mTL.C_GetTokenInfo(slotID, ref tokenInfoMarsh);
        if (status != 0)
        {
            return status;
        }

        tokenInfo.Label = Encoding.UTF8.GetString(tokenInfoMarsh.label, 0, 32);
        tokenInfo.FirmwareVersion = tokenInfoMarsh.firmwareVersion.major[0] + "." + tokenInfoMarsh.firmwareVersion.minor[0];
        tokenInfo.HardwareVersion = tokenInfoMarsh.hardwareVersion.major[0] + "." + tokenInfoMarsh.hardwareVersion.minor[0];
        tokenInfo.Flags = (int)tokenInfoMarsh.flags;
        tokenInfo.ManufacturerID = Encoding.UTF8.GetString(tokenInfoMarsh.manufacturerID, 0, 32);
        tokenInfo.FreePrivateMemory = (int)tokenInfoMarsh.freePrivateMemory;
        tokenInfo.FreePublicMemory = (int)tokenInfoMarsh.freePublicMemory;
        tokenInfo.MaxPINLen = (int)tokenInfoMarsh.maxPinLen;
        tokenInfo.MinPINLen = (int)tokenInfoMarsh.minPinLen;
        tokenInfo.MaxRWSessionCount = (int)tokenInfoMarsh.maxRwSessionCount;
        tokenInfo.MaxSessionCount = (int)tokenInfoMarsh.maxSessionCount;
        tokenInfo.Model = Encoding.UTF8.GetString(tokenInfoMarsh.model, 0, 16);
        tokenInfo.SerialNumber = Encoding.UTF8.GetString(tokenInfoMarsh.serialNumber, 0, 16);
        tokenInfo.RWSessionCount = (int)tokenInfoMarsh.rwSessionCount;
        tokenInfo.SessionCount = (int)tokenInfoMarsh.sessionCount;
        tokenInfo.TotalPrivateMemory = (int)tokenInfoMarsh.totalPrivateMemory;
        tokenInfo.TotalPublicMemory = (int)tokenInfoMarsh.totalPublicMemory;
        tokenInfo.UTCTime = Encoding.UTF8.GetString(tokenInfoMarsh.utcTime, 0, tokenInfoMarsh.utcTime.Length);
        return 0;
    }

    /// <summary>
    /// Passes a zero pointer for the reserved argument. On failure slot is set to 0, so the out
    /// parameter is always assigned.
    /// </summary>
    public override int C_WaitForSlotEvent(int flags, out int slot)
    {
        int status;
        int slotMarsh = 0;

        status = mTL.C_WaitForSlotEvent(flags, ref slotMarsh, IntPtr.Zero);
        if (status != 0)
        {
            slot = 0;
            return status;
        }
        slot = slotMarsh;
        return 0;
    }

    /// <summary>
    /// Two-call pattern again. Unlike C_GetSlotList, a zero count still allocates an empty array
    /// and makes the second call. The mechanism types are then appended to the caller's list.
    /// </summary>
    public override int C_GetMechanismList(int slotID, List<int> mechanism)
    {
        int numOfM = 0;
        int status;
        int[] mechanismList;

        status = mTL.C_GetMechanismList(slotID, null, ref numOfM);
        if (status != 0)
        {
            return status;
        }
        mechanismList = new int[numOfM];

        status = mTL.C_GetMechanismList(slotID, mechanismList, ref numOfM);
        if (status != 0)
        {
            return status;
        }
        for (int i = 0; i < numOfM; i++)
        {
            mechanism.Add(mechanismList[i]);
        }
        return 0;
    }

    /// <summary>
    /// On success, copies the minimum and maximum key size and the flags into mechInfo, casting
    /// each to int.
    /// </summary>
    public override int C_GetMechanismInfo(int slotID, int mechanism, MechanismInfo mechInfo)
    {
        MechanismInfoStruct mechinfo;
        int status;

        mechinfo = new MechanismInfoStruct();
        status = mTL.C_GetMechanismInfo(slotID, mechanism, ref mechinfo);

        if (status != 0)
        {
            return status;
        }

        mechInfo.MinKeySize = (int)mechinfo.ulMinKeySize;
        mechInfo.MaxKeySize = (int)mechinfo.ulMaxKeySize;
        mechInfo.Flags = (int)mechinfo.flags;

        return 0;
    }
    /// <summary>
    /// Passes zero for both the application pointer and the notify callback, so no notifications
    /// are requested. On failure session is 0.
    /// </summary>
    public override int C_OpenSession(int slotID, int flags, out int session)
    {
        int sessionM = 0;
        int status;

        status = mTL.C_OpenSession(slotID, flags, IntPtr.Zero, IntPtr.Zero, ref sessionM);
        if (status != 0)
        {
            session = 0;
            return status;
        }

        session = sessionM;
        return 0;
    }

    /// <summary>
    /// On success, copies flags, state, device error and slot ID from the native struct into
    /// sessionInfo.
    /// </summary>
    public override int C_GetSessionInfo(int session, SessionInfo sessionInfo)
    {
        SessionInfoStruct sessionInfoM;
        int status;

        sessionInfoM = new SessionInfoStruct();
        status = mTL.C_GetSessionInfo(session, ref sessionInfoM);
        if (status != 0)
        {
            return status;
        }
        sessionInfo.Flags = (int)sessionInfoM.flags;
        sessionInfo.State = (int)sessionInfoM.state;
        sessionInfo.DeviceError = (int)sessionInfoM.ulDeviceError;
        sessionInfo.SlotID = (int)sessionInfoM.slotID;

        return 0;
    }

    public override int C_CloseSession(int session)
    {
        return mTL.C_CloseSession(session);
    }

    public override int C_CloseAllSessions(int slot)
    {
        return mTL.C_CloseAllSessions(slot);
    }

    /// <summary>
    /// PINs given as byte lists are copied into arrays and passed with their counts. A null list
    /// throws here before the library is called.
    /// </summary>
    public override int C_SetPIN(int session, IList<byte> oldPin, IList<byte> newPin)
    {
        int status;

        status = mTL.C_SetPIN(session, ToByteArray(oldPin), oldPin.Count, ToByteArray(newPin), newPin.Count);
        return status;
    }

    /// <summary>
    /// String PINs are sent as their UTF-8 bytes, with lengths counted in bytes, not characters.
    /// </summary>
    public override int C_SetPIN(int session, string oldPin, string newPin)
    {
        int status;
        byte[] oldPinM, newPinM;

        oldPinM = Encoding.UTF8.GetBytes(oldPin);
        newPinM = Encoding.UTF8.GetBytes(newPin);

        status = mTL.C_SetPIN(session, oldPinM, oldPinM.Length, newPinM, newPinM.Length);
        return status;
    }

    /// <summary>
    /// A null PIN is passed to the library as a null buffer with length 0 rather than rejected.
    /// </summary>
    public override int C_InitPIN(int session, IList<byte> newPin)
    {
        int status;

        if (newPin != null)
        {
            status = mTL.C_InitPIN(session, ToByteArray(newPin), newPin.Count);
        }
        else
        {
            status = mTL.C_InitPIN(session, null, 0);
        }

        return status;
    }

    /// <summary>
    /// Same null handling as C_InitPIN: a null pin becomes a null buffer with length 0.
    /// </summary>
    public override int C_Login(int session, int userType, IList<byte> pin)
    {
        int status;

        if (pin != null)
        {
            status = mTL.C_Login(session, userType, ToByteArray(pin), pin.Count);
        }
        else
        {
            status = mTL.C_Login(session, userType, null, 0);
        }

        return status;
    }
    /// <summary>
    /// String form of C_Login. The PIN is encoded as UTF-8 and its byte length is passed; a null
    /// pin goes through as null with length 0.
    /// </summary>
    public override int C_Login(int session, int userType, string pin)
    {
        int status = 0;
        byte[] pinM;

        if (pin != null)
        {
            pinM = Encoding.UTF8.GetBytes(pin);
            status = mTL.C_Login(session, userType, pinM, pinM.Length);
        }
        else
        {
            status = mTL.C_Login(session, userType, null, 0);
        }

        return status;
    }
    public override int C_Logout(int session)
    {
        return mTL.C_Logout(session);
    }
    /// <summary>
    /// Rejects an empty template with CKR_TEMPLATE_INCOMPLETE before any native memory is
    /// allocated. objectID is set to 0 first, so it stays 0 on that path.
    /// </summary>
    public override int C_CreateObject(int session, ICollection attributes, out int objectID)
    {
        int status;
        AttributeStruct[] attrMarsh = new AttributeStruct[attributes.Count];

        objectID = 0;
        if (attributes.Count == 0)
        {
            return CKR_TEMPLATE_INCOMPLETE;
        }

        CopyAttributes(attributes, attrMarsh);

        status = mTL.C_CreateObject(session, attrMarsh, attributes.Count, ref objectID);
        // Attribute buffers are freed whatever the status, once the library has returned.
        FreeAttributes(attrMarsh);


        return status;
    }

    public override int C_DestroyObject(int session, int objectID)
    {
        return mTL.C_DestroyObject(session, objectID);
    }

    /// <summary>
    /// Same template handling as C_CreateObject. The copy's attributes override the source
    /// object's, and destObject stays 0 on early return.
    /// </summary>
    public override int C_CopyObject(int session, int srcObject, ICollection attributes, out int destObject)
    {
        int status;
        AttributeStruct[] attrMarsh;

        destObject = 0;
        if (attributes.Count == 0)
        {
            return CKR_TEMPLATE_INCOMPLETE;
        }

        attrMarsh = new AttributeStruct[attributes.Count];
        CopyAttributes(attributes, attrMarsh);

        status = mTL.C_CopyObject(session, srcObject, attrMarsh, attributes.Count, ref destObject);

        FreeAttributes(attrMarsh);


        return status;


    }

    /// <summary>
    /// Has no empty-template check. An empty collection sends a zero-length template, which under
    /// PKCS#11 matches every object. Buffers are freed right after the call, so the library must
    /// not keep pointers into them.
    /// </summary>
    public override int C_FindObjectsInit(int session, ICollection templ)
    {
        int status;
        AttributeStruct[] attrMarsh = new AttributeStruct[templ.Count];

        CopyAttributes(templ, attrMarsh);
        status = mTL.C_FindObjectsInit(session, attrMarsh, templ.Count);
        FreeAttributes(attrMarsh);

        return status;
    }

    /// <summary>
    /// The result array is sized to maxObjectCount. The library reports how many handles it filled
    /// in count, and only those are appended.
    /// </summary>
    public override int C_FindObjects(int session, int maxObjectCount, List<int> objects)
    {
        int[] objectsM;
        int count = 0;
        int status;

        objectsM = new int[maxObjectCount];
        status = mTL.C_FindObjects(session, objectsM, maxObjectCount, ref count);
        if (status != 0)
        {
            return status;
        }
        for (int i = 0; i < count; i++)
        {
            objects.Add(objectsM[i]);
        }
        return status;
    }

    public override int C_FindObjectsFinal(int session)
    {
        return mTL.C_FindObjectsFinal(session);
    }

    /// <summary>
    /// size is assigned even when the call fails, holding whatever the library left in sizeM, which
    /// starts at 0.
    /// </summary>
    public override int C_GetObjectSize(int session, int objectID, out int size)
    {
        int status;
        int sizeM = 0;

        status = mTL.C_GetObjectSize(session, objectID, ref sizeM);
        size = sizeM;
        return status;
    }

    /// <summary>
    /// Reads attribute values in three steps. First the library reports each attribute's length.
    /// Then buffers of those lengths are allocated and the library fills them. Finally the bytes
    /// are copied into each ObjectAttribute. Both passes go through the collection with foreach, so
    /// they rely on it giving the same order each time.
    /// </summary>
    public override int C_GetAttributeValue(int session, int objectID, ICollection attributes)
    {
        if (attributes.Count == 0)
        {
            return CKR_TEMPLATE_INCOMPLETE;
        }
        AttributeStruct[] attrMarsh = new AttributeStruct[attributes.Count];
        int i = 0;
        int status;

        // First pass: only the type is set, with a null value pointer and zero length, so the
        // library only reports each attribute's length.
        foreach (ObjectAttribute attr in attributes)
        {
            attrMarsh[i].type = (uint)attr.AttributeType;
            attrMarsh[i].pValue = IntPtr.Zero;
            attrMarsh[i].ulValueLen = 0;
            i++;
        }
        status = mTL.C_GetAttributeValue(session, objectID, attrMarsh, attributes.Count);
        // A sensitive or unknown attribute lets the call go on, because the library still reports
        // lengths for the other attributes in the same template.
        if (status != CKR_OK &&
            status != CKR_ATTRIBUTE_SENSITIVE &&
            status != CKR_ATTRIBUTE_TYPE_INVALID)
        {
            return status;
        }

        for (i = 0; i < attributes.Count; i++)
        {
            // Allocates only for positive lengths. An attribute the library marks as unavailable
            // gets a length of all ones, which cast to int becomes -1 and is skipped. Each buffer
            // gets one extra byte beyond the reported length.
            if ((int)attrMarsh[i].ulValueLen > 0)
            {
                attrMarsh[i].pValue = NativeMemory.Allocate((int)attrMarsh[i].ulValueLen + 1);
            }
        }

        status = mTL.C_GetAttributeValue(session, objectID, attrMarsh, attributes.Count);

        if (
            status != CKR_OK &&
            status != CKR_ATTRIBUTE_SENSITIVE &&
            status != CKR_ATTRIBUTE_TYPE_INVALID
           )
        {
            FreeAttributes(attrMarsh);
            return status;
        }

        i = 0;
        // Copies exactly ulValueLen bytes into each attribute and frees its buffer. Attributes
        // with no positive length keep their previous AttributeValue. The returned status may
        // still be one of the two tolerated error codes.
        foreach (ObjectAttribute attr in attributes)
        {
            if ((int)attrMarsh[i].ulValueLen > 0)
            {
                attr.AttributeValue = NativeMemory.Read(attrMarsh[i].pValue, (int)attrMarsh[i].ulValueLen);
                NativeMemory.Free(ref attrMarsh[i].pValue);
            }
            i++;
        }
        return status;
    }

    /// <summary>
    /// Copies the attribute values into native buffers and writes them to the object. An empty
    /// collection is rejected before any allocation.
    /// </summary>
    public override int C_SetAttributeValue(int session, int objectID, ICollection attributes)
    {
        int status;
        AttributeStruct[] attrMarsh;

        if (attributes.Count == 0)
        {
            return CKR_TEMPLATE_INCOMPLETE;
        }

        attrMarsh = new AttributeStruct[attributes.Count];
        CopyAttributes(attributes, attrMarsh);
        status = mTL.C_SetAttributeValue(session, objectID, attrMarsh, attributes.Count);
        FreeAttributes(attrMarsh);


        return status;
    }

    /// <summary>
    /// Every *Init method follows this shape. The mechanism type goes into a struct with no
    /// parameter, MarshalParameter fills in the parameter pointer and length if Mechanism.Parameter
    /// is set, and the returned pointer is freed once the native call returns.
    /// </summary>
    public override int C_DigestInit(int session, Mechanism mechanism)
    {
        MechanismStruct mecBits;
        int status;

        mecBits = new MechanismStruct();
        mecBits.mechanism = (uint)mechanism.MechanismType;
        mecBits.pParameter = IntPtr.Zero;
        mecBits.ulParameterLen = 0;

        IntPtr temp = MarshalParameter(mechanism.Parameter, ref mecBits);
        status = mTL.C_DigestInit(session, ref mecBits);
        FreeParameter(temp);

        return status;
    }

    /// <summary>
    /// The data list is copied into a new array for the call. A null list throws before the library
    /// is reached.
    /// </summary>
    public override int C_DigestUpdate(int session, IList<byte> data)
    {
        int status = mTL.C_DigestUpdate(session, ToByteArray(data), data.Count);
        return status;
    }

    /// <summary>
    /// Two-call pattern. The first call with a null buffer only reports the digest length and does
    /// not finish the operation. The second call fills the array and reports the actual length,
    /// which decides how many bytes are appended.
    /// </summary>
    public override int C_DigestFinal(int session, IList<byte> digest)
    {
        int status;
        int digestLength = 0;

        status = mTL.C_DigestFinal(session, null, ref digestLength);
        if (status != 0)
        {
            return status;
        }
        byte[] digestM = new byte[digestLength];
        status = mTL.C_DigestFinal(session, digestM, ref digestLength);
        if (status == 0)
        {
            for (int i = 0; i < digestLength; i++)
            {
                digest.Add(digestM[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Single-part digest using the two-call pattern. The input is copied into a fresh array for
    /// each of the two calls. Bytes are appended only when the second call succeeds.
    /// </summary>
    public override int C_Digest(int session, IList<byte> data, IList<byte> digest)
    {
        int status;
        int length = 0;
        byte[] digestByte;

        status = mTL.C_Digest(session, ToByteArray(data), data.Count, null, ref length);
        if (status != 0)
        {
            return status;
        }
        digestByte = new byte[length];
        status = mTL.C_Digest(session, ToByteArray(data), data.Count, digestByte, ref length);
        if (status == 0)
        {
            for (int i = 0; i < length; i++)
            {
                digest.Add(digestByte[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Starts a signing operation with keyID. The mechanism parameter is marshalled to native
    /// memory and freed straight after the call.
    /// </summary>
    public override int C_SignInit(int session, Mechanism mechanism, int keyID)
    {
        MechanismStruct mecBits;
        int status;

        mecBits = new MechanismStruct();
        mecBits.mechanism = (uint)mechanism.MechanismType;
        mecBits.pParameter = IntPtr.Zero;
        mecBits.ulParameterLen = 0;

        IntPtr temp = MarshalParameter(mechanism.Parameter, ref mecBits);
        status = mTL.C_SignInit(session, ref mecBits, keyID);
        FreeParameter(temp);

        return status;
    }

    /// <summary>
    /// Feeds one more chunk of data into the active signing operation.
    /// </summary>
    public override int C_SignUpdate(int session, IList<byte> data)
    {
        int status = mTL.C_SignUpdate(session, ToByteArray(data), data.Count);
        return status;
    }
    /// <summary>
    /// Two-call pattern. The length query comes first, then the real call fills signatureM, and
    /// only the returned length is appended.
    /// </summary>
    public override int C_SignFinal(int session, IList<byte> signature)
    {
        int status;
        int lSignature = 0;

        status = mTL.C_SignFinal(session, null, ref lSignature);
        if (status != 0)
        {
            return status;
        }
        byte[] signatureM = new byte[lSignature];
        status = mTL.C_SignFinal(session, signatureM, ref lSignature);
        if (status == 0)
        {
            for (int i = 0; i < lSignature; i++)
            {
                signature.Add(signatureM[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Single-part signing using the two-call pattern. The output length from the second call may
    /// be smaller than the first estimate, and only that many bytes are added.
    /// </summary>
    public override int C_Sign(int session, IList<byte> data, IList<byte> signature)
    {
        int status;
        int length = 0;
        byte[] sign;

        status = mTL.C_Sign(session, ToByteArray(data), data.Count, null, ref length);
        if (status != 0)
        {
            return status;
        }

        sign = new byte[length];
        status = mTL.C_Sign(session, ToByteArray(data), data.Count, sign, ref length);
        if (status == 0)
        {
            for (int i = 0; i < length; i++)
            {
                signature.Add(sign[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Same mechanism marshalling as the other Init methods, for signing with data recovery.
    /// </summary>
    public override int C_SignRecoverInit(int session, Mechanism mechanism, int keyID)
    {
        MechanismStruct mecBits;
        int status;

        mecBits = new MechanismStruct();
        mecBits.mechanism = (uint)mechanism.MechanismType;
        mecBits.pParameter = IntPtr.Zero;
        mecBits.ulParameterLen = 0;

        IntPtr temp = MarshalParameter(mechanism.Parameter, ref mecBits);
        status = mTL.C_SignRecoverInit(session, ref mecBits, keyID);
        FreeParameter(temp);

        return status;
    }

    /// <summary>
    /// Two-call pattern for sign-with-recovery. The signature bytes are appended only when the
    /// second call succeeds.
    /// </summary>
    public override int C_SignRecover(int session, IList<byte> data, IList<byte> signature)
    {
        int status;
        int length = 0;
        byte[] sign;

        status = mTL.C_SignRecover(session, ToByteArray(data), data.Count, null, ref length);
        if (status != 0)
        {
            return status;
        }

        sign = new byte[length];
        status = mTL.C_SignRecover(session, ToByteArray(data), data.Count, sign, ref length);
        if (status == 0)
        {
            for (int i = 0; i < length; i++)
            {
                signature.Add(sign[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Starts a verification operation with keyID, using the same mechanism marshalling and freeing
    /// as C_SignInit.
    /// </summary>
    public override int C_VerifyInit(int session, Mechanism mechanism, int keyID)
    {
        MechanismStruct mecBits;
        int status;

        mecBits = new MechanismStruct();
        mecBits.mechanism = (uint)mechanism.MechanismType;
        mecBits.pParameter = IntPtr.Zero;
        mecBits.ulParameterLen = 0;

        IntPtr temp = MarshalParameter(mechanism.Parameter, ref mecBits);
        status = mTL.C_VerifyInit(session, ref mecBits, keyID);
        FreeParameter(temp);

        return status;
    }

    public override int C_VerifyUpdate(int session, IList<byte> data)
    {
        int status = mTL.C_VerifyUpdate(session, ToByteArray(data), data.Count);
        return status;
    }

    /// <summary>
    /// Verification needs no output buffer, so the result is just the status code.
    /// </summary>
    public override int C_VerifyFinal(int session, IList<byte> signature)
    {
        int status = mTL.C_VerifyFinal(session, ToByteArray(signature), signature.Count);
        return status;
    }

    /// <summary>
    /// Single-part verify. Both lists are copied to arrays with their counts, and the status alone
    /// gives the result.
    /// </summary>
    public override int C_Verify(int session, IList<byte> data, IList<byte> signature)
    {
        int status = mTL.C_Verify(session, ToByteArray(data), data.Count, ToByteArray(signature), signature.Count);
        return status;
    }

    /// <summary>
    /// Same mechanism marshalling as the other Init methods, for verification with data recovery.
    /// </summary>
    public override int C_VerifyRecoverInit(int session, Mechanism mechanism, int keyID)
    {
        MechanismStruct mecBits;
        int status;

        mecBits = new MechanismStruct();
        mecBits.mechanism = (uint)mechanism.MechanismType;
        mecBits.pParameter = IntPtr.Zero;
        mecBits.ulParameterLen = 0;

        IntPtr temp = MarshalParameter(mechanism.Parameter, ref mecBits);
        status = mTL.C_VerifyRecoverInit(session, ref mecBits, keyID);
        FreeParameter(temp);

        return status;
    }

    /// <summary>
    /// The signature is the input here, and the recovered data goes into rdata. Two-call pattern as
    /// elsewhere.
    /// </summary>
    public override int C_VerifyRecover(int session, IList<byte> rdata, IList<byte> signature)
    {
        int status;
        int length = 0;
        byte[] _rdata;

        status = mTL.C_VerifyRecover(session, ToByteArray(signature), signature.Count, null, ref length);
        if (status != 0)
        {
            return status;
        }

        _rdata = new byte[length];
        status = mTL.C_VerifyRecover(session, ToByteArray(signature), signature.Count, _rdata, ref length);
        if (status == 0)
        {
            for (int i = 0; i < length; i++)
            {
                rdata.Add(_rdata[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Starts an encryption operation with keyID. The parameter memory is freed once the library
    /// returns.
    /// </summary>
    public override int C_EncryptInit(int session, Mechanism mechanism, int keyID)
    {
        MechanismStruct mecBits;
        int status;

        mecBits = new MechanismStruct();
        mecBits.mechanism = (uint)mechanism.MechanismType;
        mecBits.pParameter = IntPtr.Zero;
        mecBits.ulParameterLen = 0;

        IntPtr temp = MarshalParameter(mechanism.Parameter, ref mecBits);
        status = mTL.C_EncryptInit(session, ref mecBits, keyID);
        FreeParameter(temp);


        return status;
    }

    /// <summary>
    /// The first call passes a null output buffer, so the library only reports how many bytes this
    /// chunk will produce and processes no input. The second call does the real work. batchSize can
    /// be 0, in which case nothing is appended.
    /// </summary>
    public override int C_EncryptUpdate(int session, IList<byte> plainText, IList<byte> encText)
    {
        int status;
        int batchSize = 0;
        byte[] temp;

        status = mTL.C_EncryptUpdate(session, ToByteArray(plainText), plainText.Count, null, ref batchSize);
        if (status != 0)
        {
            return status;
        }

        temp = new byte[batchSize];
        status = mTL.C_EncryptUpdate(session, ToByteArray(plainText), plainText.Count, temp, ref batchSize);
        if (status == 0)
        {
            for (int i = 0; i < batchSize; i++)
            {
                encText.Add(temp[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Collects any remaining ciphertext using the two-call pattern and appends it to encContent.
    /// </summary>
    public override int C_EncryptFinal(int session, IList<byte> encContent)
    {
        int status;
        int lEncText = 0;
        byte[] temp;

        status = mTL.C_EncryptFinal(session, null, ref lEncText);
        if (status != 0)
        {
            return status;
        }

        temp = new byte[lEncText];
        status = mTL.C_EncryptFinal(session, temp, ref lEncText);
        if (status == 0)
        {
            for (int i = 0; i < lEncText; i++)
            {
                encContent.Add(temp[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Single-part encryption. The plaintext is copied to an array for each call, and only the
    /// length returned by the second call is appended.
    /// </summary>
    public override int C_Encrypt(int session, IList<byte> plainText, IList<byte> encContent)
    {
        int status;
        int length = 0;
        byte[] encTextM;

        status = mTL.C_Encrypt(session, ToByteArray(plainText), plainText.Count, null, ref length);
        if (status != 0)
        {
            return status;
        }

        encTextM = new byte[length];
        status = mTL.C_Encrypt(session, ToByteArray(plainText), plainText.Count, encTextM, ref length);
        if (status == 0)
        {
            for (int i = 0; i < length; i++)
            {
                encContent.Add(encTextM[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Dual-function update using the same two-call length pattern. The encrypted output is
    /// appended to encText.
    /// </summary>
    public override int C_DigestEncryptUpdate(int session, IList<byte> plainText, IList<byte> encText)
    {
        int status;
        int maxLen = 0;
        byte[] temp;

        status = mTL.C_DigestEncryptUpdate(session, ToByteArray(plainText), plainText.Count, null, ref maxLen);
        if (status != 0)
        {
            return status;
        }

        temp = new byte[maxLen];
        status = mTL.C_DigestEncryptUpdate(session, ToByteArray(plainText), plainText.Count, temp, ref maxLen);
        if (status == 0)
        {
            for (int i = 0; i < maxLen; i++)
            {
                encText.Add(temp[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Same two-call pattern as C_DigestEncryptUpdate, for the combined sign and encrypt update.
    /// </summary>
    public override int C_SignEncryptUpdate(int session, IList<byte> plainText, IList<byte> encText)
    {
        int status;
        int maxLen = 0;
        byte[] temp;

        status = mTL.C_SignEncryptUpdate(session, ToByteArray(plainText), plainText.Count, null, ref maxLen);
        if (status != 0)
        {
            return status;
        }

        temp = new byte[maxLen];
        status = mTL.C_SignEncryptUpdate(session, ToByteArray(plainText), plainText.Count, temp, ref maxLen);
        if (status == 0)
        {
            for (int i = 0; i < maxLen; i++)
            {
                encText.Add(temp[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Starts a decryption operation with keyID, using the same mechanism marshalling as the other
    /// Init methods.
    /// </summary>
    public override int C_DecryptInit(int session, Mechanism mechanism, int keyID)
    {
        MechanismStruct mecBits;
        int status;

        mecBits = new MechanismStruct();
        mecBits.mechanism = (uint)mechanism.MechanismType;
        mecBits.pParameter = IntPtr.Zero;
        mecBits.ulParameterLen = 0;

        IntPtr temp = MarshalParameter(mechanism.Parameter, ref mecBits);
        status = mTL.C_DecryptInit(session, ref mecBits, keyID);
        FreeParameter(temp);

        return status;
    }

    /// <summary>
    /// Two-call pattern. The recovered plaintext of this chunk is appended to recData only when the
    /// second call succeeds.
    /// </summary>
    public override int C_DecryptUpdate(int session, IList<byte> encText, IList<byte> recData)
    {
        int status;
        int maxLen = 0;
        byte[] temp;

        status = mTL.C_DecryptUpdate(session, ToByteArray(encText), encText.Count, null, ref maxLen);
        if (status != 0)
        {
            return status;
        }

        temp = new byte[maxLen];
        status = mTL.C_DecryptUpdate(session, ToByteArray(encText), encText.Count, temp, ref maxLen);
        if (status == 0)
        {
            for (int i = 0; i < maxLen; i++)
            {
                recData.Add(temp[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Same two-call pattern for the combined decrypt and digest update.
    /// </summary>
    public override int C_DecryptDigestUpdate(int session, IList<byte> encText, IList<byte> recData)
    {
        int status;
        int maxLen = 0;
        byte[] temp;

        status = mTL.C_DecryptDigestUpdate(session, ToByteArray(encText), encText.Count, null, ref maxLen);
        if (status != 0)
        {
            return status;
        }

        temp = new byte[maxLen];
        status = mTL.C_DecryptDigestUpdate(session, ToByteArray(encText), encText.Count, temp, ref maxLen);
        if (status == 0)
        {
            for (int i = 0; i < maxLen; i++)
            {
                recData.Add(temp[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Collects any remaining plaintext using the two-call pattern and appends it to data.
    /// </summary>
    public override int C_DecryptFinal(int session, IList<byte> data)
    {
        int status;
        int lData = 0;
        byte[] temp;

        status = mTL.C_DecryptFinal(session, null, ref lData);
        if (status != 0)
        {
            return status;
        }

        temp = new byte[lData];
        status = mTL.C_DecryptFinal(session, temp, ref lData);
        if (status == 0)
        {
            for (int i = 0; i < lData; i++)
            {
                data.Add(temp[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Single-part decryption using the two-call pattern. The returned length decides how many
    /// bytes are added to data.
    /// </summary>
    public override int C_Decrypt(int session, IList<byte> encText, IList<byte> data)
    {
        int status;
        int length = 0;
        byte[] rdata;

        status = mTL.C_Decrypt(session, ToByteArray(encText), encText.Count, null, ref length);
        if (status != 0)
        {
            return status;
        }

        rdata = new byte[length];
        status = mTL.C_Decrypt(session, ToByteArray(encText), encText.Count, rdata, ref length);
        if (status == 0)
        {
            for (int i = 0; i < length; i++)
            {
                data.Add(rdata[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Same two-call pattern for the combined decrypt and verify update. The recovered data goes to
    /// recData.
    /// </summary>
    public override int C_DecryptVerifyUpdate(int session, IList<byte> encText, IList<byte> recData)
    {
        int status;
        int maxLen = 0;
        byte[] rdata;

        status = mTL.C_DecryptVerifyUpdate(session, ToByteArray(encText), encText.Count, null, ref maxLen);
        if (status != 0)
        {
            return status;
        }

        rdata = new byte[maxLen];
        status = mTL.C_DecryptVerifyUpdate(session, ToByteArray(encText), encText.Count, rdata, ref maxLen);
        if (status == 0)
        {
            for (int i = 0; i < maxLen; i++)
            {
                recData.Add(rdata[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// The mechanism parameter stays allocated across both calls because both need it. It is freed
    /// on the early-return path as well as at the end.
    /// </summary>
    public override int C_WrapKey(int session, Mechanism mechanism, int wrapping, int key, IList<byte> wrappedKey)
    {
        MechanismStruct mecBits;
        IntPtr temp;
        int status;
        int lWrapped = 0;
        
        byte[] _wrappedKey;

        mecBits = new MechanismStruct();
        mecBits.mechanism = (uint)mechanism.MechanismType;
        mecBits.pParameter = IntPtr.Zero;
        mecBits.ulParameterLen = 0;

        temp = MarshalParameter(mechanism.Parameter, ref mecBits);
        status = mTL.C_WrapKey(session, ref mecBits, wrapping, key, null, ref lWrapped);
        if (status != 0)
        {
            FreeParameter(temp);
            return status;
        }

        _wrappedKey = new byte[lWrapped];
        status = mTL.C_WrapKey(session, ref mecBits, wrapping, key, _wrappedKey, ref lWrapped);
        if (status == 0)
        {
            for (int i = 0; i < lWrapped; i++)
            {
                wrappedKey.Add(_wrappedKey[i]);
            }
        }
        FreeParameter(temp);

        return status;
    }

    /// <summary>
    /// An empty template returns CKR_TEMPLATE_INCOMPLETE with key 0 before anything is allocated.
    /// Otherwise both the template buffers and the parameter buffer are freed after the single
    /// native call.
    /// </summary>
    public override int C_UnwrapKey(int session, Mechanism mechanism, int unwrappingKey, IList<byte> wrappedKey, ICollection templ, out int key)
    {
        key = 0;
        if (templ.Count == 0)
        {
            return CKR_TEMPLATE_INCOMPLETE;
        }

        AttributeStruct[] attrMarsh = new AttributeStruct[templ.Count];
        CopyAttributes(templ, attrMarsh);

        MechanismStruct mecBits;
        IntPtr temp;

        mecBits = new MechanismStruct();
        mecBits.mechanism = (uint)mechanism.MechanismType;
        mecBits.pParameter = IntPtr.Zero;
        mecBits.ulParameterLen = 0;

        temp = MarshalParameter(mechanism.Parameter, ref mecBits);

        int status = mTL.C_UnwrapKey(session, ref mecBits, unwrappingKey, ToByteArray(wrappedKey), wrappedKey.Count, attrMarsh, templ.Count, ref key);

        FreeAttributes(attrMarsh);
        FreeParameter(temp);


        return status;
    }

    public override int C_DigestKey(int session, int key)
    {
        return mTL.C_DigestKey(session, key);
    }
    /// <summary>
    /// Same layout as C_UnwrapKey. The template is checked first, the mechanism parameter is
    /// marshalled, and both kinds of native memory are released after the call.
    /// </summary>
    public override int C_DeriveKey(int session, Mechanism mechanism, int baseKey, ICollection templ, out int key)
    {
        key = 0;
        if (templ.Count == 0)
        {
            return CKR_TEMPLATE_INCOMPLETE;
        }

        AttributeStruct[] attrMarsh = new AttributeStruct[templ.Count];
        CopyAttributes(templ, attrMarsh);

        MechanismStruct mecBits;
        IntPtr temp;

        mecBits = new MechanismStruct();
        mecBits.mechanism = (uint)mechanism.MechanismType;
        mecBits.pParameter = IntPtr.Zero;
        mecBits.ulParameterLen = 0;

        temp = MarshalParameter(mechanism.Parameter, ref mecBits);

        int status = mTL.C_DeriveKey(session, ref mecBits, baseKey, attrMarsh, templ.Count, ref key);

        FreeParameter(temp);
        FreeAttributes(attrMarsh);


        return status;
    }

    /// <summary>
    /// Generates a secret key from the template. key is 0 if the template is empty, and otherwise
    /// holds whatever handle the library returned.
    /// </summary>
    public override int C_GenerateKey(int session, Mechanism mechanism, ICollection templ, out int key)
    {
        key = 0;
        if (templ.Count == 0)
        {
            return CKR_TEMPLATE_INCOMPLETE;
        }

        AttributeStruct[] attrMarsh = new AttributeStruct[templ.Count];
        CopyAttributes(templ, attrMarsh);

        MechanismStruct mecBits;
        IntPtr temp;

        mecBits = new MechanismStruct();
        mecBits.mechanism = (uint)mechanism.MechanismType;
        mecBits.pParameter = IntPtr.Zero;
        mecBits.ulParameterLen = 0;

        temp = MarshalParameter(mechanism.Parameter, ref mecBits);

        int status = mTL.C_GenerateKey(session, ref mecBits, attrMarsh, templ.Count, ref key);

        FreeAttributes(attrMarsh);
        FreeParameter(temp);

        return status;
    }
    /// <summary>
    /// Both templates must be non-empty. If either is empty, both handles stay 0 and the library is
    /// not called. The three native allocations are all freed after the call.
    /// </summary>
    public override int C_GenerateKeyPair(int session, Mechanism mechanism, ICollection pubTemplate, ICollection privTemplate, out int pubKey, out int privKey)
    {
        privKey = 0;
        pubKey = 0;

        if (pubTemplate.Count == 0 || privTemplate.Count == 0)
        {
            return CKR_TEMPLATE_INCOMPLETE;
        }

        AttributeStruct[] privMarsh = new AttributeStruct[privTemplate.Count];
        AttributeStruct[] pubMarsh = new AttributeStruct[pubTemplate.Count];

        CopyAttributes(pubTemplate, pubMarsh);

        CopyAttributes(privTemplate, privMarsh);

        MechanismStruct mecBits = new MechanismStruct();
        mecBits.mechanism = (uint)mechanism.MechanismType;
        mecBits.pParameter = IntPtr.Zero;
        mecBits.ulParameterLen = 0;

        IntPtr temp = MarshalParameter(mechanism.Parameter, ref mecBits);

        int status = mTL.C_GenerateKeyPair(session, ref mecBits, pubMarsh, pubTemplate.Count, privMarsh, privTemplate.Count, ref pubKey, ref privKey);

        FreeParameter(temp);
        FreeAttributes(pubMarsh);
        FreeAttributes(privMarsh);

        return status;
    }

    public override int C_CancelFunction(int session)
    {
        return mTL.C_CancelFunction(session);
    }

    public override int C_GetFunctionStatus(int session)
    {
        return mTL.C_GetFunctionStatus(session);
    }

    /// <summary>
    /// The label is passed as its UTF-8 bytes with no length, and this method does no padding or
    /// truncation. A null pin or label throws before the call.
    /// </summary>
    public override int C_InitToken(int slot, IList<byte> pin, string label)
    {
        int status = mTL.C_InitToken(slot, ToByteArray(pin), pin.Count, Encoding.UTF8.GetBytes(label));
        return status;
    }

    /// <summary>
    /// The buffer is sized to the requested length, and bytes are appended only on success.
    /// </summary>
    public override int C_GenerateRandom(int session, IList<byte> randomData, int length)
    {
        int status;
        byte[] random = new byte[length];

        status = mTL.C_GenerateRandom(session, random, length);
        if (status == 0)
        {
            for (int i = 0; i < length; i++)
            {
                randomData.Add(random[i]);
            }
        }
        return status;
    }

    public override int C_SeedRandom(int session, IList<byte> seed)
    {
        int status = mTL.C_SeedRandom(session, ToByteArray(seed), seed.Count);
        return status;
    }

    /// <summary>
    /// Makes a single call with a fixed 1024-byte buffer instead of asking for the size first. The
    /// library updates length to the actual size, and bytes are appended only when the status is 0.
    /// </summary>
    public override int C_GetOperationState(int session, IList<byte> operationState)
    {
        int length = 1024;
        byte[] opStateM = new byte[length];

        int status = mTL.C_GetOperationState(session, opStateM, ref length);
        if (status == 0)
        {
            for (int i = 0; i < length; i++)
            {
                operationState.Add(opStateM[i]);
            }
        }
        return status;
    }

    /// <summary>
    /// Passes the saved state bytes and the two key handles straight to the library.
    /// </summary>
    public override int C_SetOperationState(int session, IList<byte> operationState, int encryptionKey, int authenticationKey)
    {
        int status = mTL.C_SetOperationState(session, ToByteArray(operationState), operationState.Count, encryptionKey, authenticationKey);
        return status;
    }

# region Private CryptokiNet helper functions
    /// <summary>
    /// Copies a mechanism parameter into newly allocated native memory and records its pointer and
    /// size in mecBits. The caller owns the returned pointer and must pass it to FreeParameter. A
    /// null parameter returns a zero pointer and leaves mecBits unchanged.
    /// </summary>
    internal IntPtr MarshalParameter(object parameter, ref MechanismStruct mecBits)
    {
        if (parameter != null)
        {
            // A byte array is copied as raw bytes with its exact length. Any other object goes
            // through Marshal.SizeOf, so it must be a type with a defined marshalling layout;
            // otherwise SizeOf throws.
            if (parameter.GetType() == typeof(byte[]))
            {
                byte[] param = (byte[])parameter;
                int length = param.Length;

                mecBits.pParameter = NativeMemory.Allocate(length);
                NativeMemory.Write(mecBits.pParameter, param);
                mecBits.ulParameterLen = (uint)param.Length;
                return mecBits.pParameter;
            }
            else
            {
                IntPtr mem;
                int length = Marshal.SizeOf(parameter);
                mecBits.ulParameterLen = (uint)length;
                mem = NativeMemory.Allocate(length);
                NativeMemory.Write(mem, parameter);
                mecBits.pParameter = mem;

                return mem;
            }
        }
        return IntPtr.Zero;
    }
    /// <summary>
    /// value is a copy of the caller's pointer, so clearing it by ref here does not clear the
    /// caller's variable or mecBits.pParameter.
    /// </summary>
    internal void FreeParameter(IntPtr value)
    {
        NativeMemory.Free(ref value);
    }
    /// <summary>
    /// marshNet must have at least list.Count entries, and each item must be an ObjectAttribute, or
    /// the foreach cast throws. Each entry gets its own native buffer sized to RawValue, and
    /// FreeAttributes must release it.
    /// </summary>
    internal void CopyAttributes(ICollection list, AttributeStruct[] marshNet)
    {
        if (list.Count > 0)
        {
            int i = 0;
            int length;
            foreach (ObjectAttribute attr in list)
            {
                length = attr.RawValue.Length;

                marshNet[i].type = (uint)attr.AttributeType;
                marshNet[i].ulValueLen = (uint)length;

                marshNet[i].pValue = NativeMemory.Allocate(length);
                NativeMemory.Write(marshNet[i].pValue, attr.RawValue);
                i++;
            }
        }
    }
    /// <summary>
    /// Frees the value pointer of every entry, including entries that were never given a buffer.
    /// </summary>
    internal void FreeAttributes(AttributeStruct[] value)
    {
        for (int i = 0; i < value.Length; i++)
        {
            NativeMemory.Free(ref value[i].pValue);
        }
    }

    /// <summary>
    /// Returns a new array, so the library never works on the caller's list directly.
    /// </summary>
    internal byte[] ToByteArray(IList<byte> list)
    {
        byte[] bytes = new byte[list.Count];
        list.CopyTo(bytes, 0);

        return bytes;
    }

    /// <summary>
    /// Computes a string hash used by the license check. Strings under 16 characters use every
    /// character with multiplier 37. For example, "ab" gives 97, then 97*37+98 = 3687.
    /// </summary>
    private int GetDictionary(string s)
    {
        int hash = 0;
        int position = 0;
        int j = s.Length;

        if (j < 16)
            for (int i = j; --i >= 0; ) 
                hash = hash * 37 + s[position++];
        else
        {
            // Longer strings sample every (length/8)-th character with multiplier 39. For a
            // 20-character string the step is 2, so positions 0, 2, ... 18 are read: ten
            // characters.
            int skip = j / 8;
            for (int i = j; i > 0; )
            { 
                hash = hash * 39 + s[position];
                i -= skip;
                position += skip;
            }
        }

        return hash;
    }


# endregion

}
