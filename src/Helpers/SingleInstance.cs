using System;
using System.Threading;

namespace ImageOverlayUtility.Helpers
{
    /// <summary>
    /// Keeps one copy of the program running: the first copy holds a named mutex, and a later copy
    /// asks it to come to the front with a registered window message.
    /// </summary>
    public static class SingleInstance
    {
        /// <summary>
        /// The control box answers this message by coming to the front.
        /// </summary>
        public static readonly int WM_SHOWFIRSTINSTANCE = WinAPI.RegisterWindowMessage("WM_SHOWFIRSTINSTANCE|{0}", HelperMethods.getApplicationName());

        private static Mutex mutex;

        /// <summary>
        /// True when this is the first copy, which then holds the mutex until Stop.
        /// </summary>
        public static bool Start()
        {
            bool onlyInstance;
            mutex = new Mutex(true, "Local\\" + HelperMethods.getApplicationName(), out onlyInstance);
            return onlyInstance;
        }

        public static void showFirstInstance()
        {
            WinAPI.PostMessage((IntPtr)WinAPI.HWND_BROADCAST, WM_SHOWFIRSTINSTANCE, IntPtr.Zero, IntPtr.Zero);
        }

        public static void Stop()
        {
            mutex.ReleaseMutex();
        }
    }
}
