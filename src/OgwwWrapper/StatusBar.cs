/*
 * Wraps a native status bar object exported by ogww32.dll, keeping only its pointer in managed
 * code. The public constructor rejects a zero pointer and any object that fails the native type
 * check. CheckType, GetText and SetText each throw MemberAccessException when the pointer is zero
 * and otherwise forward to a Cdecl export, passing text as UTF-16. Dispose releases the native
 * object at most once, reports the outcome on the console and zeroes the pointer, so those later
 * calls throw.
 */
using System;

namespace OgwwWrapper
{
    public class StatusBar : IDisposable
    {
        #region Static Functions

        /// <summary>
        /// The bool result is marshaled as a 4-byte Win32 BOOL by default, so any nonzero native
        /// value reads as true.
        /// </summary>
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CStatusBar_CheckType",
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern bool CStatusBar_CheckType (IntPtr pStatusBarImp);
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CStatusBar_DestructWeak",
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern bool CStatusBar_DestructWeak (IntPtr pStatusBarImp);
        /// <summary>
        /// A string return makes the marshaler copy the native UTF-16 text into a managed string
        /// and free the native buffer with CoTaskMemFree.
        /// </summary>
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CStatusBar_GetCoText",
                                                   CharSet = System.Runtime.InteropServices.CharSet.Unicode,
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern string CStatusBar_GetText (IntPtr pStatusBarImp, int iPartIndex);
        /// <summary>
        /// CharSet.Unicode passes wszText as a UTF-16 pointer; a null string reaches the native
        /// side as a null pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CStatusBar_SetText",
                                                   CharSet = System.Runtime.InteropServices.CharSet.Unicode,
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern void CStatusBar_SetText (IntPtr pStatusBarImp, int iPartIndex, string wszText);

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves _pStatusBarImp at IntPtr.Zero; a derived class must set it before any member
        /// call, or that call throws.
        /// </summary>
        protected StatusBar ()
        {
        }

        /// <summary>
        /// The zero test runs before the type check so the native export never receives a null
        /// pointer.
        /// </summary>
        public StatusBar (IntPtr pStatusBarImp)
        {
            // - Throw exception if 'pStatusBarImp' is NULL
            if (pStatusBarImp == IntPtr.Zero)
            {
                throw (new ArgumentException ("StatusBar::StatusBar() Argument 'pStatusBarImp' must not be NULL!"));
            }
            // - Throw exception if referenced object is not of appropriate type
            if (!CStatusBar_CheckType (pStatusBarImp))
            {
                throw (new ArgumentException ("StatusBar::StatusBar() Argument 'pStatusBarImp' must be of type 'StatusBar'!"));
            }

            _pStatusBarImp = pStatusBarImp;
        }

        #endregion

        #region Members

        /// <summary>
        /// Zero marks that no native object is held: the starting value and the value after
        /// Dispose.
        /// </summary>
        protected IntPtr _pStatusBarImp = IntPtr.Zero;

        private bool _bDisposed = false;

        #endregion

        #region Member Functions

        public bool CheckType ()
        {
            // - Throw exception if
            if (_pStatusBarImp == IntPtr.Zero)
            {
                throw (new System.MemberAccessException ("StatusBar::CheckType() Member '_pStatusBarImp' must not be NULL!"));
            }
            return (CStatusBar_CheckType (_pStatusBarImp));
        }
        /// <summary>
        /// iPartIndex is forwarded with no range check, the same as in SetText.
        /// </summary>
        public string GetText (int iPartIndex)
        {
            // - Throw exception if
            if (_pStatusBarImp == IntPtr.Zero)
            {
                throw (new System.MemberAccessException ("StatusBar::GetText() Member '_pStatusBarImp' must not be NULL!"));
            }
            return (CStatusBar_GetText (_pStatusBarImp, iPartIndex));
        }
        public void SetText (int iPartIndex, string wszText)
        {
            // - Throw exception if
            if (_pStatusBarImp == IntPtr.Zero)
            {
                throw (new System.MemberAccessException ("StatusBar::SetText() Member '_pStatusBarImp' must not be NULL!"));
            }

            CStatusBar_SetText (_pStatusBarImp, iPartIndex, wszText);
        }


        #endregion

        #region System.IDisposable Member Functions

        public void Dispose ()
        {
            Dispose (true);
            // Tells the GC not to run a finalizer for this object, since its cleanup has already
            // happened.
            GC.SuppressFinalize (this);
        }

        /// <summary>
        /// Returns the raw pointer without the zero check, so after Dispose it returns IntPtr.Zero
        /// instead of throwing.
        /// </summary>
        public IntPtr GetWeakImp ()
        {
            return (_pStatusBarImp);
        }
        /// <summary>
        /// The _bDisposed guard makes a second call a no-op, so the native release and its console
        /// message happen once; bDisposing only selects the empty managed branch.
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
                if (_pStatusBarImp != IntPtr.Zero)
                {
                    // The bool result only chooses which console message is written; the pointer
                    // is cleared on both paths.
                    if (CStatusBar_DestructWeak (_pStatusBarImp))
                    {
                        CConsole.WriteMessage ("The 'StatusBar' instance has been disposed successfully.\n");
                    }
                    else
                    {
                        CConsole.WriteMessage ("Error disposing 'StatusBar' instance.\n");
                    }

                    // Clearing the pointer even when release reports failure means later member
                    // calls throw rather than touch the native object again.
                    _pStatusBarImp = IntPtr.Zero;
                }

                _bDisposed = true;
            }
        }

        #endregion
    }
}
