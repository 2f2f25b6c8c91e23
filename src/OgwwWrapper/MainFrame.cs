/*
 * Wraps a native main-frame window object from ogww32.dll. The DllImport declarations bind the
 * exported CMainFrame_* functions, and the instance methods forward to them with the native object
 * pointer held in _pGenericWindowImp. Two factories create the native object with a background
 * color and record whether this wrapper owns it, and Dispose destroys it only in the owning case.
 * Every instance method except the constructors and Dispose first checks that the pointer is
 * non-zero and throws MemberAccessException otherwise, so any call after Dispose, which always
 * clears the pointer, fails before reaching native code.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{
    /// <summary>
    /// Outside code can create instances only through the two static factories, because both
    /// constructors are non-public; derived classes can use the protected one.
    /// </summary>
    public class MainFrame : Wnd, IShellWnd, IFrameWnd
    {
        #region --- OGWW_API ---

        /// <summary>
        /// Works on a raw window handle rather than a MainFrame instance, so it can be called
        /// without a constructed frame object; CharSet.Unicode marshals the path as a UTF-16
        /// string.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_SetFileNameToWindowTitleForHWnd", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CMainFrame_SetFileNameToWindowTitleForHWnd(System.IntPtr hWnd, String wszFilePath);

        /// <summary>
        /// A public static binding with no managed wrapper; the millisecond count is passed through
        /// unchanged.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_Sleep", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CMainFrame_Sleep(uint dwMilliseconds);

        #region --- OGWW DLL Implementation ---

        #region --- Static Member Methodes ---

        /// <summary>
        /// A public static binding under the managed name PostQuitMessage; it takes no frame
        /// pointer and forwards the exit code as given.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_PostQuitMessage", CallingConvention = CallingConvention.Cdecl)]
        public static extern void PostQuitMessage(int iExitCode);

        /// <summary>
        /// Backs MainFrame_CheckType, which supplies the instance's own pointer; protected so
        /// derived wrappers can call it with their pointer.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_CheckType", CallingConvention = CallingConvention.Cdecl)]
        protected static extern bool CMainFrame_CheckType(System.IntPtr pMainFrameImp);

        #endregion --- Static Member Methodes ---

        #region --- Public Methodes ---

        /// <summary>
        /// Exported as CMainFrame_Construct but bound under a different managed name; the returned
        /// pointer becomes _pGenericWindowImp in the protected constructor.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_Construct", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_ConstructMainFrame(uint crBgColor);

        /// <summary>
        /// Takes an unmanaged buffer of ACCEL structures plus an entry count, which
        /// CreateAcceleratorTable builds from a managed array and frees once this call returns.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_CreateAcceleratorTable", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_CreateAcceleratorTable(System.IntPtr pMainFrameImp, IntPtr pAccel, int cAccel);

        /// <summary>
        /// Its boolean result only selects which console message Dispose writes; the pointer is
        /// cleared either way.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_Destruct", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CMainFrame_Destruct(System.IntPtr pMainFrameImp);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_GetAcceleratorTable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_GetAcceleratorTable(System.IntPtr pMainFrameImp);

        /// <summary>
        /// Also serves CreateAndRegisterMenuBar as an existence check, where a non-zero result
        /// blocks creating another menu bar.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_GetMenuBar", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_GetMenuBarImp(System.IntPtr pMainFrameImp);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_GetReBar", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_GetReBarImp(System.IntPtr pMainFrameImp);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_GetStatusBar", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_GetStatusBarImp(System.IntPtr pMainFrameImp);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_GetToolBar", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_GetToolBarImp(System.IntPtr pMainFrameImp);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_HToolBar", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_HToolBar(System.IntPtr pMainFrameImp);

        /// <summary>
        /// Reports success as a bool, while the matching unregister binding returns a pointer that
        /// UnregisterLayouter hands back unchanged.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_LayouterRegister", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CMainFrame_LayouterRegister(System.IntPtr pMainFrameImp, System.IntPtr pLayouterImp);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_LayouterUnregister", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_LayouterUnregister(System.IntPtr pMainFrameImp);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_MainContentRegister", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CMainFrame_MainContentRegister(System.IntPtr pMainFrameImp, System.IntPtr pMainContentImp);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_MainContentUnregister", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_MainContentUnregister(System.IntPtr pMainFrameImp);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_MenuBarApplyForHwnd", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CMainFrame_MenuBarApplyForHwnd(System.IntPtr pMainFrameImp, System.IntPtr hWnd);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_MenuBarCreateAndRegister", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_MenuBarCreateAndRegister(System.IntPtr pMainFrameImp);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_PrepareMenuItemBitmapFromIcon", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_PrepareMenuItemBitmapFromIcon(System.IntPtr pMainFrameImp, System.IntPtr hIcon, int nPaddingX, int nPaddingY, uint crTransparent);

        /// <summary>
        /// Arguments come straight from CreateRegisterAndApplyReBar, which turns a zero result into
        /// null.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_ReBarCreateRegisterAndApply", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_ReBarCreateRegisterAndApply(System.IntPtr pMainFrameImp, System.IntPtr hWndParent, uint uiDefaultToolBarID, uint uiDefaultBitmapSize, UInt16 wDefaultToolBarButtonCount);

        /// <summary>
        /// Two overloads bind the same CMainFrame_Run export. This one lets Run() pass IntPtr.Zero
        /// in the idle-callback slot; the next one marshals a managed Win32.IDLEPROCCB delegate as
        /// a function pointer.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_Run", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CMainFrame_Run(System.IntPtr pMainFrameImp, IntPtr lpfnIdleProc);

        /// <summary>
        /// The delegate is converted to an unmanaged function pointer at the call, and as an
        /// argument it stays reachable for the duration of this call.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_Run", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CMainFrame_Run(System.IntPtr pMainFrameImp, Win32.IDLEPROCCB lpfnIdleProc);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_SetAcceleratorTable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_SetAcceleratorTable(System.IntPtr pMainFrameImp, IntPtr hAccel);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_SetFileNameToWindowTitle", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CMainFrame_SetFileNameToWindowTitle(System.IntPtr pMainFrameImp, String wszFilePath);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_SetIcon", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CMainFrame_SetIcon(System.IntPtr pMainFrameImp, System.IntPtr hIconSmall, System.IntPtr hIconBig);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_SetIconForHwnd", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CMainFrame_SetIconForHwnd(IntPtr hWnd, IntPtr hIconSmall, IntPtr hIconBig);

        /// <summary>
        /// CharSet.Unicode marshals both strings as UTF-16; SIZE is passed by value, and the
        /// returned pointer goes back to Show's caller unchanged.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_Show", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_Show(System.IntPtr pMainFrameImp, String wszWindowClassName, String wszWindowTitle, SIZE sizeInitialSize,
                                                            System.IntPtr hIconSmall, System.IntPtr hIconBig, int nCmdShow);

        /// <summary>
        /// The float array is marshaled as a pointer to its first element, and iCountParts is
        /// passed separately rather than derived from the array's length.
        /// </summary>
        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_StatusBarCreateRegisterAndApply", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_StatusBarCreateRegisterAndApply(System.IntPtr pMainFrameImp, IntPtr hWndParent, Int32 iStatusId, Int32 iCountParts, float[] pfWidthArray);

        [DllImport("ogww32.dll", EntryPoint = "CMainFrame_ToolBarCreateRegisterAndApply", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CMainFrame_ToolBarCreateRegisterAndApply(System.IntPtr pMainFrameImp, System.IntPtr hWndParent, uint uiToolBarID, uint uiDefaultBitmapSize, UInt16 wBitmapCount);

        #endregion --- Public Methodes ---

        #endregion --- OGWW DLL Implementation ---

        #endregion --- OGWW_API ---

        #region --- Construction / Destruction ---

        /// <summary>
        /// Calls the native constructor at once, so the wrapper holds a native object from the
        /// moment it exists. bHoldsImpAsUnique decides whether Dispose later destroys that object
        /// or only forgets it. If the native call returns zero, every instance method will throw
        /// MemberAccessException.
        /// </summary>
        protected MainFrame(uint crBgColor, Boolean bHoldsImpAsUnique)
        {
            _pGenericWindowImp = CMainFrame_ConstructMainFrame(crBgColor);
            _bHoldsImpAsUnique = bHoldsImpAsUnique;
        }

        /// <summary>
        /// Runs only the base constructor and never calls CMainFrame_Construct, so no native frame
        /// is created here.
        /// </summary>
        private MainFrame() : base()
        { }

        #endregion --- Construction / Destruction ---

        #region --- Static Member Methodes ---

        /// <summary>
        /// Produces an owning wrapper, whose Dispose calls CMainFrame_Destruct on the native
        /// object.
        /// </summary>
        public static MainFrame ConstructUniqueMainFrame(uint crBgColor)
        {
            return new MainFrame(crBgColor, true);
        }

        /// <summary>
        /// Produces a non-owning wrapper, whose Dispose only clears the pointer and leaves the
        /// native object alive.
        /// </summary>
        public static MainFrame ConstructWeakMainFrame(uint crBgColor)
        {
            return new MainFrame(crBgColor, false);
        }

        /// <summary>
        /// Only the window handle is checked, and a zero handle raises MemberAccessException rather
        /// than ArgumentException; either icon handle may be zero and is forwarded unchanged.
        /// </summary>
        public static void SetIconForHwnd(IntPtr hWnd, IntPtr hIconSmall, IntPtr hIconBig)
        {
            if (hWnd == IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::SetIcon() Argument 'hWnd' must not be NULL!");
            MainFrame.CMainFrame_SetIconForHwnd(hWnd, hIconSmall, hIconBig);
        }

        #endregion --- Static Member Methodes ---

        #region --- Public Methodes ---

        /// <summary>
        /// hWnd is not checked here, so a zero handle reaches the native call; the bool result is
        /// returned unchanged.
        /// </summary>
        public bool ApplyMenuBarForHwnd(IntPtr hWnd)
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::ApplyMenuBarForHwnd() Member '_pGenericWindowImp' must not be NULL!");

            return CMainFrame_MenuBarApplyForHwnd(_pGenericWindowImp, hWnd);
        }

        /// <summary>
        /// Flattens the managed ACCEL array into one contiguous unmanaged block, passes it to the
        /// native side, and frees the block before returning the native result. The length of
        /// pAccel sets both the buffer size and the count that is sent.
        /// </summary>
        public IntPtr CreateAcceleratorTable(ACCEL[] pAccel, Int32 cAccel)
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::CreateAcceleratorTable() Member '_pGenericWindowImp' must not be NULL!");

            // Size is element size times entry count. For three entries of size s the block holds
            // 3*s bytes, and the loop below writes them at offsets 0, s and 2s.
            IntPtr pTable = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ACCEL)) * (pAccel.Length));
            IntPtr pTableCursor = pTable;
            for (Int32 i = 0; i < pAccel.Length; i++)
            {
                Marshal.StructureToPtr(pAccel[i], pTableCursor, true);
                // Advances by exactly one structure size per step, computed through a 64-bit
                // integer so the address does not truncate in 64-bit processes.
                pTableCursor = new IntPtr(pTableCursor.ToInt64() + Marshal.SizeOf(typeof(ACCEL)));
            }

            IntPtr result = CMainFrame_CreateAcceleratorTable(_pGenericWindowImp, pTable, pAccel.Length);

            // Freed as soon as the native call returns, so the native side can use this buffer
            // only during that call; the table it created is what gets returned.
            Marshal.FreeHGlobal(pTable);

            return result;
        }

        /// <summary>
        /// Refuses to create a second menu bar: if the native frame already reports one, it throws
        /// MemberAccessException instead of replacing it. Otherwise it returns the native pointer
        /// of the new menu bar as given.
        /// </summary>
        public IntPtr CreateAndRegisterMenuBar()
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::CreateAndRegisterMenuBar() Member '_pGenericWindowImp' must not be NULL!");

            if (CMainFrame_GetMenuBarImp(_pGenericWindowImp) != System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::CreateAndRegisterMenuBar() There is already a menu bar registered for this MainFrame object!");

            return CMainFrame_MenuBarCreateAndRegister(_pGenericWindowImp);
        }

        /// <summary>
        /// The native call receives this instance's own pointer as the frame, and the remaining
        /// rebar arguments are passed through as given.
        /// </summary>
        public ReBar CreateRegisterAndApplyReBar(IntPtr pMainFrameImp, IntPtr hWndParent, uint uiDefaultToolBarID, uint uiDefaultBitmapSize, UInt16 wDefaultToolBarButtonCount)
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::CreateRegisterAndApplyReBar() Member '_pGenericWindowImp' must not be NULL!");

            IntPtr pReBarImp = CMainFrame_ReBarCreateRegisterAndApply(_pGenericWindowImp, hWndParent, uiDefaultToolBarID, uiDefaultBitmapSize, wDefaultToolBarButtonCount);
            // A zero result means the rebar was not created, and callers get null instead of a
            // wrapper around an empty pointer.
            if (pReBarImp != IntPtr.Zero)
                return new ReBar(pReBarImp);
            else
                return null;
        }

        /// <summary>
        /// Follows the same null-on-zero pattern as the rebar creator; widthArray goes to native
        /// code as an array pointer alongside iCountParts.
        /// </summary>
        public StatusBar CreateRegisterAndApplyStatusBar(IntPtr hWndParent, Int32 iStatusId, Int32 iCountParts, float[] widthArray)
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::CreateRegisterAndApplyStatusBar() Member '_pGenericWindowImp' must not be NULL!");

            IntPtr pStatusBarImp = CMainFrame_StatusBarCreateRegisterAndApply(_pGenericWindowImp, hWndParent, iStatusId, iCountParts, widthArray);
            if (pStatusBarImp != IntPtr.Zero)
                return new StatusBar(pStatusBarImp);
            else
                return null;
        }

        /// <summary>
        /// Follows the same null-on-zero pattern; wBitmapCount is 16-bit, so at most 65535 bitmaps
        /// can be requested.
        /// </summary>
        public ToolBar CreateRegisterAndApplyToolBar(IntPtr hWndParent, uint uiToolBarID, uint uiDefaultBitmapSize, UInt16 wBitmapCount)
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::CreateRegisterAndApplyToolBar() Member '_pGenericWindowImp' must not be NULL!");

            IntPtr pToolBarImp = CMainFrame_ToolBarCreateRegisterAndApply(_pGenericWindowImp, hWndParent, uiToolBarID, uiDefaultBitmapSize, wBitmapCount);
            if (pToolBarImp != IntPtr.Zero)
                return new ToolBar(pToolBarImp);
            else
                return null;
        }

        /// <summary>
        /// Reads the table back from the native frame without building anything; the managed side
        /// keeps no copy of its own.
        /// </summary>
        public System.IntPtr GetAcceleratorTable()
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::GetAcceleratorTable() Member '_pGenericWindowImp' must not be NULL!");
            else
                return CMainFrame_GetAcceleratorTable(_pGenericWindowImp);
        }

        /// <summary>
        /// Goes through the CMainFrame_HToolBar export, not CMainFrame_GetToolBar, which
        /// GetToolBarImp uses; the value is returned unwrapped.
        /// </summary>
        public System.IntPtr GetHToolBar()
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::GetHToolBar() Member '_pGenericWindowImp' must not be NULL!");
            else
                return CMainFrame_HToolBar(_pGenericWindowImp);
        }

        /// <summary>
        /// A zero result here is exactly what CreateAndRegisterMenuBar treats as no menu bar
        /// registered yet.
        /// </summary>
        public System.IntPtr GetMenuBarImp()
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::GetMenuBarImp() Member '_pGenericWindowImp' must not be NULL!");
            else
                return CMainFrame_GetMenuBarImp(_pGenericWindowImp);
        }

        /// <summary>
        /// Returns the raw native pointer without wrapping it in a ReBar;
        /// CreateRegisterAndApplyReBar is the path that produces the wrapper.
        /// </summary>
        public System.IntPtr GetReBarImp()
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::GetReBar() Member '_pGenericWindowImp' must not be NULL!");
            else
                return CMainFrame_GetReBarImp(_pGenericWindowImp);
        }

        public System.IntPtr GetStatusBarImp()
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::GetStatusBarImplementation() Member '_pGenericWindowImp' must not be NULL!");
            else
                return CMainFrame_GetStatusBarImp(_pGenericWindowImp);
        }

        public System.IntPtr GetToolBarImp()
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::GetToolBar() Member '_pGenericWindowImp' must not be NULL!");
            else
                return CMainFrame_GetToolBarImp(_pGenericWindowImp);
        }

        /// <summary>
        /// The instance form of the protected static check: it supplies this wrapper's pointer and
        /// returns the native verdict unchanged.
        /// </summary>
        public bool MainFrame_CheckType()
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::CheckType() Member '_pGenericWindowImp' must not be NULL!");
            else
                return CMainFrame_CheckType(_pGenericWindowImp);
        }

        /// <summary>
        /// Only the frame pointer is validated; hIcon may be zero, and the padding and transparent
        /// color pass through as given.
        /// </summary>
        public System.IntPtr PrepareMenuItemBitmapFromIcon(IntPtr hIcon, Int32 nPaddingX, Int32 nPaddingY, uint crTransparent)
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::PrepareMenuItemBitmapFromIcon() Member '_pGenericWindowImp' must not be NULL!");

            return CMainFrame_PrepareMenuItemBitmapFromIcon(_pGenericWindowImp, hIcon, nPaddingX, nPaddingY, crTransparent);
        }

        /// <summary>
        /// A zero layouter pointer is rejected with ArgumentException before the native call, which
        /// is distinct from the MemberAccessException for a missing frame; the native bool result
        /// is returned as is.
        /// </summary>
        public bool RegisterLayouter(System.IntPtr pLayouterImp)
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::RegisterLayouter() Member '_pGenericWindowImp' must not be NULL!");
            if (pLayouterImp == System.IntPtr.Zero)
                throw new System.ArgumentException("MainFrame::RegisterLayouter() Argument 'pLayouterImp' must not be NULL!");

            return CMainFrame_LayouterRegister(_pGenericWindowImp, pLayouterImp);
        }

        /// <summary>
        /// Applies the same two checks as RegisterLayouter, in the same order, to the main content
        /// pointer.
        /// </summary>
        public bool RegisterMainContent(System.IntPtr pMainContentImp)
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::RegisterMainContent() Member '_pGenericWindowImp' must not be NULL!");
            if (pMainContentImp == System.IntPtr.Zero)
                throw new System.ArgumentException("MainFrame::RegisterMainContent() Argument 'pMainContentImp' must not be NULL!");

            return CMainFrame_MainContentRegister(_pGenericWindowImp, pMainContentImp);
        }

        /// <summary>
        /// Passes IntPtr.Zero for the idle callback through the IntPtr overload of the binding, so
        /// no managed delegate is involved.
        /// </summary>
        public int Run()
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::Run() Member '_pGenericWindowImp' must not be NULL!");

            return CMainFrame_Run(_pGenericWindowImp, IntPtr.Zero);
        }

        /// <summary>
        /// lpfnIdleProc is not checked; a null delegate is marshaled as a null function pointer,
        /// which matches what Run() sends.
        /// </summary>
        public int Run(Win32.IDLEPROCCB lpfnIdleProc)
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::Run() Member '_pGenericWindowImp' must not be NULL!");

            return CMainFrame_Run(_pGenericWindowImp, lpfnIdleProc);
        }

        /// <summary>
        /// Returns the pointer from the native setter unchanged; the managed side stores nothing
        /// about the table.
        /// </summary>
        public System.IntPtr SetAcceleratorTable(IntPtr hAccel)
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::SetAcceleratorTable() Member '_pGenericWindowImp' must not be NULL!");
            else
                return CMainFrame_SetAcceleratorTable(_pGenericWindowImp, hAccel);
        }

        /// <summary>
        /// The instance counterpart of the static CMainFrame_SetFileNameToWindowTitleForHWnd
        /// binding: it addresses the frame by its native pointer rather than by a window handle.
        /// </summary>
        public void SetFileNameToWindowTitle(String wszFilePath)
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::SetFileNameToWindowTitle() Member '_pGenericWindowImp' must not be NULL!");

            CMainFrame_SetFileNameToWindowTitle(_pGenericWindowImp, wszFilePath);
        }

        /// <summary>
        /// Virtual so derived frames can override it; unlike SetIconForHwnd it targets the frame
        /// object and needs no window handle check.
        /// </summary>
        public virtual void SetIcon(IntPtr hIconSmall, IntPtr hIconBig)
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::SetIcon() Member '_pGenericWindowImp' must not be NULL!");

            MainFrame.CMainFrame_SetIcon(_pGenericWindowImp, hIconSmall, hIconBig);
        }

        /// <summary>
        /// Checks only the frame pointer; class name, title, size, icons and show command are
        /// forwarded, and the native result is returned as is.
        /// </summary>
        public IntPtr Show(String wszWindowClassName, String wszWindowTitle, SIZE sizeInitialSize, IntPtr hIconSmall, IntPtr hIconBig, int nCmdShow)
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::Show() Member '_pGenericWindowImp' must not be NULL!");

            return CMainFrame_Show(_pGenericWindowImp, wszWindowClassName, wszWindowTitle, sizeInitialSize, hIconSmall, hIconBig, nCmdShow);
        }

        /// <summary>
        /// Returns the pointer from the native unregister call unchanged, whereas RegisterLayouter
        /// returns only a bool.
        /// </summary>
        public System.IntPtr UnregisterLayouter()
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::UnregisterLayouter() Member '_pGenericWindowImp' must not be NULL!");
            else
                return CMainFrame_LayouterUnregister(_pGenericWindowImp);
        }

        /// <summary>
        /// Mirrors UnregisterLayouter for the main content pointer.
        /// </summary>
        public System.IntPtr UnregisterMainContent()
        {
            if (_pGenericWindowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("MainFrame::UnregisterMainContent() Member '_pGenericWindowImp' must not be NULL!");
            else
                return CMainFrame_MainContentUnregister(_pGenericWindowImp);
        }

        #endregion --- Public Methodes ---

        #region --- IDisposable Members ---

        /// <summary>
        /// Tears down at most once, because _bDisposed turns repeat calls into no-ops. Native
        /// destruction depends only on ownership and a live pointer, not on bDisposing.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
            if (_bDisposed == false)
            {
                if (bDisposing == true)
                {
                }

                // Only an owning wrapper with a non-zero pointer destroys the native object; a
                // weak wrapper falls through to the else branch.
                if (_pGenericWindowImp != System.IntPtr.Zero && _bHoldsImpAsUnique == true)
                {
                    if (CMainFrame_Destruct(_pGenericWindowImp))
                        CConsole.WriteMessage("The 'MainFrame' instance has been disposed successfully.\n");
                    else
                        CConsole.WriteMessage("Error disposing 'MainFrame' instance.\n");
                    // Cleared after destruction so that later calls hit the zero-pointer guards
                    // instead of reaching the destroyed native object.
                    _pGenericWindowImp = System.IntPtr.Zero;
                }
                else
                {
                    // Weak wrappers only drop their reference here, so the native object is left
                    // untouched.
                    _pGenericWindowImp = System.IntPtr.Zero;
                }

                // Set last, after the pointer has been cleared, so a second Dispose call skips the
                // whole block.
                _bDisposed = true;
            }
        }

        #endregion --- IDisposable Members ---
    }
}
