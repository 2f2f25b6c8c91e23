/*
 * Declares Win32 constants, flag enums and interop structs that the wrapper and its dialogs pass
 * to native calls. It also declares two static classes that bind ogww32.dll exports with the cdecl
 * convention. The structs mirror native layouts, so their field order and packing must not change.
 * The enum members reuse Win32 values, and several are aliases of one value. They are therefore
 * bits to combine with | and test with &, not distinct states.
 */
using System;
using System.Runtime.InteropServices;



namespace OgwwWrapper
{
	/// <summary>
	/// Integer values for native BOOL false and true, for code that passes or compares ints rather
	/// than bool.
	/// </summary>
	public struct DEFINE
	{
		public const int FALSE = 0;
		public const int TRUE = 1;
	}



	/// <summary>
	/// Pack = 2 puts key at offset 2 after the one-byte fVirt, leaving one pad byte, so the struct
	/// is 6 bytes: fVirt at 0, key at 2, cmd at 4.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	public struct ACCEL
	{
		public byte fVirt;
		public ushort key;
		public ushort cmd;
	}



	/// <summary>
	/// Bits for ACCEL.fVirt that are combined with |; for example FVIRTKEY | FCONTROL gives 0x09.
	/// </summary>
	public enum AcceleratorCharacteristics : byte
	{
		FVIRTKEY =	0x01,
		FNOINVERT =	0x02,
		FSHIFT =	0x04,
		FCONTROL =	0x08,
		FALT =		0x10,
		__LAST__ =  0x80
	}

	

	/// <summary>
	/// The dialogs mask a BM_GETSTATE result with BST_CHECKED and compare, so other state bits in
	/// that result do not disturb the test.
	/// </summary>
	public enum ButtonState : uint
	{
		BST_UNCHECKED = 0x0000,
		BST_CHECKED = 0x0001,
		BST_INDETERMINATE = 0x0002
	}



	public enum ButtonStyle : uint
	{
		BS_PUSHBUTTON =       0x00000000,
		BS_DEFPUSHBUTTON =    0x00000001,
		BS_CHECKBOX =         0x00000002,
		BS_AUTOCHECKBOX =     0x00000003,
		BS_RADIOBUTTON =      0x00000004,
		BS_3STATE =           0x00000005,
		BS_AUTO3STATE =       0x00000006,
		BS_GROUPBOX =         0x00000007,
		BS_USERBUTTON =       0x00000008,
		BS_AUTORADIOBUTTON =  0x00000009
	}



	/// <summary>
	/// Holds a header by value and three native pointers; a C# struct defaults to sequential
	/// layout, so the pointers follow the header in this order, and their width depends on the
	/// process bitness.
	/// </summary>
	public struct ICONIMAGE
	{
		public BITMAPINFOHEADER iiHeader;
		public IntPtr iiColors;
		public IntPtr iiXOR;
		public IntPtr iiAND;
	}



	public enum EditControlStyles : uint
	{
		ES_LEFT =		  0x00000000,
		ES_CENTER =		  0x00000001,
		ES_RIGHT =		  0x00000002,
		ES_MULTILINE =	  0x00000004,
		ES_UPPERCASE =	  0x00000008,
		ES_LOWERCASE =	  0x00000010,
		ES_PASSWORD =	  0x00000020,
		ES_AUTOVSCROLL =  0x00000040,
		ES_AUTOHSCROLL =  0x00000080,
		ES_NOHIDESEL =	  0x00000100,
		ES_OEMCONVERT =	  0x00000400,
		ES_READONLY =	  0x00000800,
		ES_WANTRETURN =	  0x00001000,
		ES_NUMBER =		  0x00002000,
	}



	/// <summary>
	/// Several members equal 0 (MF_ENABLED, MF_STRING, MF_UNCHECKED, MF_INSERT, MF_UNHILITE,
	/// MF_BYCOMMAND), so an &amp; test against them is always zero. Others share a value, for
	/// example MF_HELP and MF_RIGHTJUSTIFY are both 0x4000, and Enum.ToString may print either
	/// name.
	/// </summary>
	public enum MenuFunctionFlags : uint
	{
		MF_ENABLED = 0x00000000,
		MF_GRAYED = 0x00000001,
		MF_DISABLED = 0x00000002,
		MF_BITMAP = 0x00000004,
		MF_CHECKED = 0x00000008,
		MF_POPUP = 0x00000010,
		MF_MENUBARBREAK = 0x00000020,
		MF_MENUBREAK = 0x00000040,
		MF_OWNERDRAW = 0x00000100,
		MF_SEPARATOR = 0x00000800,
		MF_STRING = 0x00000000,
		MF_UNCHECKED = 0x00000000,
		MF_DEFAULT = 0x00001000,
		MF_SYSMENU = 0x00002000,
		MF_HELP = 0x00004000,
		MF_END = 0x00000080,
		MF_RIGHTJUSTIFY = 0x00004000,
		MF_MOUSESELECT = 0x00008000,
		MF_INSERT = 0x00000000,
		MF_CHANGE = 0x00000080,
		MF_APPEND = 0x00000100,
		MF_DELETE = 0x00000200,
		MF_REMOVE = 0x00001000,
		MF_USECHECKBITMAPS = 0x00000200,
		MF_UNHILITE = 0x00000000,
		MF_HILITE = 0x00000080,
		MF_BYCOMMAND = 0x00000000,
		MF_BYPOSITION = 0x00000400,
	}


 
	/// <summary>
	/// Mixes style bits passed in with result codes returned, and their ranges overlap (MB_OKCANCEL
	/// and IDOK are both 1), so read a value only in the role it was used for. The masks isolate
	/// one field: for MB_YESNO | MB_ICONQUESTION = 0x24, &amp; MB_TYPEMASK gives 4 and &amp;
	/// MB_ICONMASK gives 0x20.
	/// </summary>
	public enum MessageBoxFlags : uint
	{
		MB_OK = 0x00000000,
		MB_OKCANCEL = 0x00000001,
		MB_ABORTRETRYIGNORE = 0x00000002,
		MB_YESNOCANCEL = 0x00000003,
		MB_YESNO = 0x00000004,
		MB_RETRYCANCEL = 0x00000005,
		MB_CANCELTRYCONTINUE = 0x00000006,
		MB_TYPEMASK = 0x0000000F,

		MB_ICONSTOP = 0x00000010,
		MB_ICONERROR = 0x00000010,
		MB_ICONHAND = 0x00000010,
		MB_ICONQUESTION = 0x00000020,
		MB_ICONEXCLAMATION = 0x00000030,
		MB_ICONWARNING = 0x00000030,
		MB_ICONINFORMATION = 0x00000040,
		MB_ICONASTERISK = 0x00000040,
		MB_USERICON = 0x00000080,
		MB_ICONMASK = 0x000000F0,

		IDOK = 0x00000001,
		IDCANCEL = 0x00000002,
		IDABORT = 0x00000003,
		IDRETRY = 0x00000004,
		IDIGNORE = 0x00000005,
		IDYES = 0x00000006,
		IDNO = 0x00000007,
		IDCLOSE = 0x00000008,
		IDHELP = 0x00000009,
		IDTRYAGAIN = 0x0000000A,
		IDCONTINUE = 0x0000000B,

		MB_DEFBUTTON1 = 0x00000000,
		MB_DEFBUTTON2 = 0x00000100,
		MB_DEFBUTTON3 = 0x00000200,
		MB_DEFBUTTON4 = 0x00000300,
		MB_DEFMASK = 0x00000F00,

		MB_APPLMODAL = 0x00000000,
		MB_SYSTEMMODAL = 0x00001000,
		MB_TASKMODAL = 0x00002000,
		MB_MODEMASK = 0x00003000,

		MB_HELP = 0x00004000, // Help Button
		MB_NOFOCUS = 0x00008000,
		MB_MISCMASK = 0x0000C000,
	}



	/// <summary>
	/// Header read through a pointer in notify messages; with no layout attribute the struct is
	/// sequential, so the fields keep this order.
	/// </summary>
	public struct NMHDR
	{
		public IntPtr hwndFrom;
		public IntPtr idFrom;
		public uint code;
	}



	/// <summary>
	/// Pack = 1 keeps the four bytes adjacent in R, G, B, A order, 4 bytes in total.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RGBA
	{
		public byte R;
		public byte G;
		public byte B;
		public byte A;
	}



	public enum ShowWindowFlags : int
	{
		SW_HIDE = 0,
		SW_SHOWNORMAL = 1,
		SW_SHOWMINIMIZED = 2,
		SW_MAXIMIZE = 3,
		SW_SHOWMAXIMIZED = 3,
		SW_SHOWNOACTIVATE = 4,
		SW_SHOW = 5,
		SW_MINIMIZE = 6,
		SW_SHOWMINNOACTIVE = 7,
		SW_SHOWNA = 8,
		SW_RESTORE = 9,
		SW_HOWDEFAULT = 10,
		SW_FORCEMINIMIZE = 11
	}



	/// <summary>
	/// Two name sets over the same values 0 to 4; SIZENORMAL equals SIZE_RESTORED, SIZEICONIC
	/// equals SIZE_MINIMIZED, and so on.
	/// </summary>
	public enum SizeChangeFlags : uint
	{
		SIZE_RESTORED = 0,
		SIZE_MINIMIZED = 1,
		SIZE_MAXIMIZED = 2,
		SIZE_MAXSHOW = 3,
		SIZE_MAXHIDE = 4,

		SIZENORMAL = 0,
		SIZEICONIC = 1,
		SIZEFULLSCREEN = 2,
		SIZEZOOMSHOW = 3,
		SIZEZOOMHIDE = 4
	}



	/// <summary>
	/// The bool result of SetDebugLevel is marshalled by default from a 4-byte native BOOL.
	/// </summary>
	public static class CLoggingHelper
	{
		[DllImport("ogww32.dll", EntryPoint = "CLoggingHelper_GetCoDebugLevelName", CallingConvention = CallingConvention.Cdecl, SetLastError = false)]
		public extern static string GetCoDebugLevelName();

		[DllImport("ogww32.dll", EntryPoint = "CLoggingHelper_GetDebugLevel", CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetDebugLevel();

		[DllImport("ogww32.dll", EntryPoint = "CLoggingHelper_SetDebugLevel", CallingConvention = CallingConvention.Cdecl, SetLastError = false)]
		public extern static bool SetDebugLevel(int nDebugLevel);
	}


	
	/// <summary>
	/// Only GetVersion declares CharSet.Unicode, so only its returned string is read as UTF-16;
	/// GetCoDebugLevelName above uses the default charset.
	/// </summary>
	public static class CSystemInfo
	{
		[DllImport("ogww32.dll", EntryPoint = "CSystemInfo_GetOsVersion", CallingConvention = CallingConvention.Cdecl, SetLastError = false)]
		public extern static float GetOsVersion();

		[DllImport("ogww32.dll", EntryPoint = "CSystemInfo_GetCoVersion", CallingConvention = CallingConvention.Cdecl, SetLastError = false, CharSet = CharSet.Unicode)]
		public extern static string GetVersion();
	}
}



namespace OgwwWrapper
{
	internal interface IFrameWnd
	{
		IntPtr CreateAndRegisterMenuBar();

		void SetIcon(IntPtr hIconSmall, IntPtr hIconBig);
	}



	internal interface IShellWnd
	{
		IntPtr GetMenuBarImp();
	}
}
