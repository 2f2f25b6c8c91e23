/*
 * Wraps a native shortcut menu from ogww32.dll that is created for a MainFrame receiver. The
 * protected constructor takes the receiver's weak native pointer and builds the menu from it, and
 * the public factory always produces an owning wrapper. Callers append entries, popups and
 * separators, check or enable items by id, and then call Track to show the menu at a point. Each
 * method checks the inherited pointer before forwarding it. Dispose destructs the native menu only
 * when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{
    public class ShortcutMenu : Wnd
    {
        /// <summary>
        /// Creates no native menu, so the pointer stays as the base parameterless constructor sets
        /// it.
        /// </summary>
        protected ShortcutMenu()
        {
        }


		
        /// <summary>
        /// Sets the inherited pointer and ownership flag directly rather than through a base
        /// constructor with arguments. A null receiver throws before any native call is made. The
        /// creation result is not checked.
        /// </summary>
        protected ShortcutMenu(MainFrame oWeakReceiver, bool bHoldsImpAsUnique)
        {
            if (oWeakReceiver == null)
            {
                throw new ArgumentException("ShortcutMenu::ShortcutMenu() Argument 'oWeakReceiver' must not be NULL!");
            }
					
            // The native menu is built from the receiver's weak pointer, obtained with GetWeakImp,
            // not from a window handle.
            _pGenericWindowImp = CShortcutMenu_CreateShortcutMenu(oWeakReceiver.GetWeakImp());
            _bHoldsImpAsUnique = bHoldsImpAsUnique;
        }



			
        /// <summary>
        /// The only public factory, and it always passes true, so Dispose calls
        /// CShortcutMenu_Destruct. The null check repeats the constructor's so that the exception
        /// names this method.
        /// </summary>
        public static ShortcutMenu ConstructUniqueShortcutMenu(MainFrame oWeakReceiver)
        {
            if (oWeakReceiver == null)
            {
                throw new ArgumentException("ShortcutMenu::ConstructUniqueShortcutMenu() Parameter 'oWeakReceiver' must not be NULL!");
            }
					
            return new ShortcutMenu(oWeakReceiver, true);						
        }
			
			
			
        /// <summary>
        /// uiMenuItemId is the same id that CheckMenuItem and EnableMenuItem later take to address
        /// this entry.
        /// </summary>
        public bool AppendMenuEntry(uint uiMenuItemId, string wszText)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("ShortcutMenu::AppendMenuEntry() Member '_pGenericWindowImp' must not be NULL!");
            }
					
            return CShortcutMenu_AppendMenuEntry(_pGenericWindowImp, uiMenuItemId, wszText);
        }



        /// <summary>
        /// hMenu is a raw menu handle appended under the label wszText. It is forwarded without any
        /// check.
        /// </summary>
        public bool AppendMenuPopup(IntPtr hMenu, string wszText)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("ShortcutMenu::AppendMenuPopup() Member '_pGenericWindowImp' must not be NULL!");
            }
					
            return CShortcutMenu_AppendMenuPopup(_pGenericWindowImp, hMenu, wszText);
        }
			
			
			
        public bool AppendMenuSeparator()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("ShortcutMenu::AppendMenuSeparator() Member '_pGenericWindowImp' must not be NULL!");
            }
					
            return CShortcutMenu_AppendMenuSeparator(_pGenericWindowImp);
        }



        /// <summary>
        /// bChecked is passed through, and the native success result is returned.
        /// </summary>
        public bool CheckMenuItem(uint uiMenuItemId, bool bChecked)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("ShortcutMenu::CheckMenuItem() Member '_pGenericWindowImp' must not be NULL!");
            }
					
            return CShortcutMenu_CheckMenuItem(_pGenericWindowImp, uiMenuItemId, bChecked);
        }


			
        public bool CheckType()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("ShortcutMenu::CheckType() Member '_pGenericWindowImp' must not be NULL!");
            }
					
            return CShortcutMenu_CheckType(_pGenericWindowImp);
        }



        /// <summary>
        /// Unlike the other operations this returns int, and the native value is passed back
        /// unchanged. uiEnableState is forwarded without validation.
        /// </summary>
        public int EnableMenuItem(uint uiMenuItemId, uint uiEnableState)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("ShortcutMenu::EnableMenuItem() Member '_pGenericWindowImp' must not be NULL!");
            }
					
            return CShortcutMenu_EnableMenuItem(_pGenericWindowImp, uiMenuItemId, uiEnableState);
        }



        /// <summary>
        /// The handle is not cached, so each call asks the native object for it again.
        /// </summary>
        public IntPtr GetHShortcutMenu()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("ShortcutMenu::GetHShortcutMenu() Member '_pGenericWindowImp' must not be NULL!");
            }
					
            return CShortcutMenu_GetHShortcutMenu(_pGenericWindowImp);
        }



        /// <summary>
        /// uiFlags and the POINT (passed by value) are forwarded unchanged, and the native uint
        /// result is returned as-is.
        /// </summary>
        public uint Track(uint uiFlags, POINT ptPosition)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("ShortcutMenu::Track() Member '_pGenericWindowImp' must not be NULL!");
            }
					
            return CShortcutMenu_Track(_pGenericWindowImp, uiFlags, ptPosition);
        }

		
        /// <summary>
        /// Every import uses Cdecl, and text parameters are marshalled as UTF-16 LPWStr.
        /// </summary>
        [DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
        unsafe private static extern bool CShortcutMenu_AppendMenuEntry(IntPtr pShortcutMenuImp, uint uiMenuItemId, [MarshalAs(UnmanagedType.LPWStr)]string wszText);
        [DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
        unsafe private static extern bool CShortcutMenu_AppendMenuPopup(IntPtr pShortcutMenuImp, IntPtr hMenu, [MarshalAs(UnmanagedType.LPWStr)]string wszText);
        [DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
        unsafe private static extern bool CShortcutMenu_AppendMenuSeparator(IntPtr pShortcutMenuImp);
        [DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
        unsafe private static extern bool CShortcutMenu_CheckMenuItem(IntPtr pShortcutMenuImp, uint uiMenuItemId, bool bChecked);
        [DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
        unsafe private static extern bool CShortcutMenu_CheckType(IntPtr pShortcutMenuImp);
        [DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
        unsafe private static extern IntPtr CShortcutMenu_CreateShortcutMenu(IntPtr pWeakReceiver);
        [DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
        unsafe private static extern bool CShortcutMenu_Destruct(IntPtr pShortcutMenuImp);
        [DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
        unsafe private static extern int CShortcutMenu_EnableMenuItem(IntPtr pShortcutMenuImp, uint uiMenuItemId, uint uiEnableState);
        [DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
        unsafe private static extern IntPtr CShortcutMenu_GetHShortcutMenu(IntPtr pShortcutMenuImp);
        [DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
        unsafe private static extern uint CShortcutMenu_Track(IntPtr pShortcutMenuImp, uint uiFlags, POINT ptPosition);



        /// <summary>
        /// Runs at most once, guarded by _bDisposed. An owning wrapper with a non-zero pointer
        /// calls CShortcutMenu_Destruct and only logs the outcome. Every path zeroes the pointer,
        /// so later calls throw MemberAccessException.
        /// </summary>
        unsafe protected override void Dispose(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    // dispose the managed resources
                }

                if (_pGenericWindowImp != IntPtr.Zero && _bHoldsImpAsUnique)
                {
                    if (CShortcutMenu_Destruct(_pGenericWindowImp))
                    {
                        CConsole.WriteMessage("The 'ShortcutMenu' instance has been disposed successfully.\n");
                    }
                    else
                    {
                        CConsole.WriteMessage("Error disposing 'ShortcutMenu' instance.\n");
                    }
						
                    // set pointer to null!!
                    _pGenericWindowImp = IntPtr.Zero;
                }
                else
                {
                    _pGenericWindowImp = IntPtr.Zero;
                }

                _bDisposed = true;
            }
        } // Dispose()	
    } // class ShortcutMenu
} // namespace OgwwWrapper
