/*
 * Wraps a native rebar object exported by ogww32.dll behind a managed class that holds only its
 * pointer. The public constructor checks the pointer with the native type test before storing it.
 * CheckType, GetFistToolBar and Show each reject a zero pointer with MemberAccessException and
 * then forward to the matching Cdecl export. Dispose runs once, clears the pointer and writes a
 * console line, after which those members throw and GetWeakImp returns IntPtr.Zero.
 */
using System;

namespace OgwwWrapper
{
    public class ReBar : IDisposable
    {
        #region Static Functions

        /// <summary>
        /// With no MarshalAs attribute the bool result is marshaled as a 4-byte Win32 BOOL, so any
        /// nonzero native value reads as true.
        /// </summary>
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CReBar_CheckType",
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern bool CReBar_CheckType (IntPtr pReBarImp);
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CReBar_GetFistToolBar",
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern IntPtr CReBar_GetFistToolBar (IntPtr pReBarImp);
        [System.Runtime.InteropServices.DllImport ("ogww32.dll",
                                                   EntryPoint = "CReBar_Show",
                                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern IntPtr CReBar_Show (IntPtr pReBarImp);
        
        #endregion
        
        #region Constructors

        /// <summary>
        /// Leaves _pReBarImp at IntPtr.Zero, so a derived class must assign it before calling any
        /// member, or each call throws MemberAccessException.
        /// </summary>
        protected ReBar ()
        {
        }

        /// <summary>
        /// The zero test comes first so the native type check is never handed a null pointer.
        /// </summary>
        public ReBar (IntPtr pReBarImp)
        {
            // - Throw exception if 'pReBarImp' is NULL
            if (pReBarImp == IntPtr.Zero)
            {
                throw (new ArgumentException ("ReBar::ReBar() Argument 'pReBarImp' must not be NULL!"));
            }
            // - Throw exception if referenced object is not of appropriate type
            if (!CReBar_CheckType (pReBarImp))
            {
                throw (new ArgumentException ("ReBar::ReBar() Argument 'pReBarImp' must be of type 'ReBar'!"));
            }

            _pReBarImp = pReBarImp;
        }

        #endregion
        
        #region Static Wrapper Functions

        private static bool CReBar_DestructWeak  (IntPtr pReBarImp)
        {
            return (true);
        }

        #endregion

        #region Members

        /// <summary>
        /// Zero means no native object: it is the starting value and the value after Dispose, and
        /// every member method tests it before each native call.
        /// </summary>
        protected IntPtr _pReBarImp = IntPtr.Zero;

        private bool _bDisposed = false;

        #endregion
        
        #region Member Functions
        
        public bool CheckType ()
        {
            // - Throw exception if
            if (_pReBarImp == IntPtr.Zero)
            {
                throw (new System.MemberAccessException ("ReBar::CheckType() Member '_pReBarImp' must not be NULL!"));
            }
            return (CReBar_CheckType (_pReBarImp));
        }
        public IntPtr GetFistToolBar ()
        {
            // - Throw exception if
            if (_pReBarImp == IntPtr.Zero)
            {
                throw (new System.MemberAccessException ("ReBar::GetFistToolBar() Member '_pReBarImp' must not be NULL!"));
            }
            // The handle is returned as is, with no check or wrapping here; passing it to the
            // ToolBar constructor rejects zero or an object that fails the toolbar type check.
            return (CReBar_GetFistToolBar (_pReBarImp));
        }
        public IntPtr Show ()
        {
            // - Throw exception if
            if (_pReBarImp == IntPtr.Zero)
            {
                throw (new System.MemberAccessException ("ReBar::Show() Member '_pReBarImp' must not be NULL!"));
            }
            return (CReBar_Show (_pReBarImp));
        }

        #endregion
        
        #region System.IDisposable Member Functions
        
        public void Dispose ()
        {
            Dispose (true);
            // Called after cleanup so the GC does not later run a finalizer for an object already
            // released.
            GC.SuppressFinalize (this);
        }

        /// <summary>
        /// Skips the zero check, so after Dispose it yields IntPtr.Zero instead of throwing.
        /// </summary>
        public IntPtr GetWeakImp ()
        {
            return (_pReBarImp);
        }
        protected virtual void Dispose (bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    // NOTE: Dispose managed resources when supplied 'bDisposing' flag
                }
                // - Dispose unmanaged resources
                if (_pReBarImp != IntPtr.Zero)
                {
                    if (CReBar_DestructWeak (_pReBarImp))
                    {
                        CConsole.WriteMessage ("The 'ReBar' instance has been disposed successfully.\n");
                    }
                    else
                    {
                        CConsole.WriteMessage ("Error disposing 'ReBar' instance.\n");
                    }

                    // Clearing the pointer makes each later member call throw instead of reaching
                    // the released native object.
                    _pReBarImp = IntPtr.Zero;
                }

                _bDisposed = true;
            }
        }

        #endregion
    }
}
