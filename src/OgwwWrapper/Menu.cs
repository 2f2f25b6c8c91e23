using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{
	using LPDWORD = System.IntPtr;
	using LPDWORD_PTR = System.IntPtr;

	/// <summary>
	/// Wrapper for a menu system.
	/// </summary>
	public class Menu : IDisposable
	{
		#region Native functions -- exported from ogww32.dll

		[DllImport("ogww32.dll", EntryPoint = "CMenu_AppendMenuEntry",
			CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CMenu_AppendMenuEntry(IntPtr pMenuImp, uint uiMenuId,
			string wszText);

		[DllImport("ogww32.dll", EntryPoint = "CMenu_AppendMenuPopup",
			CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CMenu_AppendMenuPopup(IntPtr pMenuImp, IntPtr hMenu,
			string wszText);

		[DllImport("ogww32.dll", EntryPoint = "CMenu_AppendMenuSeparator",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CMenu_AppendMenuSeparator(IntPtr pMenuImp);

		[DllImport("ogww32.dll", EntryPoint = "CMenu_CheckMenuItem",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CMenu_CheckMenuItem(IntPtr pMenuImp, uint uiMenuItemId,
			bool bChecked);

		[DllImport("ogww32.dll", EntryPoint = "CMenu_CheckType",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CMenu_CheckType(IntPtr pMenuImp);

		[DllImport("ogww32.dll", EntryPoint = "CMenu_Construct",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CMenu_Construct(IntPtr pMainFrameImp);

		[DllImport("ogww32.dll", EntryPoint = "CMenu_DestructWeak",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CMenu_DestructWeak(IntPtr pMenuImp);

		/// <summary>
		/// Returns int rather than bool because the native result carries the previous state, or -1
		/// for an unknown item.
		/// </summary>
		[DllImport("ogww32.dll", EntryPoint = "CMenu_EnableMenuItem",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern int CMenu_EnableMenuItem(IntPtr pMenuImp, uint uiMenuItemId,
			uint uiEnableState);

		[DllImport("ogww32.dll", EntryPoint = "CMenu_GetHMenu",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CMenu_GetHMenu(IntPtr pMenuImp);

		[DllImport("ogww32.dll", EntryPoint = "CMenu_ModifyMenuEntryToOwnerdraw",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CMenu_ModifyMenuEntryToOwnerdraw(IntPtr pMenuImp,
			uint nMenuItemId);

		[DllImport("ogww32.dll", EntryPoint = "CMenu_SetMenuItemBitmaps",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CMenu_SetMenuItemBitmaps(IntPtr pMenuImp, uint uiMenuItemId,
			IntPtr hBitmapUnchecked, IntPtr hBitmapChecked);

		[DllImport("ogww32.dll", EntryPoint = "CMenu_SetMenuItemIcon",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CMenu_SetMenuItemIcon(IntPtr pMenuImp, uint uiMenuItemId,
			IntPtr hIcon, IntPtr hDisabledIcon);

		#endregion

		#region Common functions


		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor, initializing the object to NULL.
		/// </summary>
		protected Menu() {
			_pMenuImp = IntPtr.Zero;
		}


		/// <summary>
		/// Wrapper constructor FOR INTERNAL USE ONLY!
		/// </summary>
		/// <param name="oMainFrame">Main frame the new native menu belongs to.</param>
		protected Menu(MainFrame oMainFrame)
		{
			// A null frame is rejected before GetWeakImp is dereferenced, so the caller gets an
			// ArgumentException rather than a NullReferenceException.
			if (oMainFrame == null)
				throw new System.ArgumentException(
					"Menu::Menu() Argument 'oMainFrame' must not be NULL!");

			// The result of CMenu_Construct is not checked; if it is zero, later members throw
			// MemberAccessException.
			_pMenuImp = CMenu_Construct(oMainFrame.GetWeakImp());
		}


		#endregion

		#region Public member functions

		/// <summary>
		/// Construct a new instance taking ownership of the native implementation passed
		/// as argument.
		/// </summary>
		/// <param name="pMenuImp"><para>Native implementation of a 'Menu' instance,
		/// must not be NULL!</para></param>
		/// <returns>Newly create wrapper instance.</returns>
		public static Menu Attach(IntPtr pMenuImp)
		{
			if (pMenuImp == IntPtr.Zero)
				throw new System.ArgumentException(
					"Menu::Attach() Argument 'pMenuImp' must not be NULL!");

			// Uses the protected default constructor and then sets the pointer, so CMenu_CheckType
			// is never called here; call CheckType to check the pointer.
			return new Menu() { _pMenuImp = pMenuImp } ;
		}


		/// <summary>
		/// Create a weak wrapper around a native 'Menu' instance.
		/// </summary>
		/// <returns>
		/// <para>An instance of the 'Menu' type.</para>
		/// </returns>
		public static Menu ConstructWeakMenu(MainFrame oMainFrame)
		{
			// A null oMainFrame reaches the constructor, which throws ArgumentException.
			return new Menu(oMainFrame);
		}


		/// <summary>
		/// Add an regular entry to the menu structure.
		/// </summary>
		/// <param name="uiMenuId">
		/// <para>Unique ID to associate with the entry.</para>
		/// </param>
		/// <param name="wszText">
		/// <para>Test to associate with the entry.</para>
		/// </param>
		/// <returns>
		/// <para>'TRUE' if successful, 'FALSE' in case of an error.</para>
		/// </returns>
		public bool AppendMenuEntry(uint uiMenuId, string wszText)
		{
			if (_pMenuImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Menu::AppendMenuEntry() Member '_pMenuImp' must not be NULL!");
	
			return CMenu_AppendMenuEntry(_pMenuImp, uiMenuId, wszText);
		}


		/// <summary>
		/// Add a popup menu to this menu.
		/// </summary>
		/// <param name="hMenu">
		/// <para>Handle of popup menu to add to this menu.</para>
		/// </param>
		/// <param name="wszText">
		/// <para>Test to associate with the entry.</para>
		/// </param>
		/// <returns>
		/// <para>'TRUE' if successful, 'FALSE' in case of an error.</para>
		/// </returns>
		public bool AppendMenuPopup(IntPtr hMenu, string wszText)
		{
			if (_pMenuImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Menu::AppendMenuPopup() Member '_pMenuImp' must not be NULL!");
	
			// hMenu is passed on unchecked; a zero handle is reported by the native result.
			return CMenu_AppendMenuPopup(_pMenuImp, hMenu, wszText);
		}


		/// <summary>
		/// Add a separator to the menu structure.
		/// </summary>
		/// <returns>
		/// <para>'TRUE' if successful, 'FALSE' in case of an error.</para>
		/// </returns>
		public bool AppendMenuSeparator()
		{
			if (_pMenuImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Menu::AppendMenuSeparator() Member '_pMenuImp' must not be NULL!");
	
			return CMenu_AppendMenuSeparator(_pMenuImp);
		}


		/// <summary>
		/// Check or uncheck menu item with the given ID.
		/// </summary>
		/// <param name="uiMenuItemId">
		/// <para>Menu ID to test for.</para>
		/// </param>
		/// <param name="bChecked">
		///	<para>Passing 'true' checkes the menu item, 'false' unchecked the item.</para>
		///	</param>
		///	<returns>
		/// <para>'TRUE' if successful, 'FALSE' in case of an error.</para>
		/// </returns>
		public bool CheckMenuItem(uint uiMenuItemId, bool bChecked)
		{
			if (_pMenuImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Menu::CheckMenuItem() Member '_pMenuImp' must not be NULL!");

			return CMenu_CheckMenuItem(_pMenuImp, uiMenuItemId, bChecked);
		}


		/// <summary>
		/// Check if internal pointer points to a native 'Menu' instance.
		/// </summary>
		/// <returns><para>'true' in case of success, 'false' otherwise.</para></returns>
		public bool CheckType()
		{
			if (_pMenuImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Menu::CheckType() Member '_pMenuImp' must not be NULL!");
	
			return CMenu_CheckType(_pMenuImp);
		}


		/// <summary>
		/// IDisposable.Dispose() implementation.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Enable or disable the given menu item.
		/// </summary>
		/// <param name="uiMenuItemId">
		/// <para>Menu ID to test for.</para>
		/// </param>
		/// <param name="uiEnableState">
		///	<para>Passing 'Menu.EnableStates.ENABLED' enables the menu item,
		///	'Menu.EnableStates.DISABLED' disables the item.</para>
		///	</param>
		///	<returns>
		/// <para>The return value specifies the previous state of the menu item
		/// ('ENABLED' or 'DISABLED'). If the menu item does not exist, the return value
		/// is -1.</para>
		/// </returns>
		public int EnableMenuItem(uint uiMenuItemId, uint uiEnableState)
		{
			if (_pMenuImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Menu::EnableMenuItem() Member '_pMenuImp' must not be NULL!");

			// The result is returned as-is: the previous state of the item, or -1 when no item has
			// that ID.
			return CMenu_EnableMenuItem(_pMenuImp, uiMenuItemId, uiEnableState);
		}


		/// <summary>
		/// Return the menu's native handle.
		/// </summary>
		/// <returns>
		/// <para>Native handle of the menu.</para>
		/// </returns>
		public IntPtr GetHandle()
		{
			if (_pMenuImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Menu::GetHandle() Member '_pMenuImp' must not be NULL!");
	
			return CMenu_GetHMenu(_pMenuImp);
		}


		/// <summary>
		/// Return the pointer to the wrapped native MENU instance.
		/// </summary>
		/// <returns>
		/// <para>The pointer to the the native MENU instance.</para>
		/// </returns>
		public IntPtr GetWeakImp()
		{
			// Returns IntPtr.Zero after Dispose instead of throwing.
			return _pMenuImp;
		}


		/// <summary>
		/// Modifies the specified menu item to be drawn by the menu's owner - the 'Owner' is
		/// supposed to draw the item <b>before</b> using the standard window procedure.
		/// </summary>
		/// <param name="nMenuItemId">ID of the menu item.</param>
		/// <returns>TRUE in case of success, FALSE if an error occured.</returns>
		public bool ModifyMenuEntryToOwnerdraw(uint nMenuItemId)
		{
			if (_pMenuImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Menu::ModifyMenuEntryToOwnerdraw() Member '_pMenuImp' must not be NULL!");

			return CMenu_ModifyMenuEntryToOwnerdraw(_pMenuImp, nMenuItemId);
		}


		/// <summary>
		/// Set the specified menu item to a customized checkmark.
		/// </summary>
		/// <param name="uiMenuItemId">Menu item ID.</param>
		/// <param name="hBitmapUnchecked">Unchecked Win32 bitmap, may be NULL.</param>
		/// <param name="hBitmapChecked">Checked Win32 bitmap, may be NULL.</param>
		/// <returns>TRUE in case of success, FALSE if an error occured.</returns>
		public bool SetMenuItemBitmaps(uint uiMenuItemId, IntPtr hBitmapUnchecked,
			IntPtr hBitmapChecked)
		{
			if (_pMenuImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Menu::SetMenuItemBitmaps() Member '_pMenuImp' must not be NULL!");

			return CMenu_SetMenuItemBitmaps(_pMenuImp, uiMenuItemId, hBitmapUnchecked,
				hBitmapChecked);
		}


		/// <summary>
		/// Associate the given Win32 icon with the menu item.
		/// </summary>
		/// <param name="uiMenuItemId">ID of the menu item.</param>
		/// <param name="hIcon">Win32 icon handle.</param>
		/// <param name="hDisabledIcon"><para>Win32 icon handle of the disabled icon.</para>
		/// </param>
		/// <returns>TRUE in case of success, FALSE if an error occured.</returns>
		public bool SetMenuItemIcon(uint uiMenuItemId, IntPtr hIcon, IntPtr hDisabledIcon)
		{
			if (_pMenuImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Menu::SetMenuItemIcon() Member '_pMenuImp' must not be NULL!");
	
			return CMenu_SetMenuItemIcon(_pMenuImp, uiMenuItemId, hIcon, hDisabledIcon);
		}


		/// <summary>
		/// Associate the given Win32 icon with the menu item.
		/// </summary>
		/// <param name="uiMenuItemId">ID of the menu item.</param>
		/// <param name="hIcon">Win32 icon handle.</param>
		/// <returns>TRUE in case of success, FALSE if an error occured.</returns>
		public bool SetMenuItemIcon(uint uiMenuItemId, IntPtr hIcon)
		{
			if (_pMenuImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"Menu::SetMenuItemIcon() Member '_pMenuImp' must not be NULL!");
	
			// Zero is passed for the disabled icon, so only hIcon is associated with the item.
			return CMenu_SetMenuItemIcon(_pMenuImp, uiMenuItemId, hIcon, IntPtr.Zero);
		}


		#endregion

		#region Protected and private member functions/data

		/// <summary>
		/// Protected so derived menus can set the pointer after using the default constructor.
		/// </summary>
		protected IntPtr _pMenuImp = IntPtr.Zero;

		private bool _bDisposed = false;


		/// <summary>
		/// Standard IDisposable.Dispose() implementation pattern.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			if (_bDisposed == false)
			{
				if (bDisposing == true)
				{
					;
				}

				// Dispose unmanaged resources ...
				if (_pMenuImp != IntPtr.Zero)
				{
					// Unlike Wnd and MenuBar there is no ownership flag: every non-zero pointer,
					// including one given to Attach, is destructed on Dispose.
					if (CMenu_DestructWeak(_pMenuImp) == true)
						CConsole.WriteMessage("The 'Menu' instance has been disposed " +
							"successfully.\n");
					else
						CConsole.WriteMessage("Error disposing 'Menu' instance.\n");

					// Cleared even on failure so Dispose never calls the native destructor twice
					// on one object.
					_pMenuImp = IntPtr.Zero;
				}

				_bDisposed = true;
			}
		}


		#endregion
	}
}
