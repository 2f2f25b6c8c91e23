/*
 * Wraps a native dialog object exported by ogww32.dll. The factory methods call
 * CDialog_ConstructDialog and pass the returned pointer to the base class together with an
 * ownership flag. Each instance method checks that the inherited pointer is non-zero and then
 * forwards it to the matching export. Run records that the dialog has been run, and Dispose uses
 * that record to decide whether CDialog_Destruct should also destroy the window. Only an owning
 * instance calls CDialog_Destruct at all.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{
    public class Dialog : Wnd
    {
        /// <summary>
        /// Run sets this before its native call, and Dispose passes its negation as bDestroyWindow.
        /// A dialog that was never run therefore asks for its window to be destroyed, while one
        /// that has been run does not.
        /// </summary>
        protected bool _bHasBeenRunning = false;

        /// <summary>
        /// Creates no native dialog and leaves the pointer and ownership flag as the base
        /// parameterless constructor sets them.
        /// </summary>
        protected Dialog() 
        {
            _bHasBeenRunning = false;
        }
			
			
			
        /// <summary>
        /// Passes the native pointer and ownership flag to the base constructor. When
        /// bHoldsImpAsUnique is true, Dispose later calls CDialog_Destruct on that pointer.
        /// </summary>
        protected Dialog(IntPtr pDialogImp, bool bHoldsImpAsUnique) : base(pDialogImp, bHoldsImpAsUnique)
        {
            _bHasBeenRunning = false;
        }
			
			
			
        /// <summary>
        /// Owning variant: it passes true, so disposing the result destructs the native dialog. A
        /// zero parent throws ArgumentException before anything native is created. The returned
        /// pointer is not checked, so a zero result shows up only later as MemberAccessException
        /// from the instance methods.
        /// </summary>
        public static Dialog ConstructUniqueDialog(IntPtr hWndParent, string wszDialogTitle, SIZES sizesInitialSize, uint crBgColor)
        {
            if (hWndParent == IntPtr.Zero)
            {
                throw new ArgumentException("Dialog::ConstructUniqueDialog() Parameter 'hWndParent' must not be NULL!");
            }

            return new Dialog(CDialog_ConstructDialog(hWndParent, wszDialogTitle, sizesInitialSize, crBgColor), true);
        }
			
			
			
        /// <summary>
        /// Differs from ConstructUniqueDialog only by passing false. Dispose then just clears the
        /// pointer and never calls CDialog_Destruct for this wrapper.
        /// </summary>
        public static Dialog ConstructWeakDialog(IntPtr hWndParent, string wszDialogTitle, SIZES sizesInitialSize, uint crBgColor)
        {
            if (hWndParent == IntPtr.Zero)
            {
                throw new ArgumentException("Dialog::ConstructWeakDialog() Parameter 'hWndParent' must not be NULL!");
            }

            return new Dialog(CDialog_ConstructDialog(hWndParent, wszDialogTitle, sizesInitialSize, crBgColor), false);
        }
			
			
			
        /// <summary>
        /// Returns the raw native pointer without wrapping it. A derived class can pass it to the
        /// protected constructor with its own ownership choice.
        /// </summary>
        protected static IntPtr ConstructDialogImp(IntPtr hWndParent, string wszDialogTitle, SIZES sizesInitialSize, uint crBgColor)
        {
            if (hWndParent == IntPtr.Zero)
            {
                throw new ArgumentException("Dialog::ConstructDialogImp() Parameter 'hWndParent' must not be NULL!");
            }

            return CDialog_ConstructDialog(hWndParent, wszDialogTitle, sizesInitialSize, crBgColor);
        }
			
			
			
        /// <summary>
        /// Forwards one control description unchanged. Position and size are 16-bit values, and the
        /// ITEM_CLASS_ and ITEM_FLAG_ constants at the end of the class are declared for wClassID
        /// and wFlags.
        /// </summary>
        public void AddControl(uint dwStyle, uint dwExtendedStyle, short nX, short nY, short nWidth, short nHeight, ushort wControlID, ushort wClassID, string wszLabel, ushort wFlags)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("Dialog::AddControl() Member '_pGenericWindowImp' must not be NULL!");
            }

            CDialog_AddControl(_pGenericWindowImp, dwStyle, dwExtendedStyle, nX, nY, nWidth, nHeight, wControlID, wClassID, wszLabel, wFlags);
        }
			
			
			
        /// <summary>
        /// Passes the native type check result through as-is; only the zero-pointer case is caught
        /// here.
        /// </summary>
        public bool Dialog_CheckType()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("Dialog::CheckType() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CDialog_CheckType(_pGenericWindowImp);
        }
			
			
			
        /// <summary>
        /// Calls the export named CDialog_GetCoFontFace (see the EntryPoint below), whose
        /// wide-string result is marshalled into a managed string.
        /// </summary>
        public string GetFontFace()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("Dialog::GetFontFace() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CDialog_GetFontFace(_pGenericWindowImp);
        }
			
			
			
        public int GetFontSize()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("Dialog::GetFontSize() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CDialog_GetFontSize(_pGenericWindowImp);
        }
			
			
			
        public SIZES GetInitialSize()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("Dialog::GetInitialSize() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CDialog_GetInitialSize(_pGenericWindowImp);
        }
			
			
			
        /// <summary>
        /// Face name, size and weight are forwarded without validation, and the native success
        /// result is returned.
        /// </summary>
        public bool PrepareFont(string wszFaceName, int nFontSize, int lWeight)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("Dialog::PrepareFont() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CDialog_PrepareFont(_pGenericWindowImp, wszFaceName, nFontSize, lWeight);
        }
			
			
			
        /// <summary>
        /// The flag is set before the native call, so even if that call fails, Dispose will not ask
        /// for the window to be destroyed. The int result is returned unchanged.
        /// </summary>
        public int Run(bool bModal)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new MemberAccessException("Dialog::Run() Member '_pGenericWindowImp' must not be NULL!");
            }

            _bHasBeenRunning = true;
            return CDialog_Run(_pGenericWindowImp, bModal);
        }
			
			
			
        /// <summary>
        /// Every import uses Cdecl, and string parameters are marshalled as UTF-16 LPWStr. SIZES is
        /// passed by value.
        /// </summary>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        protected static extern IntPtr CDialog_ConstructDialog(IntPtr hWndParent, [MarshalAs(UnmanagedType.LPWStr)] string wszDialogTitle, SIZES sizesInitialSize, uint crBgColor);
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        protected static extern bool CDialog_Destruct(IntPtr pDialogImp, bool bDestroyWindow);
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDialog_AddControl(IntPtr pDialogImp, uint dwStyle, uint dwExtendedStyle, short nX, short nY, short nWidth, short nHeight, ushort wControlID, ushort wClassID, [MarshalAs(UnmanagedType.LPWStr)] string wszLabel, ushort wFlags);
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CDialog_CheckType(IntPtr pDialogImp);
        /// <summary>
        /// The managed name differs from the export name, so EntryPoint is required for binding to
        /// succeed.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CDialog_GetCoFontFace", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        private static extern string CDialog_GetFontFace(IntPtr pDialogImp);
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CDialog_GetFontSize(IntPtr pDialogImp);
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SIZES CDialog_GetInitialSize(IntPtr pDialogImp);
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CDialog_PrepareFont(IntPtr pDialogImp, [MarshalAs(UnmanagedType.LPWStr)] string wszFaceName, int nFontSize, int lWeight);
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CDialog_Run(IntPtr pDialogImp, bool bModal);
			
			
			
        /// <summary>
        /// Runs its cleanup at most once per instance, guarded by the inherited _bDisposed. A
        /// failed destruct is only logged and never thrown. In both branches the pointer ends up
        /// zero, so any later instance call throws MemberAccessException.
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
                    if (CDialog_Destruct(_pGenericWindowImp, !_bHasBeenRunning))
                    {
                        CConsole.WriteMessage("The 'Dialog' instance has been disposed successfully.\n");
                    }
                    else
                    {
                        CConsole.WriteMessage("Error disposing 'Dialog' instance.\n");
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
			
        /// <summary>
        /// Class identifiers declared for AddControl's wClassID.
        /// </summary>
        public const ushort ITEM_CLASS_BUTTON = 128;
        public const ushort ITEM_CLASS_COMBO = 133;
        public const ushort ITEM_CLASS_EDIT = 129;
        public const ushort ITEM_CLASS_LIST = 131;
        public const ushort ITEM_CLASS_SCROLLBAR = 132;
        public const ushort ITEM_CLASS_STATIC = 130;
        /// <summary>
        /// Flag values declared for AddControl's wFlags.
        /// </summary>
        public const ushort ITEM_FLAG_NONE = 0;
        public const ushort ITEM_FLAG_SELECTED = 0x1;
    } // class Dialog
} // namespace OgwwWrapper
