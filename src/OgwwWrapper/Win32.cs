/*
 * Declares the user32, gdi32, kernel32 and comctl32 entry points the wrappers call, constants that
 * cast values of other enums and flag sets, and two helpers. Text travels as zero-terminated
 * ushort buffers: GetWindowTextW fills one, wcslen finds its length, and SetWindowTextW reads one.
 * SetWindowLongByProc subclasses a window and keeps its delegate in a static dictionary keyed by
 * window handle. That keeps the delegate reachable by the garbage collector while native code
 * holds a pointer to it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{
	/// <summary>
	/// Win32 functions, callbacks and constants from user32, gdi32, kernel32 and comctl32.
	/// </summary>
	public static class Win32
	{
		#region Callbacks

		/// <summary>
		/// All three callback types share the window procedure signature of handle, message, wParam
		/// and lParam, and return the message result.
		/// </summary>
		public delegate int WNDPROCCB(IntPtr hWnd, uint uiMsg, uint wParam, int lParam);

		public delegate int WNDPROC(IntPtr hWnd, uint uiMsg, uint wParam, int lParam);

		public delegate int IDLEPROCCB(IntPtr hWnd, uint uiMsg, uint wParam, int lParam);

		#endregion

		#region Constants

		/// <summary>
		/// These constants cast values of other enums and types so that callers can write the Win32
		/// names directly.
		/// </summary>
		public const int FALSE = DEFINE.FALSE;
		public const int TRUE = DEFINE.TRUE;

		public const int IDOK = (int)MessageBoxFlags.IDOK;
		public const int IDYES = (int)MessageBoxFlags.IDYES;

		public const int MAX_PATH = 260;

		public const uint MF_ENABLED = (uint)MenuFunctionFlags.MF_ENABLED;
		public const uint MF_GRAYED = (uint)MenuFunctionFlags.MF_GRAYED;
		public const uint MF_DISABLED = (uint)MenuFunctionFlags.MF_DISABLED;

		public const uint BS_PUSHBUTTON = (uint)ButtonStyle.BS_PUSHBUTTON;
		public const uint BS_AUTORADIOBUTTON = (uint)ButtonStyle.BS_AUTORADIOBUTTON;

		public const uint WS_GROUP = (uint)WindowStyles.WS_GROUP;

		/// <summary>
		/// Standard clipboard format ids, as EnumClipboardFormats returns them.
		/// </summary>
		public const uint CF_BITMAP = 2;
		public const uint CF_DIB = 8;

		public const uint TPM_LEFTALIGN = (uint)TrackPopupMenuFlags.TPM_LEFTALIGN;
		public const uint TPM_TOPALIGN = (uint)TrackPopupMenuFlags.TPM_TOPALIGN;
		public const uint TPM_RIGHTBUTTON = (uint)TrackPopupMenuFlags.TPM_RIGHTBUTTON;
		public const uint TPM_RETURNCMD = (uint)TrackPopupMenuFlags.TPM_RETURNCMD;

		public const byte FVIRTKEY = (byte)AcceleratorCharacteristics.FVIRTKEY;
		public const byte FCONTROL = (byte)AcceleratorCharacteristics.FCONTROL;

		/// <summary>
		/// Tool bar button states (TBSTATE_*).
		/// </summary>
		public enum TBSTATE : byte
		{
			/// <summary>
			/// Bit flags that are OR-ed together; for example, CHECKED | ENABLED is 0x05.
			/// </summary>
			CHECKED = 0x01,
			PRESSED = 0x02,
			ENABLED = 0x04,
			HIDDEN = 0x08,
		}

		/// <summary>
		/// Tool bar button styles (TBSTYLE_*).
		/// </summary>
		public enum TBSTYLE : ushort
		{
			/// <summary>
			/// BUTTON is 0, so a plain button carries no style bit.
			/// </summary>
			BUTTON = 0x0000,
			SEP = 0x0001,
			CHECK = 0x0002,
			GROUP = 0x0004,
		}

		#endregion

		#region user32.dll

		/// <summary>
		/// The W entry points are bound so that window procedures and messages work with UTF-16
		/// text.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "CallWindowProcW")]
		public static extern int CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, uint uiMsg, uint wParam, int lParam);

		[DllImport("user32.dll")]
		public static extern int CheckRadioButton(IntPtr hDlg, int nIDFirstButton, int nIDLastButton, int nIDCheckButton);

		[DllImport("user32.dll")]
		public static extern int CloseClipboard();

		[DllImport("user32.dll", EntryPoint = "DefWindowProcW")]
		public static extern int DefWindowProc(IntPtr hWnd, uint uiMsg, uint wParam, int lParam);

		[DllImport("user32.dll")]
		public static extern int DestroyAcceleratorTable(IntPtr hAccel);

		[DllImport("user32.dll")]
		public static extern int DestroyIcon(IntPtr hIcon);

		[DllImport("user32.dll")]
		public static extern uint EnumClipboardFormats(uint uiFormat);

		[DllImport("user32.dll")]
		public static extern int GetClientRect(IntPtr hWnd, out RECT lpRect);

		[DllImport("user32.dll")]
		public static extern int GetCursorPos(out POINT lpPoint);

		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);

		/// <summary>
		/// lpTranslated receives a nonzero value only when the item text was a valid number; a
		/// nonzero bSigned allows a leading minus.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern uint GetDlgItemInt(IntPtr hDlg, int nIDDlgItem, ref int lpTranslated, int bSigned);

		[DllImport("user32.dll")]
		public static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int GetWindowRect(IntPtr hWnd, out RECT lpRect);

		/// <summary>
		/// Copies at most nMaxCount - 1 characters plus a terminating zero, so the buffer needs a
		/// slot for the zero; wcslen then finds the text length.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int GetWindowTextW(IntPtr hWnd, ushort[] lpString, int nMaxCount);

		/// <summary>
		/// Passing IntPtr.Zero for lpRect invalidates the whole client area.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int InvalidateRect(IntPtr hWnd, IntPtr lpRect, int bErase);

		[DllImport("user32.dll")]
		public static extern int IsWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int OpenClipboard(IntPtr hWndNewOwner);

		/// <summary>
		/// PostMessage queues the message and returns at once, unlike SendMessage, which waits for
		/// the window procedure's result.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "PostMessageW")]
		public static extern int PostMessage(IntPtr hWnd, WindowMessages uiMsg, uint wParam, int lParam);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("user32.dll", EntryPoint = "SendMessageW")]
		public static extern int SendMessage(IntPtr hWnd, WindowMessages uiMsg, uint wParam, int lParam);

		/// <summary>
		/// SendMessageW for messages that answer through two pointers, such as EM_GETSEL.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessageW")]
		public static extern int SendMessageOO(IntPtr hWnd, WindowMessages uiMsg, out uint wParam, out int lParam);

		[DllImport("user32.dll")]
		public static extern IntPtr SetFocus(IntPtr hWnd);

		/// <summary>
		/// Kept private so that every caller goes through SetWindowLongByProc, which holds a
		/// reference to the delegate.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SetWindowLongW")]
		private static extern int SetWindowLongW(IntPtr hWnd, int nIndex, WNDPROC lpfnWndProc);

		/// <summary>
		/// The buffer must end with a zero, because only the array is marshaled, not its length.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int SetWindowTextW(IntPtr hWnd, ushort[] lpString);

		#endregion

		#region gdi32.dll

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreatePen(int iStyle, int cWidth, uint crColor);

		[DllImport("gdi32.dll")]
		public static extern int DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern int LineTo(IntPtr hDC, int x, int y);

		[DllImport("gdi32.dll")]
		public static extern int MoveToEx(IntPtr hDC, int x, int y, IntPtr lpPoint);

		/// <summary>
		/// Returns the object that was selected before; GDI expects it to be selected back before
		/// the new pen is passed to DeleteObject.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		#endregion

		#region kernel32.dll, comctl32.dll

		/// <summary>
		/// A null name returns the handle of the running executable.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetModuleHandleW", CharSet = CharSet.Unicode)]
		public static extern IntPtr GetModuleHandle(string lpModuleName);

		/// <summary>
		/// Registers the common control window classes, such as the tool bar; it needs to run
		/// before such windows are created.
		/// </summary>
		[DllImport("comctl32.dll")]
		public static extern void InitCommonControls();

		#endregion

		#region Helpers

		/// <summary>
		/// Window procedures installed with SetWindowLongByProc, kept referenced while native code
		/// may call them.
		/// </summary>
		private static readonly Dictionary<IntPtr, WNDPROC> _oWindowProcs = new Dictionary<IntPtr, WNDPROC>();

		/// <summary>
		/// SetWindowLongW with a window procedure (nIndex -4, GWL_WNDPROC); returns the former one.
		/// </summary>
		public static int SetWindowLongByProc(IntPtr hWnd, int nIndex, WNDPROC lpfnWndProc)
		{
			// The delegate is stored before the native call, so it is already referenced when
			// Windows first calls it; a second call for the same window replaces the stored entry.
			_oWindowProcs[hWnd] = lpfnWndProc;
			return SetWindowLongW(hWnd, nIndex, lpfnWndProc);
		}

		/// <summary>
		/// Number of characters before the terminating zero.
		/// </summary>
		public static int wcslen(ushort[] wszText)
		{
			// Stops at the array end when no zero is present: {'4','2',0,'9'} and {'4','2'} both
			// give 2.
			int nLength = 0;
			while ((nLength < wszText.Length) && (wszText[nLength] != 0))
				nLength++;
			return nLength;
		}

		#endregion
	}
}
