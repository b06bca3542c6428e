/*
 * Gives access to one slot by its id. Info is read fresh from the adapter on each access, and
 * Token is a new object over the same id and adapter.
 */
using System.Collections.Generic;

namespace Cryptware.NCryptoki
{
    public class Slot
    {
        private const int CKF_TOKEN_PRESENT = 0x1;

        private readonly INCryptokiMngd adapter;

        internal Slot(int slotID, INCryptokiMngd adapter)
        {
            SlotID = slotID;
            this.adapter = adapter;
        }

        public int SlotID { get; private set; }

        public SlotInfo Info
        {
            get
            {
                SlotInfo info = new SlotInfo();
                CryptokiException.Check(adapter.C_GetSlotInfo(SlotID, info));
                return info;
            }
        }

        public bool IsTokenPresent
        {
            // Reads Info again on every call and tests bit 0x1 of its flags: flags 0x5 give true,
            // and 0x4 gives false.
            get { return (Info.Flags & CKF_TOKEN_PRESENT) != 0; }
        }

        public Token Token
        {
            // Builds a new Token on each read without checking IsTokenPresent.
            get { return new Token(SlotID, adapter); }
        }
    }

    public class SlotList : List<Slot>
    {
    }

    public class SlotInfo
    {
        public string Description { get; internal set; }
        public string FirmwareVersion { get; internal set; }
        public string HardwareVersion { get; internal set; }
        public int Flags { get; internal set; }
        public string ManufacturerID { get; internal set; }
    }
}
