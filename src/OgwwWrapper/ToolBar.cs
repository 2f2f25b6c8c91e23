/*
 * Wraps a native toolbar object exported by ogww32.dll through a stored pointer. The public
 * constructor accepts a pointer only if it is nonzero and passes the native type check. Each
 * button method, CheckType and Show first throw MemberAccessException on a zero pointer, then
 * convert arguments to native widths and call the matching Cdecl export. Buttons are addressed by
 * a uint command ID given to AddButton and reused by CheckButton, EnableButton and
 * SetButtonToolTip. Dispose releases the native object once, logs the result and clears the
 * pointer, so those members throw afterwards.
 */
using System;

namespace OgwwWrapper
{
    public class ToolBar : IDisposable
    {
        #region Static Functions

        /// <summary>
        /// The byte and ushort parameters carry the narrowed state and style values; each bool is
        /// marshaled as a 4-byte Win32 BOOL and wszText as a UTF-16 pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CToolBar_AddButton",
                                                   CharSet = System.Runtime.InteropServices.CharSet.Unicode,
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern uint CToolBar_AddButton (IntPtr pToolBarImp, IntPtr hbmpDDBImage, IntPtr hbmpDDBMask, uint uiCommandID, byte byState, ushort wStyle, string wszText, bool bPrependSeparator, bool bAlreadyShown);
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CToolBar_CheckButton",
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern void CToolBar_CheckButton (IntPtr pToolBarImp, uint uiCommandID, bool bChecked);
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CToolBar_CheckType",
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern bool CToolBar_CheckType (IntPtr pToolBarImp);
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CToolBar_DestructWeak",
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern bool CToolBar_DestructWeak (IntPtr pToolBarImp);
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CToolBar_EnableButton",
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern void CToolBar_EnableButton (IntPtr pToolBarImp, uint uiCommandID, bool bEnabled);
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CToolBar_SetButtonToolTip",
                                                   CharSet = System.Runtime.InteropServices.CharSet.Unicode,
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern void CToolBar_SetButtonToolTip (IntPtr pToolBarImp, uint uiCommandID, string wszText);
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CToolBar_Show",
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern IntPtr CToolBar_Show (IntPtr pToolBarImp);

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves _pToolBarImp at IntPtr.Zero; a derived class must assign it before calling any
        /// member, or each call throws MemberAccessException.
        /// </summary>
        protected ToolBar ()
        {
        }

        /// <summary>
        /// The zero test precedes the type check so the native export never receives a null
        /// pointer.
        /// </summary>
        public ToolBar (IntPtr pToolBarImp)
        {
            // - Throw exception if 'pToolBarImp' is NULL
            if (pToolBarImp == IntPtr.Zero)
            {
                throw (new ArgumentException ("ToolBar::ToolBar() Argument 'pToolBarImp' must not be NULL!"));
            }
            // - Throw exception if referenced object is not of appropriate type
            if (!CToolBar_CheckType (pToolBarImp))
            {
                throw (new ArgumentException ("ToolBar::ToolBar() Argument 'pToolBarImp' must be of type 'ToolBar'!"));
            }

            _pToolBarImp = pToolBarImp;
        }

        #endregion
        
        #region Members

        /// <summary>
        /// Zero means no native object is held; it is the starting value and the value after
        /// Dispose.
        /// </summary>
        protected IntPtr _pToolBarImp = IntPtr.Zero;

        private bool _bDisposed = false;

        #endregion

        #region Member Functions

        /// <summary>
        /// The two bitmap handles and the other arguments are passed through unchanged; only the
        /// state and style enums are narrowed before the call, and the native uint result is
        /// returned as is.
        /// </summary>
        public uint AddButton (IntPtr hbmpDDBImage, IntPtr hbmpDDBMask, uint uiCommandID, Win32.TBSTATE byState, Win32.TBSTYLE wStyle, string wszText = "", bool bPrependSeparator = false, bool bAlreadyShown = false)
        {
            // - Throw exception if
            if (_pToolBarImp == IntPtr.Zero)
            {
                throw (new System.MemberAccessException ("ToolBar::AddButton() Member '_pToolBarImp' must not be NULL!"));
            }
            // The casts keep only the low 8 and 16 bits of the enum values, so a state of 0x104
            // would reach the native side as 0x04.
            return (CToolBar_AddButton (_pToolBarImp, hbmpDDBImage, hbmpDDBMask, uiCommandID, (byte) byState, (ushort) wStyle, wszText, bPrependSeparator, bAlreadyShown));
        }
        /// <summary>
        /// uiCommandID should be one already given to AddButton; it is forwarded without any lookup
        /// here.
        /// </summary>
        public void CheckButton (uint uiCommandID, bool bChecked)
        {
            // - Throw exception if
            if (_pToolBarImp == IntPtr.Zero)
            {
                throw (new System.MemberAccessException ("ToolBar::CheckButton() Member '_pToolBarImp' must not be NULL!"));
            }

            CToolBar_CheckButton (_pToolBarImp, uiCommandID, bChecked);
        }
        public bool CheckType ()
        {
            // - Throw exception if
            if (_pToolBarImp == IntPtr.Zero)
            {
                throw (new System.MemberAccessException ("ToolBar::CheckType() Member '_pToolBarImp' must not be NULL!"));
            }
            return (CToolBar_CheckType (_pToolBarImp));
        }
        /// <summary>
        /// Like CheckButton, this forwards the command ID and flag without checking that such a
        /// button exists.
        /// </summary>
        public void EnableButton (uint uiCommandID, bool bEnabled)
        {
            // - Throw exception if
            if (_pToolBarImp == IntPtr.Zero)
            {
                throw (new System.MemberAccessException ("ToolBar::EnableButton() Member '_pToolBarImp' must not be NULL!"));
            }

            CToolBar_EnableButton (_pToolBarImp, uiCommandID, bEnabled);
        }
        /// <summary>
        /// The tooltip text is marshaled as UTF-16; a null string is passed as a null pointer.
        /// </summary>
        public void SetButtonToolTip (uint uiCommandID, string wszText)
        {
            // - Throw exception if
            if (_pToolBarImp == IntPtr.Zero)
            {
                throw (new System.MemberAccessException ("ToolBar::SetButtonToolTip() Member '_pToolBarImp' must not be NULL!"));
            }

            CToolBar_SetButtonToolTip (_pToolBarImp, uiCommandID, wszText);
        }
        /// <summary>
        /// The native handle is returned unchanged, with no zero check.
        /// </summary>
        public IntPtr Show ()
        {
            // - Throw exception if
            if (_pToolBarImp == IntPtr.Zero)
            {
                throw (new System.MemberAccessException ("ToolBar::Show() Member '_pToolBarImp' must not be NULL!"));
            }

            return (CToolBar_Show (_pToolBarImp));
        }


        #endregion

        #region System.IDisposable Member Functions

        public void Dispose ()
        {
            Dispose (true);
            // Tells the GC to skip the finalizer, since cleanup has already happened.
            GC.SuppressFinalize (this);
        }

        /// <summary>
        /// Returns the raw pointer without the zero check, so after Dispose it yields IntPtr.Zero
        /// instead of throwing.
        /// </summary>
        public IntPtr GetWeakImp ()
        {
            return (_pToolBarImp);
        }
        /// <summary>
        /// _bDisposed makes this run at most once; bDisposing only selects the empty managed
        /// branch, so both paths release in the same way.
        /// </summary>
        protected virtual void Dispose (bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    // NOTE: Dispose managed resources when supplied 'bDisposing' flag
                }
                // - Dispose unmanaged resources
                if (_pToolBarImp != IntPtr.Zero)
                {
                    // The bool result only chooses which console message is written; the pointer
                    // is cleared either way.
                    if (CToolBar_DestructWeak (_pToolBarImp))
                    {
                        CConsole.WriteMessage ("The 'ToolBar' instance has been disposed successfully.\n");
                    }
                    else
                    {
                        CConsole.WriteMessage ("Error disposing 'ToolBar' instance.\n");
                    }

                    // Zeroing the pointer makes every later member call throw instead of passing
                    // the released native object to the DLL.
                    _pToolBarImp = IntPtr.Zero;
                }

                _bDisposed = true;
            }
        }

        #endregion
    }
}
