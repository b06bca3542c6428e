/*
 * Wraps the unmanaged calls the library needs: HGlobal blocks with copies to and from arrays and
 * structures, plus loading modules, looking up their exports and unloading them. A block from
 * Allocate belongs to its caller until Free, and a handle from LoadModule belongs to its caller
 * until FreeModule. IsUnix is tested on each call, so the same code picks the libdl or kernel32
 * import at run time.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Cryptware.NCryptoki
{
    /// <summary>
    /// Unmanaged memory and module loading. Modules load through LoadLibrary on Windows and
    /// through dlopen on Unix and macOS, the same split as Pkcs11Library.LoadFunctions makes.
    /// </summary>
    internal static class NativeMemory
    {
        /// <summary>
        /// RTLD_NOW resolves all symbols during dlopen, so an unresolved dependency fails in
        /// LoadModule rather than at a later call.
        /// </summary>
        private const int RTLD_NOW = 2;

        /// <summary>
        /// SetLastError = true keeps the failure code for Marshal.GetLastWin32Error in LoadModule.
        /// </summary>
        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr LoadLibrary(string fileName);

        [DllImport("kernel32", EntryPoint = "GetProcAddress", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern IntPtr GetProcAddress_Win(IntPtr module, string name);

        [DllImport("kernel32", SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr module);

        /// <summary>
        /// These imports are only called on the IsUnix branches, so Windows never has to find
        /// libdl.so.2.
        /// </summary>
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr module, string name);

        [DllImport("libdl.so.2")]
        private static extern int dlclose(IntPtr module);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlerror();

        private static bool IsUnix
        {
            get
            {
                PlatformID platform = Environment.OSVersion.Platform;
                // Every other platform value takes the kernel32 path.
                return platform == PlatformID.Unix || platform == PlatformID.MacOSX;
            }
        }

        internal static IntPtr Allocate(int size)
        {
            // AllocHGlobal does not zero the block.
            return Marshal.AllocHGlobal(size);
        }

        internal static void Free(ref IntPtr memory)
        {
            // Clearing memory through ref makes a second Free of the same variable a no-op.
            if (memory != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(memory);
                memory = IntPtr.Zero;
            }
        }

        internal static byte[] Read(IntPtr memory, int length)
        {
            byte[] value = new byte[length];
            Marshal.Copy(memory, value, 0, length);
            return value;
        }

        internal static void Write(IntPtr memory, byte[] value)
        {
            Marshal.Copy(value, 0, memory, value.Length);
        }

        internal static void Write(IntPtr memory, object structure)
        {
            // Passing false means whatever the block held before is not released first, which
            // suits a fresh block.
            Marshal.StructureToPtr(structure, memory, false);
        }

        internal static object PtrToStructure(IntPtr memory, Type type)
        {
            return Marshal.PtrToStructure(memory, type);
        }

        /// <summary>
        /// Loads the module. Throws Win32Exception when it cannot be loaded.
        /// </summary>
        internal static IntPtr LoadModule(string fileName)
        {
            if (IsUnix)
            {
                IntPtr module = dlopen(fileName, RTLD_NOW);
                if (module == IntPtr.Zero)
                {
                    // dlerror's text becomes the message, so both platforms throw Win32Exception.
                    throw new Win32Exception(Marshal.PtrToStringAnsi(dlerror()));
                }
                return module;
            }
            IntPtr library = LoadLibrary(fileName);
            if (library == IntPtr.Zero)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            return library;
        }

        internal static void FreeModule(IntPtr module)
        {
            if (IsUnix)
            {
                dlclose(module);
            }
            else
            {
                FreeLibrary(module);
            }
        }

        internal static IntPtr GetProcAddress(IntPtr module, string name)
        {
            // Both dlsym and GetProcAddress give IntPtr.Zero for a missing export, so callers must
            // check for it.
            return IsUnix ? dlsym(module, name) : GetProcAddress_Win(module, name);
        }
    }
}
