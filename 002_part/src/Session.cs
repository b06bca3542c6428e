/*
 * Wraps one open token session. Login state, PIN changes and closing go straight to the adapter
 * under the session handle, and CryptokiObjects reuses that same handle to search, create and
 * destroy objects. A session and its Objects share one handle and adapter, so once Close succeeds
 * both refer to a closed session.
 */
using System.Collections.Generic;
using System.Text;

namespace Cryptware.NCryptoki
{
    /// <summary>
    /// A session opened on a token.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Only these three states count as logged in; any other value, such as 0 or 2, reads as
        /// logged out.
        /// </summary>
        private const int CKS_RO_USER_FUNCTIONS = 1;
        private const int CKS_RW_USER_FUNCTIONS = 3;
        private const int CKS_RW_SO_FUNCTIONS = 4;

        private readonly int handle;
        private readonly INCryptokiMngd adapter;

        internal Session(int handle, INCryptokiMngd adapter)
        {
            this.handle = handle;
            this.adapter = adapter;
            // Made once per session, so Objects always returns the same instance tied to this
            // handle.
            Objects = new CryptokiObjects(handle, adapter);
        }

        public CryptokiObjects Objects { get; private set; }

        /// <summary>
        /// Whether a user or the security officer is logged in.
        /// </summary>
        public bool IsLoggedIn
        {
            get
            {
                // The state is fetched from the token on every read and never cached, so it
                // reflects logins and logouts made since the last read.
                SessionInfo info = new SessionInfo();
                CryptokiException.Check(adapter.C_GetSessionInfo(handle, info));
                int state = info.State;
                // For example, state 3 gives true and state 2 gives false.
                return state == CKS_RO_USER_FUNCTIONS || state == CKS_RW_USER_FUNCTIONS || state == CKS_RW_SO_FUNCTIONS;
            }
        }

        /// <summary>
        /// Like Logout, SetPIN, InitPIN and Close, this returns the adapter's raw code instead of
        /// passing it to CryptokiException.Check, so callers must inspect it; the tests take 0 as
        /// success.
        /// </summary>
        public int Login(int userType, string pin)
        {
            return adapter.C_Login(handle, userType, pin);
        }

        public int Logout()
        {
            return adapter.C_Logout(handle);
        }

        public int SetPIN(string oldPin, string newPin)
        {
            return adapter.C_SetPIN(handle, oldPin, newPin);
        }

        public int InitPIN(string pin)
        {
            // Unlike Login and SetPIN, this hands the PIN over as UTF-8 bytes; a null pin makes
            // GetBytes throw before the adapter is called.
            return adapter.C_InitPIN(handle, Encoding.UTF8.GetBytes(pin));
        }

        public int Close()
        {
            return adapter.C_CloseSession(handle);
        }
    }

    public class SessionInfo
    {
        public int SlotID { get; internal set; }
        public int State { get; internal set; }
        public int Flags { get; internal set; }
        public int DeviceError { get; internal set; }
    }

    /// <summary>
    /// The objects a session sees on its token.
    /// </summary>
    public class CryptokiObjects
    {
        /// <summary>
        /// Handle of the owning session; every search, create and destroy goes through it.
        /// </summary>
        private readonly int session;
        private readonly INCryptokiMngd adapter;

        internal CryptokiObjects(int session, INCryptokiMngd adapter)
        {
            this.session = session;
            this.adapter = adapter;
        }

        /// <summary>
        /// Finds at most max objects that match the template.
        /// </summary>
        public CryptokiCollection Find(CryptokiCollection template, int max)
        {
            // A failing init stops here, before the search or its final call runs.
            CryptokiException.Check(adapter.C_FindObjectsInit(session, template));
            List<int> handles = new List<int>();
            int ret = adapter.C_FindObjects(session, max, handles);
            // The search is finished before either code is checked, so a failing C_FindObjects
            // still gets its final call, and its code is reported ahead of the final call's.
            int final = adapter.C_FindObjectsFinal(session);
            CryptokiException.Check(ret);
            CryptokiException.Check(final);

            CryptokiCollection found = new CryptokiCollection();
            // Each found handle is wrapped in an object bound to this session; no handles yields
            // an empty collection.
            foreach (int handle in handles)
            {
                found.Add(CryptokiObject.Create(session, handle, adapter));
            }
            return found;
        }

        public CryptokiObject Create(CryptokiCollection template)
        {
            int handle;
            // The new handle comes back through the out parameter and is wrapped only after its
            // code passes the check.
            CryptokiException.Check(adapter.C_CreateObject(session, template, out handle));
            return CryptokiObject.Create(session, handle, adapter);
        }

        public int Destroy(CryptokiObject obj)
        {
            // Returns the raw code, so a delete the token refuses is not raised here.
            return adapter.C_DestroyObject(session, obj.Handle);
        }
    }
}
