using System;

namespace Cryptware.NCryptoki
{
    /// <summary>
    /// A loaded token module.
    /// </summary>
    public class Cryptoki
    {
        private readonly INCryptokiMngd adapter;

        /// <summary>
        /// Loads the module at modulePath. The program holds no licence, so none is passed.
        /// </summary>
        public Cryptoki(string modulePath)
        {
            adapter = new CryptokiAdapter();
            int ret = adapter.Attach2NativeCryptoki(modulePath, null, null);
            if (ret != 0)
            {
                throw new CryptokiException(ret);
            }
        }

        public CryptokiInfo Info
        {
            get
            {
                CryptokiInfo info = new CryptokiInfo();
                CryptokiException.Check(adapter.C_GetInfo(info));
                return info;
            }
        }

        /// <summary>
        /// Every slot, with or without a token.
        /// </summary>
        public SlotList Slots
        {
            get
            {
                SlotList slots = new SlotList();
                CryptokiException.Check(adapter.C_GetSlotList(false, slots));
                return slots;
            }
        }

        public int Initialize()
        {
            return adapter.C_Initialize(true);
        }

        public int Finalize(IntPtr args)
        {
            return adapter.C_Finalize(args);
        }

        /// <summary>
        /// Waits for a slot event, unless flags ask not to block, and returns the slot it came from.
        /// </summary>
        public Slot WaitForSlotEvent(int flags)
        {
            int slot;
            CryptokiException.Check(adapter.C_WaitForSlotEvent(flags, out slot));
            return new Slot(slot, adapter);
        }
    }

    public class CryptokiInfo
    {
        public string Version { get; internal set; }
        public string ManufacturerID { get; internal set; }
        public string LibDescription { get; internal set; }
        public string LibVersion { get; internal set; }
        public int Flags { get; internal set; }
    }
}
