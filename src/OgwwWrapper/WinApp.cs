/*
 * Holds a native application object from ogww32.dll, created from a non-zero instance handle.
 * Methods check the stored pointer and forward it to CApp_ exports. Dispose destructs the object
 * once, logs the result and zeroes the pointer. There is no ownership flag, so any instance
 * holding a non-zero pointer destructs it.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{
    public class WinApp : IDisposable
    {
        /// <summary>
        /// Guards Dispose(bool) so that Destruct runs at most once.
        /// </summary>
        protected bool _bDisposed = false;
        /// <summary>
        /// Zero before construction and after Dispose. While it is zero, CheckType and GetHInstance
        /// throw MemberAccessException.
        /// </summary>
        private IntPtr _pWinAppImp = IntPtr.Zero;
			
			
			
        /// <summary>
        /// A zero handle throws ArgumentException, but the pointer returned by Construct is not
        /// checked.
        /// </summary>
        public WinApp(IntPtr hInstanceHandle)
        {
            if (hInstanceHandle == IntPtr.Zero)
            {
                throw new ArgumentException("WinApp::WinApp() Argument 'hInstanceHandle' must not be NULL!");
            }
					
            _pWinAppImp = Construct(hInstanceHandle);
        }
			
			
			
        /// <summary>
        /// Private, so outside code can only create an instance through the handle-taking
        /// constructor.
        /// </summary>
        private WinApp()
        {
        }


			
        public virtual bool CheckType()
        {
            if (_pWinAppImp == IntPtr.Zero)
            {
                throw new MemberAccessException("WinApp::CheckType() Member '_pWinAppImp' must not be NULL!");
            }
					
            return CWinApp_CheckType(_pWinAppImp);
        }



        /// <summary>
        /// Returns the instance handle that the native application object was constructed with.
        /// </summary>
        public IntPtr GetHInstance()
        {
            if (_pWinAppImp == IntPtr.Zero)
            {
                throw new MemberAccessException("WinApp::GetHInstance() Member '_pWinAppImp' must not be NULL!");
            }

            // The IntPtr argument selects the static extern overload bound to CApp_GetHInstance,
            // not this method, so there is no recursion.
            return GetHInstance(_pWinAppImp);
        }



        /// <summary>
        /// EntryPoint maps each managed name onto its CApp_ export.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CApp_Construct", CallingConvention = CallingConvention.Cdecl)]
        unsafe private static extern IntPtr Construct(IntPtr hInstanceHandle);
        [DllImport("ogww32.dll", EntryPoint = "CApp_CheckType", CallingConvention = CallingConvention.Cdecl)]
        unsafe private static extern bool CWinApp_CheckType(IntPtr pWinAppImp);
        [DllImport("ogww32.dll", EntryPoint = "CApp_Destruct", CallingConvention = CallingConvention.Cdecl)]
        unsafe private static extern bool Destruct(IntPtr pWinAppImp);				
        [DllImport("ogww32.dll", EntryPoint = "CApp_GetHInstance", CallingConvention = CallingConvention.Cdecl)]
        unsafe private static extern IntPtr GetHInstance(IntPtr pWinAppImp);
		
		
			
        /// <summary>
        /// Cleanup has already run, so finalization is suppressed.
        /// </summary>
        public void Dispose() // Implementing interface IDisposable, not overriding
        {
            Dispose(true);					
            GC.SuppressFinalize(this);
        } // Dispose()
	


        /// <summary>
        /// Virtual, so a subclass can extend the cleanup. Only the unmanaged pointer is released
        /// here.
        /// </summary>
        unsafe protected virtual void Dispose(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    // dispose the managed resources
                }

                if (_pWinAppImp != IntPtr.Zero)
                {
                    if (Destruct(_pWinAppImp))
                    {
                        CConsole.WriteMessage("The 'WinApp' instance has been disposed successfully.\n");
                    }
                    else
                    {
                        CConsole.WriteMessage("Error disposing 'WinApp' instance.\n");
                    }
						
                    // set pointer to null!!
                    _pWinAppImp = IntPtr.Zero;
                }

                _bDisposed = true;
            }
        } // Dispose()			
    } // class WinApp
}
