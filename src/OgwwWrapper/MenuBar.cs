using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{
	using LPDWORD = System.IntPtr;
	using LPDWORD_PTR = System.IntPtr;

	/// <summary>
	/// Wrapper class for a menu bar.
	/// </summary>
	public class MenuBar : IDisposable
	{
		#region Native functions -- exported from ogww32.dll

		[DllImport("ogww32.dll", EntryPoint = "CMenuBar_AppendEntry",
			CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CMenuBar_AppendEntry(IntPtr pMenuBarImp, uint uiMenuId,
			string wszText);

		[DllImport("ogww32.dll", EntryPoint = "CMenuBar_AppendMenu",
			CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CMenuBar_AppendMenu(IntPtr pMenuBarImp, IntPtr hMenu,
			string wszText);

		[DllImport("ogww32.dll", EntryPoint = "CMenuBar_CheckType",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CMenuBar_CheckType(IntPtr pMenuBarImp);

		[DllImport("ogww32.dll", EntryPoint = "CMenuBar_DestructWeak",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern bool CMenuBar_DestructWeak(IntPtr pMenuBarImp);

		[DllImport("ogww32.dll", EntryPoint = "CMenuBar_EnableMenuItem",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern int CMenuBar_EnableMenuItem(IntPtr pMenuBarImp, uint uiMenuId,
			uint uiEnableState);

		[DllImport("ogww32.dll", EntryPoint = "CMenuBar_GetHMenuBar",
			CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CMenuBar_GetHMenuBar(IntPtr pMenuBarImp);

		#endregion

		#region Constructors

		/// <summary>
		/// General constructor performing basic initialization stuff.
		/// <para>At the current state of the OGWW library the 'MenuBar' wrapper does not
		/// support a weak constructor, hence this constructor is declared 'protected'.</para>
		/// </summary>
		protected MenuBar() {
			// Leaves _pMenuBarImp zero, so every member but GetWeakImp throws until a derived
			// class assigns it.
			;
		}


		/// <summary>
		/// Specialized constructor allowing to specifiy of an native 'MenuBar' instance.
		/// </summary>
		/// <param name="pMenuBarImp">
		/// <para>Pointer to a native 'MenuBar' instance, must not be NULL.</para>
		/// </param>
		protected MenuBar(IntPtr pMenuBarImp, bool bHoldsImpAsUnique)
		{
			// Only a zero pointer is rejected; unlike Wnd, the native type is not checked here, so
			// call CheckType to verify it.
			if (pMenuBarImp == IntPtr.Zero)
				throw new System.ArgumentException(
					"MenuBar::MenuBar() Argument 'pMenuBarImp' must not be NULL!");

			_pMenuBarImp = pMenuBarImp;
			_bHoldsImpAsUnique = bHoldsImpAsUnique;
		}


		#endregion

		#region Public member functions

		/// <summary>
		/// Attach a native 'MenuBar' instance to a new 'MenuBar' object.
		/// </summary>
		/// <param name="pMenuBarImp">
		/// <para>Pointer to native 'MenuBar' instance.</para>
		/// </param>
		/// <returns>Newly created MenuBar instance.</returns>
		public static MenuBar Attach(IntPtr pMenuBarImp)
		{
			// Always non-owning: Dispose on this wrapper never calls CMenuBar_DestructWeak. A zero
			// pointer throws ArgumentException from the constructor.
			return new MenuBar(pMenuBarImp, false);
		}
		

		/// <summary>
		/// Append a menu entry to the bottom of the menu bar.
		/// </summary>
		/// <param name="uiMenuId">
		/// <para>Positive menu ID to give to the new menu entry.</para>
		/// </param>
		/// <param name="wszText">
		/// <para>Caption to give to the new menu bar entry.</para>
		/// </param>
		/// <returns>
		/// <para>'TRUE' if successful, 'FALSE' in case of an error.</para>
		/// </returns>
		public bool AppendEntry(uint uiMenuId, string wszText)
		{
			if (_pMenuBarImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"MenuBar::AppendEntry() Member '_pMenuBarImp' must not be NULL!");
	
			return CMenuBar_AppendEntry(_pMenuBarImp, uiMenuId, wszText);
		}


		/// <summary>
		/// Appends a new item to the bottom of a menu bar.
		/// If an item is appended to an existing menu bar,
		/// the width of the menu bar is adjusted.
		/// </summary>
		/// <param name="hMenu">
		/// <para>Native menu handle.</para>
		/// </param>
		/// <param name="wszText">
		/// <para>Menu item content.</para></param>
		/// <returns>
		/// Returns TRUE if successful, or FALSE otherwise.
		/// </returns>
		public bool AppendMenu(IntPtr hMenu, string wszText)
		{
			if (_pMenuBarImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"MenuBar::AppendMenu() Member '_pMenuBarImp' must not be NULL!");

			return CMenuBar_AppendMenu(_pMenuBarImp, hMenu, wszText);
		}


		/// <summary>
		/// Test the native implementation for Ogww type.
		/// </summary>
		/// <returns>
		/// <para>'true' if native implementation is of the 'MenuBar' type, 'false' otherwise.</para>
		/// </returns>
		public bool CheckType()
		{
			if (_pMenuBarImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"MenuBar::CheckType() Member '_pMenuBarImp' must not be NULL!");
	
			return CMenuBar_CheckType(_pMenuBarImp);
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
		/// Enables or disables a menu item.
		/// </summary>
		/// <param name="uiMenuId">
		/// <para>Menu identifier of the menu item to be enabled or disabled.</para>
		/// </param>
		/// <param name="uiEnableState">
		/// <para>Indicates whether the menu item is enabled or disabled and how
		/// it is displayed, using any combination of the following values:</para>
		/// <para>  'Menu.EnableStates.DISABLED' - Disables the menu item and grays it so it
		///           cannot be selected.</para>
		/// <para>  'Menu.EnableStates.ENABLED' - Enables the menu item so it can be
		///           selected.</para>
		/// </param>
		/// <returns>
		/// <para>The return value specifies the previous state of the menu item
		/// ('ENABLED' or 'DISABLED'). If the menu item does not exist, the return value
		/// is -1.</para>
		///	</returns>
		public int EnableMenuItem(uint uiMenuId, uint uiEnableState)
		{
			if (_pMenuBarImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"MenuBar::EnableMenuItem() Member '_pMenuBarImp' must not be NULL!");

			// The result is returned as-is: the previous state of the item, or -1 when no item has
			// that ID.
			return CMenuBar_EnableMenuItem(_pMenuBarImp, uiMenuId, uiEnableState);
		}


		/// <summary>
		/// Return native API type handle.
		/// </summary>
		/// <returns>
		/// <para>The type handle held by the wrapper instance.</para>
		/// </returns>
		public IntPtr GetHMenuBar()
		{
			if (_pMenuBarImp == IntPtr.Zero)
				throw new System.MemberAccessException(
					"MenuBar::GetHMenuBar() Member '_pMenuBarImp' must not be NULL!");
	
			return CMenuBar_GetHMenuBar(_pMenuBarImp);
		}


		/// <summary>
		/// Get weak implementation held by wrapper.
		/// </summary>
		/// <returns>
		/// <para>Pointer to native 'MenuBar' instance or NULL.</para>
		/// </returns>
		public IntPtr GetWeakImp()
		{
			// Not guarded, so this returns IntPtr.Zero after Dispose or from the default
			// constructor.
			return _pMenuBarImp;
		}


		#endregion

		#region Protected and private member functions/data

		/// <summary>
		/// Only an owning wrapper calls CMenuBar_DestructWeak on Dispose; Attach always sets this
		/// false.
		/// </summary>
		protected bool _bHoldsImpAsUnique = false;
		protected IntPtr _pMenuBarImp = IntPtr.Zero;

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
				if ((_pMenuBarImp != IntPtr.Zero) && _bHoldsImpAsUnique)
				{
					// Failure is logged, not thrown, because Dispose must not raise.
					if (CMenuBar_DestructWeak(_pMenuBarImp))
						CConsole.WriteMessage("The 'MenuBar' instance has been disposed " +
							"successfully.\n");
					else
						CConsole.WriteMessage("Error disposing 'MenuBar' instance.\n");

					// Cleared only in the owning branch; a non-owning wrapper keeps its pointer,
					// so GetWeakImp still returns it after Dispose.
					_pMenuBarImp = IntPtr.Zero;
				}

				_bDisposed = true;
			}
		}


		#endregion
	}
}
