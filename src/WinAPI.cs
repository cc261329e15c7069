/*
 * Wraps a few user32 calls for registering window messages, posting them and bringing a window to
 * the front.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace ImageOverlayUtility
{
	public static class WinAPI
	{
		public const Int32 HWND_BROADCAST = 0xffff;
		public const Int32 SW_SHOWNORMAL = 1;
		private const Int32 SW_MINIMIZE = 2;
		private const Int32 SW_SHOWMAXIMIZED = 3;

		[DllImport("user32.dll")]
		public static extern int RegisterWindowMessage(string message);

		[DllImport("user32.dll")]
		public static extern bool PostMessage(IntPtr hwnd, Int32 msg, IntPtr wparam, IntPtr lparam);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);

		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// A call with only a string binds to the native method rather than this params overload,
		/// so the call below does not recurse; identical text yields the same message id across
		/// processes.
		/// </summary>
		public static int RegisterWindowMessage(string format, params object[] args)
		{
			string message = string.Format(format, args);

			return WinAPI.RegisterWindowMessage(message);
		}

		public static void BringToFront(IntPtr hWnd)
		{
			// Restoring first lets a minimized window become visible before it is made the
			// foreground window.
			ShowWindow(hWnd, SW_SHOWNORMAL);
			SetForegroundWindow(hWnd);
		}
	}
}
