/*
 * Switches the extended-style bit that makes a window ignore mouse input, so clicks fall through
 * to whatever lies beneath it. Each method reads the current extended style, changes only that bit
 * and writes the value back, leaving the other style bits as they were.
 */
using System;
using System.Windows;

namespace ImageOverlayUtility.Helpers
{
    /// <summary>
    /// Window related tasks using native User32.dll methods.
    /// </summary>
    public static class WindowServices
    {
        private const Int32 WS_EX_TRANSPARENT = 0x00000020;
        private const Int32 GWL_EXSTYLE = (-20);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private extern static Int32 GetWindowLong(IntPtr hwnd, int index);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private extern static Int32 SetWindowLong(IntPtr hwnd, int index, Int32 newStyle);

        /// <summary>
        /// Toggles whether the window lets mouse clicks pass through.
        /// </summary>
        /// <param name="hwnd">The window handle</param>
        public static void ToggleClickThru(IntPtr hwnd)
        {
            // XOR flips the bit: a style of 0x00000100 becomes 0x00000120, and calling again
            // restores 0x00000100.
            int wl = GetWindowLong(hwnd, GWL_EXSTYLE);
            SetWindowLong(hwnd, GWL_EXSTYLE, wl ^ WS_EX_TRANSPARENT);
        }

        public static void EnableClickThru(IntPtr hwnd)
        {
            int wl = GetWindowLong(hwnd, GWL_EXSTYLE);
            SetWindowLong(hwnd, GWL_EXSTYLE, wl | WS_EX_TRANSPARENT);
        }

        public static void DisableClickThru(IntPtr hwnd)
        {
            int wl = GetWindowLong(hwnd, GWL_EXSTYLE);
            SetWindowLong(hwnd, GWL_EXSTYLE, wl & ~WS_EX_TRANSPARENT);
        }
    }
}
