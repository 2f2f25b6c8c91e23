using System;
using System.Runtime.InteropServices;
using System.Security;

namespace OgwwWrapper
{
	using LPINITCOMMONCONTROLSEX = IntPtr;
	using LPINT = IntPtr;
	using LPLONG = IntPtr;
	using LPPOINTS = IntPtr;
	using LPPOINTS2X2 = IntPtr;
	using PBSMPROCESSSYSCOMMANDPARAM = IntPtr;
	using PCLSID = IntPtr;
	using WNDPROC = IntPtr;

	/// <summary>
	/// Abstraction of a window instance.
	/// </summary>
	public class Wnd : IDisposable
	{
		#region Native functions -- exported from ogww32.dll

		[DllImport("ogww32.dll", EntryPoint = "CWnd_AddStyleFlag",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CWnd_AddStyleFlag(IntPtr pGenericWindowImp, int lFlag);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_CheckType",
			CallingConvention = CallingConvention.Cdecl)]
		protected static extern bool CWnd_CheckType(IntPtr pGenericWindowImp);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_ColorDialog",
			CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern uint ColorDialog(IntPtr hWnd, uint crInitial);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_CoFileOpenDialog",
			CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern string FileOpenDialog(IntPtr hWnd, string wszTitle,
			string wszInitialPath, string wszFilter, uint dwFilterIndex, uint dwFlags);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_CoFileSaveAsDialog",
			CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern string FileSaveAsDialog(IntPtr hWnd, string wszTitle,
			string wszInitialPath, string wszInitialName, string wszFilter,
			uint dwFilterIndex, uint dwFlags);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_DestroyWindow",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CWnd_DestroyWindow(IntPtr hwnd);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_Destruct",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CWnd_Destruct(IntPtr pGenericWindowImp);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_GetClientRect",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern RECT CWnd_GetClientRect(IntPtr pGenericWindowImp);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_GetHWnd",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CWnd_GetHWnd(IntPtr pGenericWindowImp);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_GetMinSize",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern SIZE CWnd_GetMinSize(IntPtr pGenericWindowImp);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_GetParentHWnd",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CWnd_GetParentHWnd(IntPtr pGenericWindowImp);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_GetCoText",
			CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern string CWnd_GetText(IntPtr pGenericWindowImp);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_HasWindowProcPrependet",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CWnd_HasWindowProcPrependet(IntPtr pGenericWindowImp);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_IsSysColor",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CWnd_IsSysColor(IntPtr pGenericWindowImp, uint crTest);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_MessageBox",
			CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern int MessageBox(IntPtr hWnd, string wszMessage,
			string wszTitle, MessageBoxFlags uiFlags);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_RegisterWindowProcPrependet",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern void CWnd_RegisterWindowProcPrependet(IntPtr pGenericWindowImp,
			Win32.WNDPROCCB lpfnPrependetWndProc);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_RemoveStyleFlag",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CWnd_RemoveStyleFlag(IntPtr pGenericWindowImp, int lFlag);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_SetFont",
			CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CWnd_SetFont(IntPtr pGenericWindowImp,
			string wszFaceName, int nFontSize, int lWeight);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_SetMinSize",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern void CWnd_SetMinSize(IntPtr pGenericWindowImp, SIZE minSize);

		[DllImport("ogww32.dll", EntryPoint = "CWnd_SetText",
			CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern void CWnd_SetText(IntPtr pGenericWindowImp, string wszText);

		#endregion

		#region Common functions


		/// <summary>
		/// Create a 'Wnd' instance as unique wrapper for a create/destroy-window style object.
		/// </summary>
		/// <returns>A new instance of the 'Wnd' type.</returns>
		public static Wnd ConstructUniqueWindow(IntPtr pGenericWindowImp)
		{
			// A zero pointer is rejected here as well as in the constructor, so the message names
			// the factory the caller used.
			if (pGenericWindowImp == IntPtr.Zero)
				throw new System.ArgumentException(
					"Wnd::ConstructUniqueWindow() Parameter 'pGenericWindowImp' must not " +
					"be NULL!");

			// Passing true makes this wrapper the owner: Dispose calls CWnd_Destruct on the native
			// object.
			return new Wnd(pGenericWindowImp, true);
		}


		/// <summary>
		/// Create a 'Wnd' instance as weak wrapper for a non-create/destroy-window style object.
		/// </summary>
		/// <returns>A new instance of the 'Wnd' type.</returns>
		public static Wnd ConstructWeakWindow(IntPtr pGenericWindowImp)
		{
			if (pGenericWindowImp == IntPtr.Zero)
				throw new System.ArgumentException(
					"Wnd::ConstructWeakWindow() Parameter 'pGenericWindowImp' must not be NULL!");

			// Passing false leaves the native object alive on Dispose; only the wrapper's pointer
			// is cleared.
			return new Wnd(pGenericWindowImp, false);
		}


		/// <summary>
		/// Destroy & deregister window instance from window handle.
		/// </summary>
		/// <param name="hwnd"><para>Window handle, must not be NULL.</para></param>
		/// <returns>
		/// <para>FALSE in case of an error, otherwise TRUE.</para>
		/// </returns>
		public static bool DestroyWindowFromHwnd(IntPtr hwnd)
		{
			// Works on a raw HWND, so no wrapper is needed; the hwnd is handed on unchecked, and a
			// zero handle is not rejected here.
			return CWnd_DestroyWindow(hwnd);
		}


		#endregion

		#region Constructors

		/// <summary>
		/// General constructor performing basic initialization stuff.
		/// </summary>
		protected Wnd() {
			// Yields a wrapper with no native object; every member that needs it then throws
			// MemberAccessException until a derived class sets the pointer.
			_pGenericWindowImp = IntPtr.Zero;
			_bHoldsImpAsUnique = false;
		}


		/// <summary>
		/// Specialized constructor allowing to specifiy of an native 'Wnd' instance.
		/// </summary>
		/// <param name="pGenericWindowImp">
		/// <para>Pointer to a native 'Wnd' instance, must not be NULL.</para>
		/// </param>
		protected Wnd(IntPtr pGenericWindowImp, bool bHoldsImpAsUnique)
		{
			if (pGenericWindowImp == IntPtr.Zero)
				throw new System.ArgumentException(
					"Wnd::Wnd() Parameter 'pGenericWindowImp' must not be NULL!");
			// The native side confirms the pointer refers to a window object before the wrapper
			// stores it; a pointer of another type is rejected with ArgumentException.
			if (CWnd_CheckType(pGenericWindowImp) == false)
				throw new System.ArgumentException(
					"Wnd::Wnd() Parameter 'pGenericWindowImp' must be of type 'Wnd'!");

			// The pointer and ownership flag are stored only after both checks pass, so a failed
			// construction never leaves a half-set wrapper.
			_pGenericWindowImp = pGenericWindowImp;
			_bHoldsImpAsUnique = bHoldsImpAsUnique;
		}


		#endregion

		#region Public member functions

		/// <summary>
		/// Add the given style flag to the window instance.
		/// </summary>
		/// <returns>
		/// <para>FALSE in case of an error, otherwise TRUE.</para>
		/// </returns>
		public bool AddStyleFlag(int lFlag)
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Wnd::AddStyleFlag() Member '_pGenericWindowImp' must not be NULL!");

			// The bool from the native call is returned unchanged; failure is reported by the
			// result, not by an exception.
			return CWnd_AddStyleFlag(_pGenericWindowImp, lFlag);
		}


		/// <summary>
		/// IDisposable.Dispose() implementation.
		/// </summary>
		public void Dispose()
		{
			// Finalization is suppressed only after Dispose(true) has run, so a throw inside
			// Dispose leaves the finalizer registered.
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Return the windows application's client area.
		/// </summary>
		/// <returns>
		/// <para>Application client rectangle.</para>
		/// </returns>
		public RECT GetClientRect()
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Wnd::GetClientRect() Member '_pGenericWindowImp' must not be NULL!");
	
			// The RECT is returned by value from the native call, so the caller gets a copy, not a
			// view of the window.
			return CWnd_GetClientRect(_pGenericWindowImp);
		}


		/// <summary>
		/// Return Win32 window handle.
		/// </summary>
		/// <returns>
		/// <para>Win32 'HWND'.</para>
		/// </returns>
		public IntPtr GetHWnd()
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Wnd::GetHWnd() Member '_pGenericWindowImp' must not be NULL!");
	
			return CWnd_GetHWnd(_pGenericWindowImp);
		}


		/// <summary>
		/// Return the minimal size of the window.
		/// </summary>
		/// <returns>
		/// <para>Minimal size of the window.</para>
		/// </returns>
		public SIZE GetMinSize()
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Wnd::GetMinSize() Member '_pGenericWindowImp' must not be NULL!");
	
			return CWnd_GetMinSize(_pGenericWindowImp);
		}


		/// <summary>
		/// Return Win32 'HWND' of the parent window.
		/// </summary>
		/// <returns>
		/// <para>Win32 'HWND' of the parent window, NULL in case of an error.</para>
		/// </returns>
		public IntPtr GetParentHWnd()
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Wnd::GetParentHWnd() Member '_pGenericWindowImp' must not be NULL!");
	
			return CWnd_GetParentHWnd(_pGenericWindowImp);
		}


		/// <summary>
		/// Return caption text for this window.
		/// </summary>
		/// <returns>
		/// <para>The window text.</para>
		/// </returns>
		public string GetText()
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Wnd::GetText() Member '_pGenericWindowImp' must not be NULL!");

			// The marshaller builds a managed string from the returned native Unicode text.
			return CWnd_GetText(_pGenericWindowImp);
		}


		/// <summary>
		/// Return the pointer to the native 'Wnd' instance held by the weak wrapper.
		/// </summary>
		/// <returns>
		/// <para>Pointer to the the native 'Wnd' instance.</para>
		/// </returns>
		public IntPtr GetWeakImp()
		{
			// No null check, unlike the other members: after Dispose, or on a wrapper built by the
			// default constructor, this returns IntPtr.Zero rather than throwing.
			return _pGenericWindowImp;
		}


		/// <summary>
		/// Test if a prepended window procedure has been defined.
		/// </summary>
		/// <returns>
		/// <para>'true' if a prepended window procedure has been defined, 'false'
		/// otherwise.</para>
		/// </returns>
		public bool HasWindowProcPrependet()
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Wnd::HasWindowProcPrependet() Member '_pGenericWindowImp' must not be " +
					"NULL!");
	
			return CWnd_HasWindowProcPrependet(_pGenericWindowImp);
		}


		/// <summary>
		/// Test the given colour to be a system colour.
		/// </summary>
		/// <param name="crTest">
		/// <para>Colour to test.</para>
		/// </param>
		/// <returns>
		/// <para>'TRUE' if the given colour identifiers a system colour.</para>
		/// <para>'FALSE' if the given colour does not identify a system colour.</para>
		/// </returns>
		public bool IsSysColor(uint crTest)
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Wnd::IsSysColor() Member '_pGenericWindowImp' must not be NULL!");

			return CWnd_IsSysColor(_pGenericWindowImp, crTest);
		}


		/// <summary>
		/// Register a prepended window procedure.
		/// </summary>
		/// <param name="lpfnPrependetWndProc">
		/// <para>Prepended window procedure, may be NULL to remove a previously installed
		/// prepended window procedure.</para>
		/// </param>
		public void RegisterWindowProcPrependet(Win32.WNDPROCCB lpfnPrependetWndProc)
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Wnd::RegisterWindowProcPrependet() Member '_pGenericWindowImp' must " +
					"not be NULL!");

			// Only the marshalled function pointer reaches native code; the wrapper keeps the
			// delegate referenced, so the GC cannot collect it while native code still calls it.
			_lpfnPrependetWndProc = lpfnPrependetWndProc;
			CWnd_RegisterWindowProcPrependet(_pGenericWindowImp, lpfnPrependetWndProc);
		}


		/// <summary>
		/// Remove the given style flag from the window instance.
		/// </summary>
		/// <returns>
		/// <para>FALSE in case of an error, otherwise TRUE.</para>
		/// </returns>
		public bool RemoveStyleFlag(int lFlag)
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"CWnd::RemoveStyleFlag() Member '_pGenericWindowImp' must not be NULL!");

			return CWnd_RemoveStyleFlag(_pGenericWindowImp, lFlag);
		}


		/// <summary>
		/// Set the window font.
		/// </summary>
		/// <returns>
		/// <para>'TRUE' in case of success, 'FALSE' if failed.</para>
		/// </returns>
		public bool SetFont(string wszFaceName, int nFontSize, int lWeight)
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Wnd::SetFont() Member '_pGenericWindowImp' must not be NULL!");
	
			return CWnd_SetFont(_pGenericWindowImp, wszFaceName, nFontSize, lWeight);
		}


		/// <summary>
		/// Set the weak wrapper's 'HOLD_AS_UNIQUE' flag to 'false'.
		/// </summary>
		/// <returns>
		/// <para>Native implementation the weak wrapper holds.</para>
		/// </returns>
		public IntPtr SetImpToWeak()
		{
			// Clears ownership so a later Dispose only forgets the pointer; the caller who takes
			// the returned pointer becomes responsible for the native object.
			_bHoldsImpAsUnique = false;

			return _pGenericWindowImp;
		}


		/// <summary>
		/// Set the window's minimal size.
		/// </summary>
		public void SetMinSize(SIZE minSize)
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Wnd::SetMinSize() Member '_pGenericWindowImp' must not be NULL!");
	
			CWnd_SetMinSize(_pGenericWindowImp, minSize);
		}


		/// <summary>
		/// Set caption text for this window.
		/// </summary>
		/// <param name="wszText">
		/// <para>Text to be associated with this window.</para>
		/// </param>
		public void SetText(string wszText)
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Wnd::SetText() Member '_pGenericWindowImp' must not be NULL!");

			// A null wszText is passed on to the native side unchanged.
			CWnd_SetText(_pGenericWindowImp, wszText);
		}


		/// <summary>
		/// Check if the given native implementation can be wrapped by this class.
		/// </summary>
		/// <returns>
		/// <para>'true' if the given native implementation can be wrapped by this class,
		/// 'false' otherwise.</para>
		/// </returns>
		public bool Wnd_CheckType()
		{
			if (_pGenericWindowImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Wnd::CheckType() Member '_pGenericWindowImp' must not be NULL!");

			// Same test the constructor applies, exposed so a pointer can be re-checked later.
			return CWnd_CheckType(_pGenericWindowImp);
		}

		#endregion

		#region Protected and private member functions/data

		/// <summary>
		/// Set once Dispose has run, making repeated Dispose calls no-ops.
		/// </summary>
		protected bool _bDisposed = false;

		/// <summary>
		/// True means this wrapper destroys the native window object on Dispose; false means
		/// another party owns it.
		/// </summary>
		protected bool _bHoldsImpAsUnique = false;
		protected IntPtr _pGenericWindowImp = IntPtr.Zero;
		private Win32.WNDPROCCB _lpfnPrependetWndProc = null;


		/// <summary>
		/// Standard IDisposable.Dispose() implementation pattern.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			if (_bDisposed == false)
			{
				if (bDisposing == true)
				{
					// No managed resources are held, so the disposing branch is empty.
					;
				}

				// Dispose unmanaged resources ...
				if ((_pGenericWindowImp != IntPtr.Zero) && _bHoldsImpAsUnique)
				{
					// Destruction is attempted only for owned instances; failure is logged, not
					// thrown, because Dispose must not raise.
					if (CWnd_Destruct(_pGenericWindowImp))
						CConsole.WriteMessage("The 'Wnd' instance has been disposed " +
							"successfully.\n");
					else
						CConsole.WriteMessage("Error disposing 'Wnd' instance.\n");

					// Cleared whether destruction succeeded or failed, so a second Dispose can
					// never destruct the same object twice.
					_pGenericWindowImp = IntPtr.Zero;
				}
				else {
					// A weak wrapper only drops its reference; the native object stays alive for
					// its owner.
					_pGenericWindowImp = IntPtr.Zero;
				}

				_bDisposed = true;
			}
		}


		#endregion

		#region Constants, Enums, Structs

		public enum STYLE : int
		{
			/// <summary>
			/// Used as a style flag value for AddStyleFlag and RemoveStyleFlag.
			/// </summary>
			SS_CENTERIMAGE = 0x00000200,
		}


		#endregion
	}
}
