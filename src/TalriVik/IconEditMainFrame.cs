/*
 * Implements the main window of an icon editor on top of the OgwwWrapper controls. Run registers a
 * static window procedure that forwards messages to the singleton's main frame, then shows the
 * window and runs the message loop. WM_CREATE builds, in order, the menu bar, status bar, tool
 * bar, a three-column layout (image buttons, pixel editor, color picker), a 16-color 16 x 16
 * initial icon and the accelerator table, and WM_DESTROY tears them down again. Menus, tool bar,
 * accelerators and image buttons all feed OnCommand, while WM_NOTIFY from the pixel editor, color
 * picker and image buttons reaches dedicated handlers. These handlers share the current IconData,
 * the selected tool id and the weak control wrappers, and after a structural change they funnel
 * through ApplyUpdatedIconImage to rebuild buttons, palette and enable states.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

using OgwwWrapper;

namespace TalriVik
{
    /// <summary>
    /// Representation of the WelbeVan icon edit main frame window encapsulation.
    /// </summary>
    public class IconEditMainFrame :
      MainFrame
    {
        #region Const data
        /// <summary>
        /// Passed as the last argument of the CL10n._ lookups in this class, after the key, default
        /// text and description of each string.
        /// </summary>
        private static byte[] __FILE__ =
          new byte[]{0x4d, 0x61, 0x69, 0x6e, 0x46, 0x6f, 0x72, 0x6d, 0x00}; // "MainForm"

        /// <summary>
        /// Child control ids. The status bar, tool bar and pixel editor ids are handed to their
        /// create calls, and WindowProcPrependet matches the WM_NOTIFY wParam against the pixel
        /// editor and color picker ids to pick a handler.
        /// </summary>
        private const uint CTRL_01_STATUS_BAR_ID  = 100;
        private const uint CTRL_02_TOOL_BAR_DEFAULT_ID = 200;
        private const uint CTRL_02_PIXEL_EDIT_ID  = 300;

        /// <summary>
        /// Besides routing WM_NOTIFY, the color picker id is also a case in OnCommand, where it
        /// leads to OnColorButtonSelected.
        /// </summary>
        private const uint CTRL_0X_COLOR_PICKER_ID = 1024; // 0x400

        /// <summary>
        /// Layout sizes in pixels: the image picker and color picker columns get fixed widths (100
        /// and 228), the editor column takes the remaining width but not less than 32, and the main
        /// window opens 616 wide.
        /// </summary>
        private const int GEO_COLORBUTTON_DIMENSION = 27;
        private const int GEO_COLORPICKER_MINIMUM_HEIGHT = 10;
        private const int GEO_COLORPICKER_WIDTH = 228;
        private const int GEO_IMAGEEDITOR_MINIMUM_WIDTH = 32;
        private const int GEO_IMAGEPICKER_WIDTH = 100;
        private const int GEO_MAINFRAME_INITIAL_WIDTH = 616;

        /// <summary>
        /// Image button ids: 901 is the "Start" header button and image i gets 902 + i, so image 0
        /// is 902 and image 7 is 909. OnCommand and the WM_NOTIFY case route only ids from 901 to
        /// 909 to the image handlers, which covers the header and images 0 through 7.
        /// </summary>
        private const uint IMAGE_BUTTON_01_START_ID     = 901;
        private const uint IMAGE_BUTTON_02_FIRST_ID     = 902;
        private const uint IMAGE_BUTTON_0X_LAST_ID      = 909;

        /// <summary>
        /// Command ids shared by menu entries, tool bar buttons and accelerator entries. Each
        /// _IDACC value is its id plus 0x10000, for example 0x10000 + 12 = 0x1000C for Open, and
        /// OnCommand lists both forms in the same case because it switches on the whole wParam.
        /// </summary>
        private const uint MENU_01_FILE_01_NEW_ID       = 11;
        private const uint MENU_01_FILE_02_OPEN_ID      = 12;
        private const uint MENU_01_FILE_02_OPEN_IDACC   = 0x10000 + MENU_01_FILE_02_OPEN_ID;
        private const uint MENU_01_FILE_03_SAVE_ID      = 13;
        private const uint MENU_01_FILE_03_SAVE_IDACC   = 0x10000 + MENU_01_FILE_03_SAVE_ID;
        private const uint MENU_01_FILE_04_SAVEAS_ID    = 14;
        private const uint MENU_01_FILE_04_SAVEAS_IDACC = 0x10000 + MENU_01_FILE_04_SAVEAS_ID;
        private const uint MENU_01_FILE_0X_QUIT_ID      = 19;
        private const uint MENU_01_FILE_0X_QUIT_IDACC   = 0x10000 + MENU_01_FILE_0X_QUIT_ID;

        /// <summary>
        /// Redo has the smaller id (21) although the Edit menu lists Undo (22) first; the ids, not
        /// the menu positions, tie the menu entries, tool bar buttons and accelerators together.
        /// </summary>
        private const uint MENU_02_EDIT_01_REDO_ID      = 21;
        private const uint MENU_02_EDIT_01_REDO_IDACC   = 0x10000 + MENU_02_EDIT_01_REDO_ID;
        private const uint MENU_02_EDIT_02_UNDO_ID      = 22;
        private const uint MENU_02_EDIT_02_UNDO_IDACC   = 0x10000 + MENU_02_EDIT_02_UNDO_ID;
        private const uint MENU_02_EDIT_03_COPY_ID      = 23;
        private const uint MENU_02_EDIT_03_COPY_IDACC   = 0x10000 + MENU_02_EDIT_03_COPY_ID;
        private const uint MENU_02_EDIT_04_PASTE_ID     = 24;
        private const uint MENU_02_EDIT_04_PASTE_IDACC  = 0x10000 + MENU_02_EDIT_04_PASTE_ID;

        /// <summary>
        /// OnCommand greys each zoom command once the pixel editor zoom reaches ZOOM_MAX or
        /// ZOOM_MIN and re-enables the opposite one.
        /// </summary>
        private const uint MENU_03_VIEW_01_ZOOMIN_ID    = 31;
        private const uint MENU_03_VIEW_01_ZOOMIN_IDACC = 0x10000 + MENU_03_VIEW_01_ZOOMIN_ID;
        private const uint MENU_03_VIEW_02_ZOOMOUT_ID   = 32;
        private const uint MENU_03_VIEW_02_ZOOMOUT_IDACC = 0x10000 + MENU_03_VIEW_02_ZOOMOUT_ID;

        /// <summary>
        /// Tool ids double as the values stored in _uiSelectedTool; OnToolButtonSelected keeps menu
        /// check marks and tool bar check states in line with that field, and OnPixelEditNotified
        /// branches on it. Resize is not a tool but a command that opens the selection scaling
        /// dialog.
        /// </summary>
        private const uint MENU_04_TOOL_01_PEN_ID       = 41;
        private const uint MENU_04_TOOL_02_ERAZER_ID    = 42;
        private const uint MENU_04_TOOL_03_FILL_ID      = 43;
        private const uint MENU_04_TOOL_04_PIPETTE_ID   = 44;
        private const uint MENU_04_TOOL_05_SELECT_ID    = 45;
        private const uint MENU_04_TOOL_06_RESIZE_ID    = 46;

        private const uint MENU_05_HELP_ID              = 51;
        private const uint MENU_05_HELP_IDACC           = 0x10000 + MENU_05_HELP_ID;

        /// <summary>
        /// Entries of the right-click menu built in OnImageButtonNotified; Track returns the chosen
        /// id, and only these four values are acted upon.
        /// </summary>
        private const uint POPUP_IMAGE_01_UP_ID         = 91;
        private const uint POPUP_IMAGE_02_NEW_ID        = 92;
        private const uint POPUP_IMAGE_03_DELETE_ID     = 93;
        private const uint POPUP_IMAGE_04_DOWN_ID       = 94;

        /// <summary>
        /// Zoom bounds for the pixel editor. Zooming doubles or halves the current factor, so from
        /// 1 the reachable steps are 1, 2, 4, 8 and 16.
        /// </summary>
        private const int ZOOM_MIN = 1;
        private const int ZOOM_MAX = 16;

        /// <summary>
        /// Codes compared with the notification header: the pixel editor reports presses and moves
        /// under the mouse message values, the color picker a double click, and image buttons a
        /// right-button release. NCF_IMAGE_BUTTON_RBUTTONUP is also posted as the lParam of a
        /// WM_COMMAND to request the shortcut menu.
        /// </summary>
        private const uint NCF_PIXELEDIT_MOUSEMOVE      = (uint)WindowMessages.WM_MOUSEMOVE;
        private const uint NCF_PIXELEDIT_LBUTTONDOWN    = (uint)WindowMessages.WM_LBUTTONDOWN;
        private const uint NCF_COLOR_BTN_DOUBLE_CLICKED = (uint)WindowMessages.WM_LBUTTONDBLCLK;
        private const int  NCF_IMAGE_BUTTON_RBUTTONUP   = (int)WindowMessages.WM_RBUTTONUP;
        /// <summary>
        /// Result the code treats as a cancelled color dialog; OnColorPickerNotified ignores a
        /// result equal to it.
        /// </summary>
        private const uint CLR_DIALOG_CANCELED          = 0xFF000000;

        /// <summary>
        /// Background color handed to the color picker when it is created; Macros.RGB packs the
        /// three components, here all 232.
        /// </summary>
        public static uint COLOR_WINDOW_BG = Macros.RGB(232, 232, 232);
        #endregion
        #region Fields
        /// <summary>
        /// Holds one of the MENU_04_TOOL ids. It starts as Select, matching the check mark set in
        /// AddMenuBar and the checked button in AddToolBar.
        /// </summary>
        uint _uiSelectedTool = MENU_04_TOOL_05_SELECT_ID; // Selection tool selected by default.
        #region Only valid temporarily
        /// <summary>
        /// Application icons created in the constructor and handed to Show in Run; Dispose destroys
        /// them.
        /// </summary>
        IntPtr _hIconBig   = IntPtr.Zero;
        IntPtr _hIconSmall = IntPtr.Zero;
        #endregion
        #region Unique instances
        /// <summary>
        /// _oUniqueCurrentIcon is the icon being edited; CreateInitialIcon and ApplyNewIconData
        /// replace it and dispose the previous one, and OnDestroy releases it. The column layouter
        /// is created once in CreateMainContent and disposed in RemoveMainContent.
        /// </summary>
        IconData    _oUniqueCurrentIcon              = null;
        ColLayouter _oUniqueMainContentColLayouter   = null;
        #endregion
        #region Weak references
        /// <summary>
        /// Wrappers for controls, menus and layout columns built during WM_CREATE;
        /// RemoveMainContent disposes and clears them. The Edit and Tool menus are kept because
        /// undo/redo state and the resize entry change later, while the View entries are changed
        /// through a freshly attached menu bar.
        /// </summary>
        ColorPicker        _oWeakColorPicker             = null;
        Menu               _oWeakEditMenu                = null;
        LayouterCol        _oWeakImageButtonsLayouterCol = null;
        LayouterCol        _oWeakImageEditorLayouterCol  = null;
        PixelEdit          _oWeakPixelEdit               = null;
        StatusBar          _oWeakStatusBar               = null;
        OgwwWrapper.ToolBar _oWeakToolBar                 = null;
        Menu               _oWeakToolMenu                = null;
        #endregion
        #endregion

        #region Construction and destruction
        /// <summary>
        /// Builds only the 16 x 16 and 32 x 32 application icons from the stock bytes; the window
        /// and its controls come later, when WM_CREATE reaches OnCreate after Run shows the window.
        /// </summary>
        public IconEditMainFrame(uint crBgColor) :
            base (crBgColor, true)
        {
            Debug.WriteLine("IconEditMainFrame.Conctructor() +++");
            {{
                // Create big and small unique icons.
                _hIconSmall = OgwwWrapper.Icon.CreateDDBIconFromBytes(
                      OgwwWrapper.StockIcons.ICO_APPLICATION_Bytes(),
                        OgwwWrapper.StockIcons.ICO_APPLICATION_ByteCount(),
                          16,
                            16,
                              false);
                _hIconBig   = OgwwWrapper.Icon.CreateDDBIconFromBytes(
                      OgwwWrapper.StockIcons.ICO_APPLICATION_Bytes(),
                        OgwwWrapper.StockIcons.ICO_APPLICATION_ByteCount(),
                          32,
                            32,
                              false);
            }}
            Debug.WriteLine("IconEditMainFrame.Conctructor() ---");
        }
        #endregion // IconEditMainFrame

        #region Class methods
        /// <summary>
        /// Window procedure function for the main frame window.
        /// </summary>
        ///
        private static int StaticWindowProcPrependet(IntPtr hWnd,
                                                     uint uiMsg,
                                                     uint wParam,
                                                     int lParam)
        {
            // Dispatch the message to the related class instance.
            if (( IconEditApplication.GetSingleton() != null ) &&
                ( IconEditApplication.GetSingleton().GetMainFrame() != null ))
            {
                // Messages reach the instance through the application singleton. A message
                // arriving before the singleton or its main frame exists is not handled and gets
                // TRUE from the line below.
                return IconEditApplication.GetSingleton().GetMainFrame()
                  .WindowProcPrependet(hWnd, uiMsg, wParam, lParam);
            }
            // TRUE is also what WindowProcPrependet returns for every message, so the caller sees
            // the same value whether or not an instance handled it.
            return Win32.TRUE;
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Returns -1 if the window cannot be created, otherwise the result of the base message
        /// loop. The steps run in a fixed order: common controls and themes are initialised, the
        /// prepended window procedure is registered, the window is shown at 616 x 376, the loop
        /// runs, and then the window is destroyed and themes released.
        /// </summary>
        public int  Run(int nCmdShow)
        {
            int     nRetRun = -1;
            String  sVersion = CSystemInfo.GetVersion();
            String  sWindowClassName = "TalriVikorWindow";
            // The localised title is a format string whose {0} receives the version; with the
            // default text and version "1.0" it reads "WelbeVan Icon Editor 1.0".
            String  sWindowName = String.Format(CL10n._(
                "MAINFRAME|Window|Title", "WelbeVan Icon Editor {0}",
                "Window title", __FILE__),
                      sVersion);
            IntPtr  hWnd = IntPtr.Zero;

            Win32.InitCommonControls();
            CThemes.Init();

            // Registered before Show so that WM_CREATE, which builds all content in OnCreate, is
            // forwarded to this instance through StaticWindowProcPrependet.
            RegisterWindowProcPrependet(new Win32.WNDPROCCB(StaticWindowProcPrependet));

            hWnd = Show(sWindowClassName,
                        sWindowName,
                        new SIZE(GEO_MAINFRAME_INITIAL_WIDTH, 376),
                        _hIconSmall,
                        _hIconBig,
                        nCmdShow);

            // On failure the method leaves early with -1 and skips the CThemes.Release call at its
            // end.
            if (hWnd == IntPtr.Zero)
            {
                Debug.Assert(false);
                CConsole.WriteError(
                  "IconEditMainFrame.Run() Window creation failed!\n");
                return nRetRun;
            }
            nRetRun = Run();

            // The window is destroyed from its handle only after the loop has returned, and themes
            // are released after that.
            Wnd.DestroyWindowFromHwnd(GetHWnd());

            CThemes.Release();
            return nRetRun;
        }
        #endregion // _public interface
        #region Virtual methods
        /// <summary>
        /// Dispose pattern: the two icon handles are destroyed only on an explicit Dispose, base
        /// disposal runs once, and _bDisposed stops a second call from destroying the handles
        /// again.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    //-
                    //- Dispose colaborating classes here instead of destructor
                    //- to remove code from 'garbage collector'.
                    //-

                    //- Release icons for not re-created resources.
                    //-
                    Win32.DestroyIcon(_hIconSmall);
                    Win32.DestroyIcon(_hIconBig);
                }
                base.Dispose(bDisposing);
                _bDisposed = true;
            }
            return;
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Builds the five menu bar items File, Edit, View, Tool and "?" with localised labels and
        /// 13 x 13 stock icons. Any exception is caught and logged, so a menu failure does not stop
        /// OnCreate from building the rest of the window. A failed CreateAndRegisterMenuBar is
        /// logged and the method continues with the attach.
        /// </summary>
        void AddMenuBar(IntPtr hWnd)
        {
            MenuBar oMenuBar;
            IntPtr  hIcon = IntPtr.Zero;
            Menu    oMenu = null;

            try
            {
                if (CreateAndRegisterMenuBar() == IntPtr.Zero)
                {
                    CConsole.WriteError(
                      "IconEditMainFrame.AddMenuBar() " +
                      "Unable to create and register menu bar.");
                }

                // The MenuBar object is a wrapper over the registered bar; it is disposed at the
                // end of the try block, after ApplyMenuBarForHwnd has run.
                oMenuBar = MenuBar.Attach(GetMenuBarImp());
                {{
                    //- File
                    oMenu = Menu.ConstructWeakMenu(this);
                    // Each submenu is appended to the bar first and then filled. Every entry is
                    // added by id and then, for most, given an icon built from stock bytes, so the
                    // icon is always set after the entry with that id exists.
                    oMenuBar.AppendMenu(oMenu.GetHandle(), CL10n._(
                      "MAINFRAME|Menu", "&File", "Menu bar item", __FILE__));
                    {{
                        oMenu.AppendMenuEntry(MENU_01_FILE_01_NEW_ID, CL10n._(
                          "MAINFRAME|Menu|File", "&New",
                            "Menu item", __FILE__));

                        // hIcon is reused for every menu icon; each call overwrites it with a new
                        // handle that is passed on to the menu.
                        hIcon = OgwwWrapper.Icon.CreateDDBIconFromBytes(
                              OgwwWrapper.StockIcons.ICO_NEW2_13_Bytes(),
                                OgwwWrapper.StockIcons.ICO_NEW2_13_ByteCount(),
                                  13,
                                    13,
                                      false);
                        oMenu.SetMenuItemIcon(MENU_01_FILE_01_NEW_ID, hIcon);

                        oMenu.AppendMenuEntry(MENU_01_FILE_02_OPEN_ID, CL10n._(
                          "MAINFRAME|Menu|File", "&Open\tCtrl · O",
                            "Menu item", __FILE__));

                        hIcon = OgwwWrapper.Icon.CreateDDBIconFromBytes(
                              OgwwWrapper.StockIcons.ICO_OPEN2_13_Bytes(),
                                OgwwWrapper.StockIcons.ICO_OPEN2_13_ByteCount(),
                                  13,
                                    13,
                                      false);
                        oMenu.SetMenuItemIcon(MENU_01_FILE_02_OPEN_ID, hIcon);

                        oMenu.AppendMenuSeparator();

                        oMenu.AppendMenuEntry(MENU_01_FILE_03_SAVE_ID, CL10n._(
                          "MAINFRAME|Menu|File", "&Save\tCtrl · S",
                            "Menu item", __FILE__));

                        hIcon = OgwwWrapper.Icon.CreateDDBIconFromBytes(
                              OgwwWrapper.StockIcons.ICO_SAVE_13_Bytes(),
                                OgwwWrapper.StockIcons.ICO_SAVE_13_ByteCount(),
                                  13,
                                    13,
                                      false);
                        oMenu.SetMenuItemIcon(MENU_01_FILE_03_SAVE_ID, hIcon);

                        oMenu.AppendMenuEntry(MENU_01_FILE_04_SAVEAS_ID, CL10n._(
                          "MAINFRAME|Menu|File", "Save &As",
                            "Menu item", __FILE__));

                        hIcon = OgwwWrapper.Icon.CreateDDBIconFromBytes(
                              OgwwWrapper.StockIcons.ICO_SAVEAS_13_Bytes(),
                                OgwwWrapper.StockIcons.ICO_SAVEAS_13_ByteCount(),
                                  13,
                                    13,
                                      false);
                        oMenu.SetMenuItemIcon(MENU_01_FILE_04_SAVEAS_ID, hIcon);

                        oMenu.AppendMenuSeparator();

                        oMenu.AppendMenuEntry(MENU_01_FILE_0X_QUIT_ID, CL10n._(
                          "MAINFRAME|Menu|File", "&Quit\tCtrl · Q",
                            "Menu item", __FILE__));

                        hIcon = OgwwWrapper.Icon.CreateDDBIconFromBytes(
                              OgwwWrapper.StockIcons.ICO_EXIT_13_Bytes(),
                                OgwwWrapper.StockIcons.ICO_EXIT_13_ByteCount(),
                                  13,
                                    13,
                                      false);
                        oMenu.SetMenuItemIcon(MENU_01_FILE_0X_QUIT_ID, hIcon);
                    }}
                    // oMenu is cleared so the File menu wrapper is not reached again; the
                    // field-held Edit menu follows.
                    oMenu = null;

                    //- Edit
                    _oWeakEditMenu = Menu.ConstructWeakMenu(this);
                    oMenuBar.AppendMenu(_oWeakEditMenu.GetHandle(), CL10n._(
                      "MAINFRAME|Menu", "&Edit", "Menu bar item", __FILE__));
                    {{
                        _oWeakEditMenu.AppendMenuEntry(MENU_02_EDIT_02_UNDO_ID, CL10n._(
                          "MAINFRAME|Menu|Edit", "&Undo\tCtrl · z",
                            "Menu item", __FILE__));

                        hIcon = OgwwWrapper.Icon.CreateDDBIconFromBytes(
                              OgwwWrapper.StockIcons.ICO_UNDO_13_Bytes(),
                                OgwwWrapper.StockIcons.ICO_UNDO_13_ByteCount(),
                                  13,
                                    13,
                                      false);
                        // Edit and View entries get a second, grayscale icon built from the same
                        // handle, next to the colored one.
                        _oWeakEditMenu.SetMenuItemIcon(MENU_02_EDIT_02_UNDO_ID,
                          hIcon,
                            OgwwWrapper.Icon.CreateGrayscaleIcon(hIcon));

                        // Undo and Redo start disabled, as nothing has been edited yet;
                        // UpdateUndoRedoUI switches them with MF_ENABLED or MF_GRAYED as the pixel
                        // editor's undo and redo chains fill and empty.
                        _oWeakEditMenu.EnableMenuItem(MENU_02_EDIT_02_UNDO_ID, Win32.MF_DISABLED);

                        _oWeakEditMenu.AppendMenuEntry(MENU_02_EDIT_01_REDO_ID, CL10n._(
                          "MAINFRAME|Menu|Edit", "&Redo\tCtrl · y",
                            "Menu item", __FILE__));

                        hIcon = OgwwWrapper.Icon.CreateDDBIconFromBytes(
                              OgwwWrapper.StockIcons.ICO_REDO_13_Bytes(),
                                OgwwWrapper.StockIcons.ICO_REDO_13_ByteCount(),
                                  13,
                                    13,
                                      false);
                        _oWeakEditMenu.SetMenuItemIcon(MENU_02_EDIT_01_REDO_ID,
                          hIcon,
                            OgwwWrapper.Icon.CreateGrayscaleIcon(hIcon));

                        _oWeakEditMenu.EnableMenuItem(MENU_02_EDIT_01_REDO_ID, Win32.MF_DISABLED);

                        _oWeakEditMenu.AppendMenuSeparator();

                        _oWeakEditMenu.AppendMenuEntry(MENU_02_EDIT_03_COPY_ID, CL10n._(
                          "MAINFRAME|Menu|Edit", "&Copy\tCtrl · c",
                            "Menu item", __FILE__));

                        hIcon = OgwwWrapper.Icon.CreateDDBIconFromBytes(
                              OgwwWrapper.StockIcons.ICO_COPY_13_Bytes(),
                                OgwwWrapper.StockIcons.ICO_COPY_13_ByteCount(),
                                  13,
                                    13,
                                      false);
                        _oWeakEditMenu.SetMenuItemIcon(MENU_02_EDIT_03_COPY_ID,
                          hIcon,OgwwWrapper.Icon.CreateGrayscaleIcon(hIcon));

                        _oWeakEditMenu.AppendMenuEntry(MENU_02_EDIT_04_PASTE_ID, CL10n._(
                          "MAINFRAME|Menu|Edit", "&Paste\tCtrl · v",
                            "Menu item", __FILE__));

                        hIcon = OgwwWrapper.Icon.CreateDDBIconFromBytes(
                              OgwwWrapper.StockIcons.ICO_PASTE_13_Bytes(),
                                OgwwWrapper.StockIcons.ICO_PASTE_13_ByteCount(),
                                  13,
                                    13,
                                      false);
                        _oWeakEditMenu.SetMenuItemIcon(MENU_02_EDIT_04_PASTE_ID,
                          hIcon,OgwwWrapper.Icon.CreateGrayscaleIcon(hIcon));
                    }}

                    //- View
                    oMenu = Menu.ConstructWeakMenu(this);
                    oMenuBar.AppendMenu(oMenu.GetHandle(), CL10n._(
                      "MAINFRAME|Menu", "Vie&w", "Menu bar item", __FILE__));
                    {{
                        oMenu.AppendMenuEntry(MENU_03_VIEW_01_ZOOMIN_ID, CL10n._(
                          "MAINFRAME|Menu|View", "Zoom &In\tCtrl · +",
                            "Menu item", __FILE__));

                        hIcon = OgwwWrapper.Icon.CreateDDBIconFromBytes(
                              OgwwWrapper.StockIcons.ICO_ZOOMIN_13_Bytes(),
                                OgwwWrapper.StockIcons.ICO_ZOOMIN_13_ByteCount(),
                                  13,
                                    13,
                                      false);
                        oMenu.SetMenuItemIcon(MENU_03_VIEW_01_ZOOMIN_ID,
                          hIcon,
                            OgwwWrapper.Icon.CreateGrayscaleIcon(hIcon));

                        oMenu.AppendMenuEntry(MENU_03_VIEW_02_ZOOMOUT_ID, CL10n._(
                          "MAINFRAME|Menu|View", "Zoom &Out\tCtrl · -",
                            "Menu item", __FILE__));

                        hIcon = OgwwWrapper.Icon.CreateDDBIconFromBytes(
                              OgwwWrapper.StockIcons.ICO_ZOOMOUT_13_Bytes(),
                                OgwwWrapper.StockIcons.ICO_ZOOMOUT_13_ByteCount(),
                                  13,
                                    13,
                                      false);
                        oMenu.SetMenuItemIcon(MENU_03_VIEW_02_ZOOMOUT_ID,
                          hIcon,
                            OgwwWrapper.Icon.CreateGrayscaleIcon(hIcon));
                    }}
                    oMenu = null;

                    //- Tool
                    _oWeakToolMenu = OgwwWrapper.Menu.ConstructWeakMenu(this);
                    oMenuBar.AppendMenu(_oWeakToolMenu.GetHandle(), CL10n._(
                      "MAINFRAME|Menu", "&Tool", "Menu bar item", __FILE__));
                    {{
                        _oWeakToolMenu.AppendMenuEntry(MENU_04_TOOL_01_PEN_ID, CL10n._(
                          "MAINFRAME|Menu|Tool", "&Pen", "Menu item", __FILE__));

                        _oWeakToolMenu.AppendMenuEntry(MENU_04_TOOL_02_ERAZER_ID, CL10n._(
                          "MAINFRAME|Menu|Tool", "&Erazer", "Menu item", __FILE__));

                        _oWeakToolMenu.AppendMenuEntry(MENU_04_TOOL_03_FILL_ID, CL10n._(
                          "MAINFRAME|Menu|Tool", "&Fill", "Menu item", __FILE__));

                        _oWeakToolMenu.AppendMenuEntry(MENU_04_TOOL_04_PIPETTE_ID, CL10n._(
                          "MAINFRAME|Menu|Tool", "Pipett&e", "Menu item", __FILE__));

                        _oWeakToolMenu.AppendMenuSeparator();

                        _oWeakToolMenu.AppendMenuEntry(MENU_04_TOOL_05_SELECT_ID, CL10n._(
                          "MAINFRAME|Menu|Tool", "&Select", "Menu item", __FILE__));
                        // Select is checked to match the initial value of _uiSelectedTool.
                        _oWeakToolMenu.CheckMenuItem(MENU_04_TOOL_05_SELECT_ID, true);

                        _oWeakToolMenu.AppendMenuEntry(MENU_04_TOOL_06_RESIZE_ID, CL10n._(
                          "MAINFRAME|Menu|Tool", "&Resize selection ...",
                            "Menu item", __FILE__));
                        // Resize stays grey until a selection with positive width and height
                        // exists; ApplyUpdatedIconImage and the Select branch of
                        // OnPixelEditNotified update it.
                        _oWeakToolMenu.EnableMenuItem(MENU_04_TOOL_06_RESIZE_ID, Win32.MF_GRAYED);
                    }}

                    //- ?
                    oMenuBar.AppendEntry(MENU_05_HELP_ID, CL10n._(
                      "MAINFRAME|Menu", "&?",
                        "Menu bar item", __FILE__));

                    // The help item is a plain bar entry with MENU_05_HELP_ID rather than a
                    // submenu; the bar is applied to the window only after every submenu is
                    // filled.
                    ApplyMenuBarForHwnd(hWnd);

                }}
                oMenuBar.Dispose();
                oMenuBar = null;
            }
            catch (Exception oException)
            {
                CConsole.WriteError("IconEditMainFrame.AddMenuBar() " +
                  oException.Message);
            }
        }

        /// <summary>
        /// Creates a four-part status bar whose widths are given as fractions; OnPixelEditNotified
        /// later writes X into part 0, Y into part 1, the color into part 2 and the mask flag into
        /// part 3.
        /// </summary>
        void AddStatusBar(IntPtr hWnd)
        {
            float[] fSegments = new float[]{0.15F, 0.15F, 0.5F, 0.3F};
            _oWeakStatusBar = CreateRegisterAndApplyStatusBar(
                  hWnd,
                      (int)CTRL_01_STATUS_BAR_ID,
                        4,
                          fSegments);

            if (_oWeakStatusBar != null)
            {
                // Guarded because the code allows for a null status bar from the create call.
                _oWeakStatusBar.SetText(0, "Ready.");
            }
        }

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/bb760408.aspx
        /// </summary>
        void AddToolBar(IntPtr hWnd)
        {
            // Each button is built the same way: the stock bytes become a 16 x 16 bitmap and mask
            // written into these two variables, the pair goes to AddButton under the command id,
            // both handles are deleted, and a localised tooltip is set for the same id. The button
            // ids equal the menu ids, so a button press reaches the same OnCommand case as the
            // menu entry.
            IntPtr hBitmap16x16 = IntPtr.Zero;
            IntPtr hMask16x16   = IntPtr.Zero;

            // Kept in a field so UpdateUndoRedoUI and OnToolButtonSelected can enable and check
            // its buttons later.
            _oWeakToolBar = CreateRegisterAndApplyToolBar(
                  hWnd,
                    CTRL_02_TOOL_BAR_DEFAULT_ID,
                      16,
                        5);

            //- Add 'File' related buttons.
            {{
                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_NEW2_16_Bytes(), OgwwWrapper.StockIcons.ICO_NEW2_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_01_FILE_01_NEW_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, "", false, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                // Tooltip texts put a short title first, then an empty line, then the description
                // broken over lines with \n.
                _oWeakToolBar.SetButtonToolTip(MENU_01_FILE_01_NEW_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "New" +
                      "\n" +
                        "\n" +
                          "Start with a new" +
                            "\n" +
                              "initial icon file.",
                                "Tool bar item",
                                  __FILE__));

                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_OPEN2_16_Bytes(), OgwwWrapper.StockIcons.ICO_OPEN2_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_01_FILE_02_OPEN_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, "", false, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_01_FILE_02_OPEN_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Open" +
                      "\n" +
                        "\n" +
                          "Open an existing" +
                            "\n" +
                              "icon file.",
                                "Tool bar item",
                                  __FILE__));

                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_SAVE_16_Bytes(), OgwwWrapper.StockIcons.ICO_SAVE_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_01_FILE_03_SAVE_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, String.Empty, true, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_01_FILE_03_SAVE_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Save" +
                      "\n" +
                        "\n" +
                          "Save current state" +
                            "\n" +
                              "to this icon file.",
                                "Tool bar item",
                                  __FILE__));

                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_SAVEAS_16_Bytes(), OgwwWrapper.StockIcons.ICO_SAVEAS_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_01_FILE_04_SAVEAS_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, "", false, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_01_FILE_04_SAVEAS_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Save as" +
                      "\n" +
                        "\n" +
                          "Save current state" +
                            "\n" +
                              "to a new icon file.",
                                "Tool bar item",
                                  __FILE__));
            }}
            //- Add 'Edit' related buttons.
            //-
            {{
                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_UNDO_16_Bytes(), OgwwWrapper.StockIcons.ICO_UNDO_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_02_EDIT_02_UNDO_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, String.Empty, true, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_02_EDIT_02_UNDO_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Undo" +
                      "\n" +
                        "\n" +
                          "Undo last pixel or" +
                            "\n" +
                              "color palette action.",
                                "Tool bar item",
                                  __FILE__));
                // Undo and Redo buttons start disabled, mirroring the Edit menu entries;
                // UpdateUndoRedoUI keeps both in step afterwards.
                _oWeakToolBar.EnableButton(MENU_02_EDIT_02_UNDO_ID, false);

                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_REDO_16_Bytes(), OgwwWrapper.StockIcons.ICO_REDO_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_02_EDIT_01_REDO_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, "", false, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_02_EDIT_01_REDO_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Redo" +
                      "\n" +
                        "\n" +
                          "Redo last undone pixel" +
                            "\n" +
                              "or color palette action.",
                                "Tool bar item",
                                  __FILE__));
                _oWeakToolBar.EnableButton(MENU_02_EDIT_01_REDO_ID, false);

                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_COPY_16_Bytes(), OgwwWrapper.StockIcons.ICO_COPY_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_02_EDIT_03_COPY_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, String.Empty, true, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_02_EDIT_03_COPY_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Copy" +
                      "\n" +
                        "\n" +
                          "Copy icon bytes" +
                            "\n" +
                              "to the clip board.",
                                "Tool bar item",
                                  __FILE__));

                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_PASTE_16_Bytes(), OgwwWrapper.StockIcons.ICO_PASTE_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_02_EDIT_04_PASTE_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, "", false, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_02_EDIT_04_PASTE_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Paste" +
                      "\n" +
                        "\n" +
                          "Paste icon bytes" +
                            "\n" +
                              "from the clip board.",
                                "Tool bar item",
                                  __FILE__));
            }}
            //- Add 'View' related buttons.
            //-
            {{
                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_ZOOMIN_16_Bytes(), OgwwWrapper.StockIcons.ICO_ZOOMIN_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_03_VIEW_01_ZOOMIN_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, String.Empty, true, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_03_VIEW_01_ZOOMIN_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Zoom in" +
                      "\n" +
                        "\n" +
                          "Increase the display" +
                            "\n" +
                              "size of the pixels within" +
                                "\n" +
                                  "the image editor.",
                                    "Tool bar item",
                                      __FILE__));

                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_ZOOMOUT_16_Bytes(), OgwwWrapper.StockIcons.ICO_ZOOMOUT_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_03_VIEW_02_ZOOMOUT_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, "", false, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_03_VIEW_02_ZOOMOUT_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Zoom out" +
                      "\n" +
                        "\n" +
                          "Decrease the display" +
                            "\n" +
                              "size of the pixels within" +
                                "\n" +
                                  "the image editor.",
                                    "Tool bar item",
                                      __FILE__));
            }}
            //- Add 'Tool' related buttons.
            //-
            {{
                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_PEN_16_Bytes(), OgwwWrapper.StockIcons.ICO_PEN_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_04_TOOL_01_PEN_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, String.Empty, true, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_04_TOOL_01_PEN_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Drawing pencil" +
                      "\n" +
                        "\n" +
                          "Set clicked on pixel opaque" +
                            "\n" +
                              "to currently selected color." +
                                "\n" +
                                  "The left button can also be" +
                                    "\n" +
                                      "kept pressed to paint over" +
                                        "\n" +
                                          "multiple pixel.",
                                            "Tool bar item",
                                              __FILE__));

                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_ERAZER_16_Bytes(), OgwwWrapper.StockIcons.ICO_ERAZER_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_04_TOOL_02_ERAZER_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, "", false, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_04_TOOL_02_ERAZER_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Eraser" +
                      "\n" +
                        "\n" +
                          "Set clicked on pixel trans-" +
                            "\n" +
                              "parent to currently selected" +
                                "\n" +
                                  "color. The left button can" +
                                    "\n" +
                                      "also be kept pressed to" +
                                        "\n" +
                                          "paint over multiple pixel.",
                                            "Tool bar item",
                                              __FILE__));

                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_FILLER_16_Bytes(), OgwwWrapper.StockIcons.ICO_FILLER_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_04_TOOL_03_FILL_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, "", false, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_04_TOOL_03_FILL_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Fill" +
                      "\n" +
                        "\n" +
                          "Set clicked on pixel and all" +
                            "\n" +
                              "neighboring pixels with the" +
                                "\n" +
                                  "same current color opaque to" +
                                    "\n" +
                                      "selected color.",
                                        "Tool bar item",
                                          __FILE__));

                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_PIPETTE_16_Bytes(), OgwwWrapper.StockIcons.ICO_PIPETTE_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_04_TOOL_04_PIPETTE_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, "", false, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_04_TOOL_04_PIPETTE_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Pipette" +
                      "\n" +
                        "\n" +
                          "Select the current color" +
                            "\n" +
                              "from the clicked on pixel.",
                                "Tool bar item",
                                  __FILE__));

                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_SELECT_16_Bytes(), OgwwWrapper.StockIcons.ICO_SELECT_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_04_TOOL_05_SELECT_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, String.Empty, true, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_04_TOOL_05_SELECT_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Lasso" +
                      "\n" +
                        "\n" +
                          "Capture a bunch of" +
                            "\n" +
                              "pixels as selected.",
                                "Tool bar item",
                                  __FILE__));
                // Select starts checked, in line with _uiSelectedTool and the Tool menu.
                _oWeakToolBar.CheckButton(MENU_04_TOOL_05_SELECT_ID, true);
            }}
            //- Add separator before various other buttons.
            //-
            {{
                // The separator uses no bitmaps and id 0.
                _oWeakToolBar.AddButton(IntPtr.Zero,
                                        IntPtr.Zero,
                                          0,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.SEP, "", false, false);
            }}
            //- Add 'about' button.
            //-
            {{
                OgwwWrapper.Icon.LoadIconBitmapsFromBytes(OgwwWrapper.StockIcons.ICO_INFO_16_Bytes(), OgwwWrapper.StockIcons.ICO_INFO_16_ByteCount(), 16, 16, true, false, true, ref hBitmap16x16, ref hMask16x16);
                _oWeakToolBar.AddButton(hBitmap16x16,
                                        hMask16x16,
                                          MENU_05_HELP_ID,
                                            Win32.TBSTATE.ENABLED,
                                              Win32.TBSTYLE.BUTTON, "", false, false);
                Win32.DeleteObject(hBitmap16x16);      // Deletes allocated bitmap resource.
                Win32.DeleteObject(hMask16x16);      // Deletes allocated bitmap resource.
                _oWeakToolBar.SetButtonToolTip(MENU_05_HELP_ID, CL10n._(
                  "MAINFRAME|Toolbar", "" +
                    "Help" +
                      "\n" +
                        "\n" +
                          "Open the 'About' dialog.",
                            "Tool bar item",
                              __FILE__));
            }}

            //- Show the tool bar.
            _oWeakToolBar.Show();
        }

        /// <summary>
        /// Reconfigures the color picker when the active image's color count may have changed: a
        /// 16-color palette becomes an 8 x 2 grid and a 256-color palette a 16 x 16 grid, each
        /// color table entry is copied in, and the first color becomes both the picker's active
        /// cell and the icon's selected color. Any other count, such as a true-color image, leaves
        /// the picker untouched.
        /// </summary>
        void AdjustColorCountOfColorPicker(IntPtr hWnd)
        {
            if (( _oWeakColorPicker == null ) || ( _oUniqueCurrentIcon == null ))
            {
                return;
            }
            int nCount = _oUniqueCurrentIcon.GetImageColorTableColorCount(_oUniqueCurrentIcon.GetActiveImageIndex());
            if (( nCount == 16 ) || ( nCount == 256))
            {
                // Set cell dimensions.
                if (nCount == 16)
                {
                    _oWeakColorPicker.SetCellCount(new SIZE(8, 2));
                }
                else
                {
                    // 16 x 16 = 256 cells for a 256-color palette.
                    _oWeakColorPicker.SetCellCount(new SIZE(16, 16));
                }
                // Re-adjust (new counts) color palette.
                for (ushort i = 0; i < nCount; i++)
                {
                    // The loop counter is cast to byte for the color table lookup, which covers
                    // the 256 entries the guard above allows.
                    uint cNewColor = _oUniqueCurrentIcon.GetImageColorTableColorRef(
                                           _oUniqueCurrentIcon.GetActiveImageIndex(),
                                             (byte)i);
                    _oWeakColorPicker.SetColor(
                              i,
                                cNewColor);
                }
                _oWeakColorPicker.SetActiveColorIndex(0);
                _oUniqueCurrentIcon.SetSelectedColor(0);
            }
        }

        /// <summary>
        /// Copies the active image's color table into the picker without changing its grid, then
        /// calls OnColorButtonSelected so the icon's selected color follows the picker's active
        /// cell. Used after undo, redo, color edits and image switches where the color count stays
        /// the same.
        /// </summary>
        void AdjustColorPaletteOfColorPicker()
        {
            if (( _oWeakColorPicker == null ) || ( _oUniqueCurrentIcon == null ))
            {
                return;
            }
            int nCount = _oUniqueCurrentIcon.GetImageColorTableColorCount(
                           _oUniqueCurrentIcon.GetActiveImageIndex());
            // Re-adjust (new counts) color palette.
            for (ushort i = 0; i < nCount; i++)
            {
                uint cNewColor = _oUniqueCurrentIcon.GetImageColorTableColorRef(
                                   _oUniqueCurrentIcon.GetActiveImageIndex(),
                                     (byte)i);
                _oWeakColorPicker.SetColor(
                  i,
                    cNewColor);
            }
            OnColorButtonSelected(CTRL_0X_COLOR_PICKER_ID);
        }

        /// <summary>
        /// Replaces the current icon with a newly loaded or created one and takes ownership of it:
        /// null does nothing, an icon without images is reported and disposed, otherwise the title
        /// is updated, the new icon becomes current, the UI is rebuilt and the old icon is
        /// disposed. A current icon must already exist, which CreateInitialIcon provides during
        /// WM_CREATE.
        /// </summary>
        void ApplyNewIconData(IconData oNewIconData)
        {
            if (oNewIconData == null)
            {
                return;
            }
            int           iImageCount = oNewIconData.GetImageCount();
            String        sIconFile   = oNewIconData.GetFilePath();

            // An icon without images is refused. The current icon stays, and the new one is
            // disposed here.
            if (iImageCount <= 0)
            {
                Wnd.MessageBox(GetHWnd(),
                         String.Format("The icon file '{0}' does not contain any icon image.",
                           sIconFile),
                             String.Empty, MessageBoxFlags.MB_ICONSTOP);
                oNewIconData.Dispose();
                return;
            }
            SetFileNameToWindowTitle(sIconFile);

            // The color counts are read before the swap, so a change, say from 16 to 256 colors,
            // makes ApplyUpdatedIconImage resize the picker grid instead of only copying colors.
            IconData  oOldIconData    = _oUniqueCurrentIcon;
            int       iOldColorCount  = oOldIconData.GetImageColorTableColorCount(
                                            oOldIconData.GetActiveImageIndex());
            int       iNewColorCount  = oNewIconData.GetImageColorTableColorCount(
                                            oNewIconData.GetActiveImageIndex());

            _oUniqueCurrentIcon = oNewIconData;
            ApplyUpdatedIconImage(GetHWnd(), true, ( iOldColorCount != iNewColorCount ));

            // The old icon is disposed only after ApplyUpdatedIconImage has switched the pixel
            // editor and picker to the new one.
            oOldIconData.Dispose();
            oOldIconData = null;
        }

        /// <summary>
        /// Brings all controls in line with _oUniqueCurrentIcon: optionally rebuilds the image
        /// buttons, focuses the active image's button, loads the active image into the pixel
        /// editor, refreshes the picker (grid and colors, or colors only), repaints, updates
        /// undo/redo and enables resize only for a non-empty selection. Callers pass bImagesChanged
        /// when images were added, removed, reordered or replaced, and bColorCountChanged when the
        /// active color count may differ.
        /// </summary>
        void ApplyUpdatedIconImage(IntPtr hWnd, bool bImagesChanged, bool bColorCountChanged)
        {
            IntPtr pIconImageEx = IntPtr.Zero;

            //- Re-create the icon image controls if the images have changed.
            {{
                if (bImagesChanged)
                {
                    // Old buttons are removed before new ones are built, so the column does not
                    // end up with two sets.
                    RemoveImageButtonsAndLayouterCell();
                    CreateImageButtonsAndLayouterCell(hWnd);
                }
            }}
            //- Push down radio state of the active image (physically).
            if (_oWeakImageButtonsLayouterCol != null)
            {
                // The first cell of the image column holds the Start button followed by one button
                // per image, so active image n sits at position n + 1; with image 2 active, the
                // window at position 3 gets the focus. Each wrapper from the walk is disposed once
                // the next one has been fetched.
                LayouterCell oButtonCell = _oWeakImageButtonsLayouterCol.First();
                Wnd          oImageWnd   = oButtonCell.GetFirstRegisteredWindow();
                int          iIndex      = 0;
                while (oImageWnd != null)
                {
                    if (iIndex == (1 + _oUniqueCurrentIcon.GetActiveImageIndex()))
                    {
                        Win32.SetFocus(oImageWnd.GetHWnd());
                    }
                    Wnd  oOldWnd = oImageWnd;
                    oImageWnd = oButtonCell.GetNextRegisteredWindow(oImageWnd);
                    oOldWnd.Dispose();
                    oOldWnd   = null;
                    iIndex ++;
                }
                if (oImageWnd != null)
                {
                    oImageWnd.Dispose();
                    oImageWnd = null;
                }
                oButtonCell.Dispose();
                oButtonCell = null;
            }
            {{
                // The pixel editor receives the active image; if GetImage returns IntPtr.Zero the
                // editor keeps what it showed before.
                pIconImageEx = _oUniqueCurrentIcon.GetImage(_oUniqueCurrentIcon.GetActiveImageIndex());
                if (pIconImageEx != IntPtr.Zero)
                {
                    _oWeakPixelEdit.SetIconImage(pIconImageEx);
                    pIconImageEx = IntPtr.Zero;
                }
            }}
            if (bColorCountChanged)
            {
                //- Re-adjust (new counts) color palette.
                AdjustColorCountOfColorPicker(hWnd);
            }
            else
            {
                //- Re-adjust (new colors only) color palette.
                AdjustColorPaletteOfColorPicker();
            }
            {{
                // The whole frame is invalidated with erase so the children repaint with the new
                // image and palette.
                Win32.InvalidateRect(hWnd, IntPtr.Zero, Win32.TRUE);
                UpdateUndoRedoUI();

                // A selection from (2,3) to (6,3) has height 0, so resize is greyed; one from
                // (2,3) to (6,5) enables it.
                RECT rect = _oWeakPixelEdit.GetSelectionRectangle();
                if (((rect.right - rect.left) > 0) && ((rect.bottom - rect.top) > 0))
                {
                    _oWeakToolMenu.EnableMenuItem(MENU_04_TOOL_06_RESIZE_ID, Win32.MF_ENABLED);
                }
                else
                {
                    _oWeakToolMenu.EnableMenuItem(MENU_04_TOOL_06_RESIZE_ID, Win32.MF_GRAYED);
                }
            }}
        }

        /// <summary>
        /// Fills the image column with one owner-drawn radio-style button per image, preceded by a
        /// "Start" button. The Start button is first added as a single-window cell, which is then
        /// upgraded with all image buttons at once, and a WM_SIZE with the current client size
        /// makes the layouter place them. Nothing is built when the icon has no images, and images
        /// whose data is missing or empty get no button.
        /// </summary>
        void CreateImageButtonsAndLayouterCell(IntPtr hWnd)
        {
            if (_oUniqueCurrentIcon.GetImageCount() == 0)
            {
                return;
            }

            Button           oWeakButtonOwnerdraw  = null; // Recycled for each button.
            POINT            pointButtonOrigin     = new POINT(0, 0);
            // The Start button is 50 x 24, and its cell asks for 24 + 4 = 28 pixels of height.
            SIZE             sizeImage             = new SIZE(50, 24);
            uint             uiButtonStyle         = 0;
            LayouterCell     oSingleCell           = null;
            { // 'Start up' button.
                oWeakButtonOwnerdraw = Button.ConstructWeakOwnerdrawButton(
                     hWnd,
                       IMAGE_BUTTON_01_START_ID,
                         pointButtonOrigin,
                           sizeImage,
                             true,
                               uiButtonStyle);
                oWeakButtonOwnerdraw.SetOwnerdrawOrientation(false);
                oWeakButtonOwnerdraw.SetOwnerdrawOrder(true);
                oWeakButtonOwnerdraw.SetFont("MS Sans Serif", 7, 400);
                oWeakButtonOwnerdraw.SetText("Start");

                oSingleCell = _oWeakImageButtonsLayouterCol
                                  .AddCellVariableDimension("ImageButton", oWeakButtonOwnerdraw.GetWeakImp(), 1.0F, sizeImage.cy + 4);
                oWeakButtonOwnerdraw.Dispose();
                oWeakButtonOwnerdraw = null;
            }
            {{
                //- Collect image weak image button references within stack
                //- variable, BEFORE CELL TO LAYOUTER CALL.
                IntPtr[] aWeakImageButtonArray = new IntPtr[_oUniqueCurrentIcon.GetImageCount()];

                //- Add cell lazily, but use result cell only after the following loop.
                //-
                for (ushort i = 0; i < _oUniqueCurrentIcon.GetImageCount(); i ++)
                {
                    IntPtr pIconImageEx = _oUniqueCurrentIcon.GetImage(i);

                    if (pIconImageEx == IntPtr.Zero)
                    {
                        continue;
                    }
                    ICONIMAGEEX oIconImage = (ICONIMAGEEX)Marshal.PtrToStructure(pIconImageEx, typeof(ICONIMAGEEX));

                    if (OgwwWrapper.Icon.IsEmptyIconImage(oIconImage))
                    {
                        continue;
                    }
                    // Button height grows with the image: biHeight 16 gives max(50, 16 + 34) = 50,
                    // biHeight 64 gives 98. Because sizeImage is overwritten per image, the size
                    // of the last built button is what the upgrade call uses for every cell.
                    sizeImage = new SIZE(50, Math.Max(50, oIconImage.iiHeader.biHeight + 2 * 17));

                    // Only the first image button carries WS_GROUP, which starts the radio group
                    // so the buttons after it belong to the same group.
                    if (i == 0)
                    {
                        uiButtonStyle = Win32.BS_PUSHBUTTON | Win32.BS_AUTORADIOBUTTON | Win32.WS_GROUP;
                    }
                    else
                    {
                        uiButtonStyle = Win32.BS_PUSHBUTTON | Win32.BS_AUTORADIOBUTTON;
                    }
                    // Image i gets id 902 + i, which OnImageButtonSelected turns back into i.
                    oWeakButtonOwnerdraw = Button.ConstructWeakOwnerdrawButton(
                         hWnd,
                           IMAGE_BUTTON_02_FIRST_ID + i,
                             pointButtonOrigin,
                               sizeImage,
                                 true,
                                   uiButtonStyle);
                    oWeakButtonOwnerdraw.SetOwnerdrawOrientation(false);
                    oWeakButtonOwnerdraw.SetOwnerdrawOrder(true);
                    // Enables right-button-up handling on the button; WindowProcPrependet watches
                    // for that notification code to open the shortcut menu.
                    oWeakButtonOwnerdraw.SetStateSensitivityRButtonUp(true);
                    if (_oUniqueCurrentIcon.GetActiveImageIndex() == i)
                    {
                        oWeakButtonOwnerdraw.SetChecked(true);
                    }
                    oWeakButtonOwnerdraw.SetFont("MS Sans Serif", 7, 400);
                    int colCount = _oUniqueCurrentIcon.GetImageColorTableColorCount(i);

                    // The label reads width x height @ colors, for instance "32 x 64 @ 16" when
                    // the header height is 64.
                    String  sText = String.Format("{0} x {1} @ {2}",
                      oIconImage.iiHeader.biWidth,
                        oIconImage.iiHeader.biHeight,
                          colCount);

                    oWeakButtonOwnerdraw.SetText(sText);

                    IntPtr  hIcon = OgwwWrapper.Icon.CreateDDBIconFromImage(pIconImageEx, true);
                    if (hIcon != IntPtr.Zero)
                    {
                        oWeakButtonOwnerdraw.SetIcon(hIcon, false);
                    }
                    // Skipped images leave IntPtr.Zero at their position in the array, while the
                    // count handed to the upgrade is still GetImageCount.
                    aWeakImageButtonArray[i] = oWeakButtonOwnerdraw.GetWeakImp();
                    oWeakButtonOwnerdraw.Dispose();
                    oWeakButtonOwnerdraw = null;
                    pIconImageEx = IntPtr.Zero;
                }

                //- Upgrade cell lazily, AFER COLLECTING WEAK IMAGE BUTTON REFERENCES.
                oSingleCell.UpgradeToMultipeWindows(
                      aWeakImageButtonArray,
                        _oUniqueCurrentIcon.GetImageCount(),
                          3 /*3 columns*/,
                            sizeImage.cx,
                              sizeImage.cy,
                                1);
                // By now the start cell holds all image buttons; only its padding is set before
                // the local wrapper is released.
                oSingleCell.SetPadding(new RECT(2, 2, 2, 2));
                oSingleCell.Dispose();
                oSingleCell = null;
            }}
            //- Force resize and placement of children windows (=> control layouter 'Wnd.Layout()').
            RECT parentClientRect = new RECT(0, 0, 0, 0);
            // Sending WM_SIZE with the current client size makes the layouter place the new
            // buttons immediately. The (ushort) casts keep each dimension within the 16-bit lParam
            // halves.
            if (Win32.GetClientRect(hWnd, out parentClientRect) == Win32.TRUE)
            {
                // MAKELPARAM puts the width in the low and the height in the high 16 bits, so a
                // 600 x 300 client area is sent as 0x012C0258.
                Win32.SendMessage(hWnd, WindowMessages.WM_SIZE, 0, Macros.MAKELPARAM(
                  (ushort)(parentClientRect.right - parentClientRect.left),
                    (ushort)(parentClientRect.bottom - parentClientRect.top)));
            }
        }

        /// <summary>
        /// Replaces the current icon with a fresh one (colors, width, height, the name
        /// "sample.ico", 0) and loads its active image into the pixel editor, so CreateMainContent
        /// must have run first. The name has no directory part, so the first Save goes through the
        /// file dialog.
        /// </summary>
        void CreateInitialIcon(IntPtr hWnd, int nColors, int nWidth, int nHeight)
        {
            if (_oUniqueCurrentIcon != null)
            {
                _oUniqueCurrentIcon.Dispose();
                _oUniqueCurrentIcon = null;
            }
            String fileName = "sample.ico";
            _oUniqueCurrentIcon = IconData.ConstructUniqueIconData(nColors, nWidth, nHeight, fileName, 0);
            _oWeakPixelEdit.SetIconImage(_oUniqueCurrentIcon.GetImage(
                _oUniqueCurrentIcon.GetActiveImageIndex()));

            CMainFrame_SetFileNameToWindowTitleForHWnd(hWnd, _oUniqueCurrentIcon.GetFilePath());
        }

        /// <summary>
        /// Builds the three-column layout once: a fixed 100-pixel column for image buttons, a
        /// variable column of at least 32 pixels for the pixel editor and a fixed 228-pixel column
        /// for the color picker. A second call returns at once because the layouter already exists.
        /// The layouter is registered with the frame, which RemoveMainContent undoes with
        /// UnregisterLayouter.
        /// </summary>
        void CreateMainContent(IntPtr hWnd)
        {
            if (_oUniqueMainContentColLayouter != null)
            {
                return;
            }
            _oUniqueMainContentColLayouter = ColLayouter.ConstructUniqueColLayouter();
            RegisterLayouter(_oUniqueMainContentColLayouter.GetWeakImp());

            LayouterCol oColColors = null;

            _oWeakImageButtonsLayouterCol =
              _oUniqueMainContentColLayouter.AddColFixedWidth(GEO_IMAGEPICKER_WIDTH);

            _oWeakImageEditorLayouterCol =
              _oUniqueMainContentColLayouter.AddColVariableWidth(1, GEO_IMAGEEDITOR_MINIMUM_WIDTH);

            oColColors =
              _oUniqueMainContentColLayouter.AddColFixedWidth(GEO_COLORPICKER_WIDTH);

            POINT  wndOrigin = new POINT(0, 0);
            // The editor starts at 34 x 34 and its layout cell then sizes it; the padding
            // rectangle is handed to the editor itself, while the cell gets its own padding below.
            SIZE   wndSize   = new SIZE(32 + 2, 32 + 2);
            RECT   cellPaddingRect = new RECT(4, 4, 16, 16);

            _oWeakPixelEdit = PixelEdit.ConstructWeakIconEditor(
                hWnd,
                CTRL_02_PIXEL_EDIT_ID,
                wndOrigin,
                wndSize,
                cellPaddingRect);

            LayouterCell oCellEditor = _oWeakImageEditorLayouterCol.AddCellVariableDimension(
                "EditorLayoutCell",
                _oWeakPixelEdit.GetWeakImp(), 1.0F, wndSize.cy);
            oCellEditor.SetPadding(new RECT(0, 2, 0, 2));
            oCellEditor.Dispose();

            // The picker starts at 80 x 80 on the light grey COLOR_WINDOW_BG;
            // AdjustColorCountOfColorPicker later sets its grid to the real palette size.
            _oWeakColorPicker = ColorPicker.ConstructWeakColorPicker(
                hWnd,
                CTRL_0X_COLOR_PICKER_ID,
                new POINT(0, 0),
                new SIZE(80, 80),
                8, 8, COLOR_WINDOW_BG, 0);
            LayouterCell oCellColors = oColColors.AddCellVariableDimension(
                "ActorsLayoutCellColors",
                _oWeakColorPicker.GetWeakImp(), 1.0F, GEO_COLORPICKER_MINIMUM_HEIGHT);
            oCellColors.SetPadding(new RECT(2, 2, 2, 2));
            oCellColors.Dispose();

            // The color column wrapper is needed only here, whereas the other two columns stay in
            // fields for the image buttons and for RemoveMainContent.
            oColColors.Dispose();
        }

        /// <summary>
        /// Copies the picker's active cell index into the icon as its selected color, which the pen
        /// and fill branches of OnPixelEditNotified paint with. Only 16- and 256-color images take
        /// part; for other color counts the icon's selected color is left as it is.
        /// </summary>
        void OnColorButtonSelected(uint wParam)
        {
            if (( _oWeakColorPicker == null ) || ( _oUniqueCurrentIcon == null ))
            {
                return;
            }
            int colCount = _oUniqueCurrentIcon.GetImageColorTableColorCount(_oUniqueCurrentIcon.GetActiveImageIndex());
            if (( colCount == 16 ) || ( colCount == 256))
            {
                uint newColorIndex = _oWeakColorPicker.GetActiveColorIndex();
                _oUniqueCurrentIcon.SetSelectedColor(newColorIndex);
            }
            return;
        }

        /// <summary>
        /// Handles picker notifications, of which only a double click does anything. It opens the
        /// color dialog on the active cell's color and, when a different color comes back, writes
        /// it into palette images through the pixel editor, reloads the picker, repaints both
        /// controls and updates undo/redo. Returns true only in that case, false for cancel, an
        /// unchanged color, other codes or missing controls.
        /// </summary>
        bool OnColorPickerNotified(uint nButtonID, int lParam)
        {
            if (( _oWeakColorPicker == null ) || ( _oUniqueCurrentIcon == null ) || ( _oWeakPixelEdit == null ))
            {
                return false;
            }
            bool      bResult = false;
            // lParam carries the address of the notification header, which is copied into a
            // managed NMHDR.
            NMHDR     pnmh = (NMHDR)Marshal.PtrToStructure((IntPtr)lParam, typeof(NMHDR));

            if (pnmh.code == NCF_COLOR_BTN_DOUBLE_CLICKED)
            {
                // Select a new color for exchange, if allowed.
                uint   selColorIndex = _oWeakColorPicker.GetActiveColorIndex();
                uint   oldColor  = _oWeakColorPicker.GetColor(selColorIndex);
                uint   newColor  = Wnd.ColorDialog(GetHWnd(), oldColor);
                // A cancelled dialog and an unchanged color both leave the palette and undo chain
                // alone.
                if (( newColor != CLR_DIALOG_CANCELED ) && ( newColor != oldColor ))
                {
                    int colCount = _oUniqueCurrentIcon.GetImageColorTableColorCount(
                      _oUniqueCurrentIcon.GetActiveImageIndex());
                    if (( colCount == 16 ) || ( colCount == 256))
                    {
                        // The new color is written only for palette images, through the pixel
                        // editor; the picker then reloads from the icon's color table either way,
                        // so it shows what the table now holds.
                        _oWeakPixelEdit.SetColorTableColor(selColorIndex, newColor);
                    }
                    // Force taking the new selected color within ColorPicker after double click.
                    AdjustColorPaletteOfColorPicker();

                    // Force redraw to take the new colors.
                    Win32.InvalidateRect(_oWeakColorPicker.GetHWnd(), IntPtr.Zero, Win32.TRUE);
                    Win32.InvalidateRect(_oWeakPixelEdit.GetHWnd(), IntPtr.Zero, Win32.TRUE);

                    UpdateUndoRedoUI();

                    bResult = true;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Dispatches WM_COMMAND values. The switch handles menu, tool bar and accelerator ids,
        /// each in its plain and 0x10000 form where both exist; after it, ids 901 to 909 go to the
        /// image handlers, where an lParam equal to NCF_IMAGE_BUTTON_RBUTTONUP opens the shortcut
        /// menu and anything else selects the image. Returns 0 in every case.
        /// </summary>
        int  OnCommand(uint wParam, int lParam)
        {
            switch (wParam)
            {
                case MENU_01_FILE_01_NEW_ID :
                    {
                        String fileName = "sample.ico";
                        // New creates a 16-color 16 x 16 icon named "sample.ico"; ApplyNewIconData
                        // takes ownership and disposes the previous icon.
                        IconData oNewIconData = IconData.ConstructUniqueIconData(16, 16, 16, fileName, 0);
                        ApplyNewIconData(oNewIconData);
                    }
                    break;

                case MENU_01_FILE_02_OPEN_ID :
                case MENU_01_FILE_02_OPEN_IDACC :
                    {
                        String sCaption = "Select an icon";
                        String sDirectory = "";
                        String sFilter = "All|*.*|Icon|*.ico|";
                        String sFilePath = Wnd.FileOpenDialog(
                                             GetHWnd(),
                                               sCaption,
                                                 sDirectory,
                                                   sFilter,
                                                     2,
                                                       0);
                        // An empty result leaves the current icon unchanged.
                        if (!String.IsNullOrEmpty(sFilePath))
                        {
                            CConsole.WriteMessageFws("%ls\n", sFilePath);

                            // Only paths ending in ".ico" are loaded; EndsWith compares
                            // case-sensitively, so "ICON.ICO" is ignored. After loading, the
                            // Pipette tool is selected.
                            if (sFilePath.EndsWith(".ico"))
                            {
                                IconData oNewIconData = IconData.ConstructUniqueIconData(sFilePath, 0);
                                ApplyNewIconData(oNewIconData);

                                OnToolButtonSelected(MENU_04_TOOL_04_PIPETTE_ID);
                            }
                        }
                    }
                    break;

                case MENU_01_FILE_03_SAVE_ID     :
                case MENU_01_FILE_04_SAVEAS_ID   :
                case MENU_01_FILE_03_SAVE_IDACC  :
                case MENU_01_FILE_04_SAVEAS_IDACC:
                    if (_oUniqueCurrentIcon != null)
                    {
                        String  sFilePath = _oUniqueCurrentIcon.GetFilePath();
                        // The stored path decides whether a dialog is needed: a path without a
                        // directory separator, such as the initial "sample.ico", or the plain Save
                        // As id opens the save dialog; otherwise an existing file is overwritten
                        // only after a Yes. The Save As test compares only the plain id, so
                        // MENU_01_FILE_04_SAVEAS_IDACC follows the Save rules.
                        int     iSepPos = sFilePath.LastIndexOf(Path.DirectorySeparatorChar);

                        if (( iSepPos < 0 ) || ( wParam == MENU_01_FILE_04_SAVEAS_ID ))
                        {
                            // No base file path is provided, so display a dialog.
                            String  sCaption = "Save an icon";
                            // For "sample.ico" the directory part is empty and the file name is
                            // "sample.ico", and both preset the dialog.
                            String  sDirectory = Path.GetDirectoryName(sFilePath);
                            String  sFileName = Path.GetFileName(sFilePath);
                            String  sFilter = "Icon|*.ico|";

                            sFilePath = Wnd.FileSaveAsDialog(
                                               GetHWnd(),
                                                 sCaption,
                                                   sDirectory,
                                                     sFileName,
                                                       sFilter,
                                                         1,
                                                           0);
                            // Cancelling the save dialog leaves the switch without saving; a path
                            // chosen in the dialog is written without the overwrite question
                            // below.
                            if (String.IsNullOrEmpty(sFilePath))
                            {
                                break;
                            }
                            OnToolButtonSelected(MENU_04_TOOL_04_PIPETTE_ID);
                        }
                        else if (File.Exists(sFilePath))
                        {
                            // Request overwriting existing files.
                            String  sMessage = "Do you want to override the existing file?";
                            String  sTitle = "File already exists";
                            if (Wnd.MessageBox(
                                          GetHWnd(),
                                            sMessage,
                                              sTitle,
                                                ( MessageBoxFlags.MB_ICONQUESTION |
                                                  MessageBoxFlags.MB_YESNO ) ) != Win32.IDYES)
                            {
                                break;
                            }
                        }

                        if (!String.IsNullOrEmpty(sFilePath))
                        {
                            _oUniqueCurrentIcon.SaveAs(sFilePath);
                        }
                    }
                    break;

                case MENU_01_FILE_0X_QUIT_ID     :
                case MENU_01_FILE_0X_QUIT_IDACC:
                    // Posting the quit message ends the message loop started in Run, which then
                    // destroys the window.
                    IconEditMainFrame.PostQuitMessage(0);
                    break;

                case MENU_02_EDIT_02_UNDO_ID  :
                case MENU_02_EDIT_02_UNDO_IDACC:
                    // Undo runs only when the chain is non-empty; after a successful step the
                    // picker reloads the icon's palette and both controls repaint, and undo/redo
                    // state is refreshed even when Undo returned false.
                    if (( _oWeakPixelEdit != null ) && ( _oWeakPixelEdit.CountUndoChain() > 0 ))
                    {
                        if (_oWeakPixelEdit.Undo())
                        {
                            if (_oWeakColorPicker != null)
                            {
                                //- Set the right colors into the color picker.
                                AdjustColorPaletteOfColorPicker();
                                Win32.InvalidateRect(_oWeakColorPicker.GetHWnd(), IntPtr.Zero, Win32.TRUE);
                            }
                            Win32.InvalidateRect(_oWeakPixelEdit.GetHWnd(), IntPtr.Zero, Win32.TRUE);
                        }
                        UpdateUndoRedoUI();
                    }
                    break;

                case MENU_02_EDIT_01_REDO_ID  :
                case MENU_02_EDIT_01_REDO_IDACC  :
                    // Redo mirrors the undo case, using the redo chain.
                    if (( _oWeakPixelEdit != null ) && ( _oWeakPixelEdit.CountRedoChain() > 0 ))
                    {
                        if (_oWeakPixelEdit.Redo())
                        {
                            if (_oWeakColorPicker != null)
                            {
                                //- Set the right colors into the color picker.
                                AdjustColorPaletteOfColorPicker();
                                Win32.InvalidateRect(_oWeakColorPicker.GetHWnd(), IntPtr.Zero, Win32.TRUE);
                            }
                            Win32.InvalidateRect(_oWeakPixelEdit.GetHWnd(), IntPtr.Zero, Win32.TRUE);
                        }
                        UpdateUndoRedoUI();
                    }
                    break;

                case MENU_02_EDIT_03_COPY_ID  :
                case MENU_02_EDIT_03_COPY_IDACC  :
                    // Copies the active image as a rectangle from (0, 0) to its width and height;
                    // for a 32 x 32 image that is (0, 0, 32, 32).
                    if (_oUniqueCurrentIcon != null)
                    {
                        _oUniqueCurrentIcon.ToClipBoard(
                          GetHWnd(),
                            _oUniqueCurrentIcon.GetActiveImageIndex(),
                              new RECT(0,
                                       0,
                                       _oUniqueCurrentIcon.GetActiveImageWidth(),
                                       _oUniqueCurrentIcon.GetActiveImageHeight()));
                    }
                    break;

                case MENU_02_EDIT_04_PASTE_ID:
                case MENU_02_EDIT_04_PASTE_IDACC:
                    {
                        uint  flgEnumClip = 0;

                        //- Select the best format, JIC the CF_*
                        //- macros are defined as unordered
                        //- bits =:-E
                        uint  fBestCBFormat = 0;

                        // Enumeration starts from 0 and each call returns the next format until 0.
                        // The first CF_DIB or CF_BITMAP seen is remembered, but a CF_BITMAP
                        // anywhere in the list replaces it and ends the scan, so CF_BITMAP wins
                        // when both are present. The clipboard is opened with no owner window and
                        // closed before the data is read.
                        Win32.OpenClipboard(IntPtr.Zero);
                        flgEnumClip = Win32.EnumClipboardFormats(flgEnumClip);

                        while (flgEnumClip != 0)
                        {
                            if (fBestCBFormat == 0)
                            {
                                if ((flgEnumClip == Win32.CF_DIB) ||
                                    (flgEnumClip == Win32.CF_BITMAP))
                                {
                                    fBestCBFormat = flgEnumClip;
                                }
                            }
                            if (flgEnumClip == Win32.CF_BITMAP)
                            {
                                fBestCBFormat = flgEnumClip;
                                break;
                            }
                            flgEnumClip = Win32.EnumClipboardFormats(flgEnumClip);
                        }
                        Win32.CloseClipboard();

                        if ((fBestCBFormat != 0) && (_oUniqueCurrentIcon != null) && (_oWeakPixelEdit != null))
                        {
                            // Only replace icon image, because of the lack of DIB functionality
                            // as long ROS Win32k.sys and user.ddl does not calculate the
                            // vertical dimension of various possible values correct =:-(  .
                            IntPtr pIconImageEx = _oUniqueCurrentIcon.GetImage(
                                                 _oUniqueCurrentIcon.GetActiveImageIndex());
                            // The pasted bitmap is requested with the bit count, width and height
                            // of the active image.
                            if (pIconImageEx != IntPtr.Zero)
                            {
                                ICONIMAGEEX oIconImage = (ICONIMAGEEX)Marshal.PtrToStructure(
                                                             pIconImageEx, typeof(ICONIMAGEEX));
                                IntPtr hBitmap = Bitmap.FromClipBoard(
                                                   fBestCBFormat,
                                                     oIconImage.iiHeader.biBitCount,
                                                       oIconImage.iiHeader.biWidth,
                                                         oIconImage.iiHeader.biHeight);
                                if (hBitmap != IntPtr.Zero)
                                {
                                    if (_oWeakPixelEdit != null)
                                    {
                                        RECT rectSelection = _oWeakPixelEdit.GetSelectionRectangle();
                                        // Without a selection (zero width or height) the whole
                                        // image is replaced; for a 16 x 16 image the rectangle
                                        // becomes (0, 0, 15, 15), the last column and row.
                                        if (( rectSelection.left == rectSelection.right ) ||
                                            ( rectSelection.top  == rectSelection.bottom))
                                        {
                                            rectSelection.left   = 0;
                                            rectSelection.top    = 0;
                                            rectSelection.right  = oIconImage.iiHeader.biWidth - 1;
                                            rectSelection.bottom = oIconImage.iiHeader.biHeight - 1;
                                        }
                                        // A successful replace rebuilds the image buttons, so
                                        // their previews are made from the pasted pixels.
                                        if (_oWeakPixelEdit.ReplaceRegion(hBitmap, rectSelection, false))
                                        {
                                            ApplyUpdatedIconImage(GetHWnd(), true, false);
                                        }
                                    }
                                }
                                pIconImageEx = IntPtr.Zero;
                            }
                        }
                    }
                    break;

                case MENU_03_VIEW_01_ZOOMIN_ID:
                case MENU_03_VIEW_01_ZOOMIN_IDACC:
                    if (( _oUniqueCurrentIcon != null ) && ( _oWeakPixelEdit != null ))
                    {
                        // Zoom doubles and stops at 16: 4 becomes 8, 8 becomes 16, and at 16 the
                        // result stays 16 and Zoom In is greyed in the menu and disabled on the
                        // tool bar. Zoom Out is re-enabled because a larger factor can be halved.
                        int iZoom = Math.Min(ZOOM_MAX, 2 * _oWeakPixelEdit.GetZoom());
                        _oWeakPixelEdit.SetZoom(iZoom);

                        // The menu bar is reached through a temporary wrapper, since the View menu
                        // is not kept in a field; the wrapper is disposed once the entries are
                        // set.
                        MenuBar  oMenuBar = MenuBar.Attach(GetMenuBarImp());
                        if (iZoom >= ZOOM_MAX)
                        {
                            oMenuBar.EnableMenuItem(MENU_03_VIEW_01_ZOOMIN_ID, Win32.MF_GRAYED);
                            Win32.SendMessage(GetHToolBar(), (WindowMessages)ToolBarFlags.TB_ENABLEBUTTON, MENU_03_VIEW_01_ZOOMIN_ID, Win32.FALSE);
                        }
                        oMenuBar.EnableMenuItem(MENU_03_VIEW_02_ZOOMOUT_ID, Win32.MF_ENABLED);
                        oMenuBar.Dispose();
                        Win32.SendMessage(GetHToolBar(), (WindowMessages)ToolBarFlags.TB_ENABLEBUTTON, MENU_03_VIEW_02_ZOOMOUT_ID, Win32.TRUE);
                    }
                    break;

                case MENU_03_VIEW_02_ZOOMOUT_ID:
                case MENU_03_VIEW_02_ZOOMOUT_IDACC:
                    if (( _oUniqueCurrentIcon != null ) && ( _oWeakPixelEdit != null ))
                    {
                        // Integer halving with a floor of 1: 16 becomes 8, 3 becomes 1, and at 1
                        // Zoom Out is greyed and disabled while Zoom In is re-enabled.
                        int iZoom = Math.Max(ZOOM_MIN, _oWeakPixelEdit.GetZoom() / 2);
                        _oWeakPixelEdit.SetZoom(iZoom);

                        MenuBar  oMenuBar = MenuBar.Attach(GetMenuBarImp());
                        if (iZoom <= ZOOM_MIN)
                        {
                            oMenuBar.EnableMenuItem(MENU_03_VIEW_02_ZOOMOUT_ID, Win32.MF_GRAYED);
                            Win32.SendMessage(GetHToolBar(), (WindowMessages)ToolBarFlags.TB_ENABLEBUTTON, MENU_03_VIEW_02_ZOOMOUT_ID, Win32.FALSE);
                        }
                        oMenuBar.EnableMenuItem(MENU_03_VIEW_01_ZOOMIN_ID, Win32.MF_ENABLED);
                        oMenuBar.Dispose();
                        Win32.SendMessage(GetHToolBar(), (WindowMessages)ToolBarFlags.TB_ENABLEBUTTON, MENU_03_VIEW_01_ZOOMIN_ID, Win32.TRUE);
                    }
                    break;

                case MENU_05_HELP_ID   :
                case MENU_05_HELP_IDACC:
                    {
                        // The theme text falls back in steps: "no active theme" unless themes
                        // initialise and are active, then "no valid theme file" unless
                        // GetCurrentThemeName returns 0, in which case the theme file name is
                        // shown.
                        String  sTheme = CL10n._("MAINFRAME|Themes|NoTheme",
                          "no active theme", "About message", __FILE__);
                        if (CThemes.Init())
                        {
                            if (CThemes.Themed())
                            {
                                sTheme = CL10n._("MAINFRAME|Themes|NoFile",
                                  "no valid theme file",
                                    "About message", __FILE__);
                                String sThemeFileName = "";
                                String sColorName = "";
                                String sSizeName = "";
                                if (CThemes.GetCurrentThemeName(
                                      ref sThemeFileName, Win32.MAX_PATH - 1,
                                        ref sColorName, 0,
                                          ref sSizeName, 0) == 0)
                                {
                                    sTheme = sThemeFileName;
                                }
                            }
                        }

                        String  sVersion   = CSystemInfo.GetVersion();
                        // "{0:00.0}" pads to two integer digits and one decimal, so with a '.'
                        // separator an OS version of 6.1 shows as "06.1" and 10 as "10.0".
                        String  sOsVersion = String.Format("{0:00.0}", CSystemInfo.GetOsVersion());

                        String  sTitle     = CL10n._("MAINFRAME|About|Title",
                          "WelbeVan Icon Editor - version {0}", "About title", __FILE__);

                        String  sMessage   = CL10n._("MAINFRAME|About|Message",
                          "This is version {0} (the sixth preview version) of the" +
                            "\n'WelbeVan Icon Editor' running on Windows version {1}." +
                              "\nWindows theme is: {2}" +
                                "\n" +
                                  "\nLimitations are:" +
                                    "\n- 16 color palette icons only," +
                                      "\n- rudimentary copy & paste." +
                                        "\n" +
                                          "\nThe development of this application is to be continued..." +
                                            "\n" +
                                              "\nRegards, Cydelio.",
                          "About message", __FILE__);

                        // The message receives version, OS version and theme in slots 0 to 2, the
                        // title only the version.
                        Wnd.MessageBox(GetHWnd(),
                                       String.Format(sMessage, sVersion, sOsVersion, sTheme),
                                         String.Format(sTitle, sVersion),
                                           MessageBoxFlags.MB_ICONINFORMATION);
                    }
                    break;

                case MENU_04_TOOL_01_PEN_ID     :
                case MENU_04_TOOL_02_ERAZER_ID  :
                case MENU_04_TOOL_03_FILL_ID    :
                case MENU_04_TOOL_04_PIPETTE_ID :
                case MENU_04_TOOL_05_SELECT_ID:
                    // The five tools share one handler that records the tool and moves the check
                    // marks.
                    OnToolButtonSelected(wParam);
                    break;

                case MENU_04_TOOL_06_RESIZE_ID  :
                    OnResizeButtonSelected(wParam);
                    break;

                case CTRL_0X_COLOR_PICKER_ID    :
                    OnColorButtonSelected(wParam);
                    break;

                default:
                    break;
            }
            // Runs after the switch for any wParam, so image button ids, which no case lists, are
            // handled here.
            if (( wParam >= IMAGE_BUTTON_01_START_ID ) && ( wParam <= IMAGE_BUTTON_0X_LAST_ID ))
            {
                //- Some image button is clicked.
                if (lParam == NCF_IMAGE_BUTTON_RBUTTONUP)
                {
                    OnImageButtonNotified(wParam);
                }
                else
                {
                    OnImageButtonSelected(wParam);
                }
            }
            return 0;
        }

        /// <summary>
        /// Builds the window content in a fixed order: bars first, then the layout and controls,
        /// then the initial 16-color 16 x 16 icon, which needs the pixel editor, then a full UI
        /// update, which needs icon, editor, picker, menus and tool bar, and finally accelerators.
        /// Nothing is built when the application singleton is missing.
        /// </summary>
        void OnCreate(IntPtr hWnd, uint wParam, int lParam)
        {
            if (IconEditApplication.GetSingleton() != null)
            {
                AddMenuBar(hWnd);
                AddStatusBar(hWnd);
                AddToolBar(hWnd);

                CreateMainContent(hWnd);
                CreateInitialIcon(hWnd, 16, 16, 16);
                ApplyUpdatedIconImage(hWnd, true, true);

                SetAcceleratorTable();
            }
        }

        /// <summary>
        /// Reverses OnCreate: accelerators, image buttons and content are removed while the
        /// singleton exists, then the current icon is disposed and CL10n cleared.
        /// </summary>
        void OnDestroy(IntPtr hWnd, uint wParam, int lParam)
        {
            if (IconEditApplication.GetSingleton() != null)
            {
                RemoveAcceleratorTable();
                RemoveImageButtonsAndLayouterCell();

                RemoveMainContent();
            }
            _oUniqueCurrentIcon.Dispose();
            _oUniqueCurrentIcon = null;

            CL10n.Clear();
        }

        /// <summary>
        /// Specilized notify and menu for one image button.
        /// </summary>
        void OnImageButtonNotified(uint wParam)
        {
            // Shows the right-click menu for an image button and applies the chosen action. Before
            // this runs, WindowProcPrependet has already passed the same button through OnCommand
            // as a selection, so the active image is normally the one clicked, and Up, Delete and
            // Down act on the active image index.
            if (_oUniqueCurrentIcon == null)
            {
                return;
            }
            String  sMenuText;

            sMenuText = CL10n._("MAINFRAME|ShortcutMenu", "Move up",
              "Menu item", __FILE__);
            String  sMenuText02 = CL10n._("MAINFRAME|ShortcutMenu", "Append image",
              "Menu item", __FILE__);
            String  sMenuText03 = CL10n._("MAINFRAME|ShortcutMenu", "Delete image",
              "Menu item", __FILE__);
            String  sMenuText04 = CL10n._("MAINFRAME|ShortcutMenu", "Move down",
              "Menu item", __FILE__);

            ShortcutMenu  oShortcutMenu = ShortcutMenu.ConstructUniqueShortcutMenu(this);
            oShortcutMenu.AppendMenuEntry(POPUP_IMAGE_01_UP_ID,     sMenuText);
            oShortcutMenu.AppendMenuEntry(POPUP_IMAGE_02_NEW_ID,    sMenuText02);
            oShortcutMenu.AppendMenuEntry(POPUP_IMAGE_03_DELETE_ID, sMenuText03);
            oShortcutMenu.AppendMenuEntry(POPUP_IMAGE_04_DOWN_ID,   sMenuText04);
            ushort  iIndex = 0;
            // The Start button offers only Append, and image 0's button cannot move up. For other
            // buttons iIndex is the id minus 901, so 904 gives 3, which Append uses as its
            // position argument.
            if (wParam == IMAGE_BUTTON_01_START_ID)
            {
                oShortcutMenu.EnableMenuItem(POPUP_IMAGE_01_UP_ID     , Win32.MF_GRAYED);
                oShortcutMenu.EnableMenuItem(POPUP_IMAGE_03_DELETE_ID , Win32.MF_GRAYED);
                oShortcutMenu.EnableMenuItem(POPUP_IMAGE_04_DOWN_ID   , Win32.MF_GRAYED);
            }
            if (wParam == IMAGE_BUTTON_02_FIRST_ID)
            {
                oShortcutMenu      .EnableMenuItem(POPUP_IMAGE_01_UP_ID     , Win32.MF_GRAYED);
                iIndex = 1;
            }
            else
            {
                iIndex = (ushort)(wParam - IMAGE_BUTTON_01_START_ID);
            }

            // Down is greyed for the last image: with 3 images, button 904 gives 904 - 902 = 2,
            // which is not below 3 - 1. Delete is greyed while one image or fewer exists.
            if ((wParam - IMAGE_BUTTON_02_FIRST_ID) >= (_oUniqueCurrentIcon.GetImageCount() - 1))
            {
                oShortcutMenu.EnableMenuItem(POPUP_IMAGE_04_DOWN_ID   , Win32.MF_GRAYED);
            }
            if (_oUniqueCurrentIcon.GetImageCount() <= 1)
            {
                oShortcutMenu.EnableMenuItem(POPUP_IMAGE_03_DELETE_ID , Win32.MF_GRAYED);
            }

            POINT  cursor;
            Win32.GetCursorPos(out cursor);
            // TPM_RETURNCMD makes Track return the chosen id, and 0 when the menu is dismissed,
            // which matches none of the branches below.
            uint   commandID = oShortcutMenu.Track(
                                 ( Win32.TPM_LEFTALIGN | Win32.TPM_TOPALIGN | Win32.TPM_RIGHTBUTTON | Win32.TPM_RETURNCMD ),
                                   cursor);
            oShortcutMenu.Dispose();

            bool   bImagesChanged  = false;
            bool   bColorsOrSizeChanged = false;

            // Up swaps the active image with its predecessor and activates the predecessor's slot,
            // so the moved image stays selected; at index 0 no swap happens.
            if (commandID == POPUP_IMAGE_01_UP_ID)
            {
                iIndex = _oUniqueCurrentIcon.GetActiveImageIndex();
                if (iIndex > 0)
                {
                    iIndex --;
                    _oUniqueCurrentIcon.SwapImage(_oUniqueCurrentIcon.GetActiveImageIndex(), iIndex);
                }
                bColorsOrSizeChanged = true;
            }
            else if (commandID == POPUP_IMAGE_02_NEW_ID)
            {
                // Append asks for size and color depth in a modal dialog; on OK the new image is
                // added at iIndex and made active, and the buttons and palette grid are rebuilt.
                ImageSizeAndDepthDlg  oUniqueIconDlg = ImageSizeAndDepthDlg.ConstructUniqueIconDialog(
                                                         GetHWnd(),
                                                           CL10n._("DIALOG|AddImage", "Add new image",
                                                             "Title", __FILE__),
                                                           new SIZES(210, 140),
                                                             15);
                if (oUniqueIconDlg.Run(true) == Win32.IDOK)
                {
                    SIZE    newImageSize = oUniqueIconDlg.GetSize();
                    ushort  colorDepth   = oUniqueIconDlg.GetColorDepth();

                    // Do the even more tricky job, add a new image and add
                    // image-assigned control.
                    iIndex = _oUniqueCurrentIcon.AddImage(
                               iIndex,
                                 newImageSize,
                                   colorDepth);
                    if (iIndex >= 0)
                    {
                        bImagesChanged = true;
                    }
                }
                oUniqueIconDlg.Dispose();
            }
            else if (commandID == POPUP_IMAGE_03_DELETE_ID)
            {
                // Delete removes the active image and activates the one before it, or image 0 when
                // the first was deleted; with two images and image 1 active, image 0 becomes
                // active.
                if (_oUniqueCurrentIcon.GetImageCount() > 1)
                {
                    ushort   iFormerIndex = _oUniqueCurrentIcon.GetActiveImageIndex();

                    _oUniqueCurrentIcon.RemoveImage(iFormerIndex);

                    if (iFormerIndex > 0)
                    {
                        iIndex = (ushort)(iFormerIndex - 1);
                    }
                    else
                    {
                        iIndex = 0;
                    }
                    bImagesChanged = true;
                }
            }
            else if (commandID == POPUP_IMAGE_04_DOWN_ID)
            {
                // Down swaps the active image with its successor, whose slot becomes active.
                iIndex = (ushort)(_oUniqueCurrentIcon.GetActiveImageIndex() + 1);
                _oUniqueCurrentIcon.SwapImage(_oUniqueCurrentIcon.GetActiveImageIndex(), iIndex);
                bColorsOrSizeChanged = true;
            }

            // Added or removed images may change the color count, so the palette grid is rebuilt;
            // moves rebuild the buttons and copy colors only. Nothing is updated when
            // SetActiveImageIndex refuses the index.
            if (bImagesChanged)
            {
                if (_oUniqueCurrentIcon.SetActiveImageIndex(iIndex))
                {
                    ApplyUpdatedIconImage(GetHWnd(), true, true);
                }
            }
            else if (bColorsOrSizeChanged)
            {
                if (_oUniqueCurrentIcon.SetActiveImageIndex(iIndex))
                {
                    ApplyUpdatedIconImage(GetHWnd(), true, false);
                }
            }
        }

        /// <summary>
        /// Activates the image whose button was clicked: the low word of wParam minus 902 is the
        /// image index, so 905 selects image 3, and the Start button does nothing. The buttons are
        /// not rebuilt; the picker grid is rebuilt only when old and new color counts differ.
        /// </summary>
        void OnImageButtonSelected(uint wParam)
        {
            uint  low16bits = Macros.LOWORD(wParam);

            if (low16bits == IMAGE_BUTTON_01_START_ID)
            {
                return;
            }
            else
            {
                ushort  newIndex = (ushort)(low16bits - IMAGE_BUTTON_02_FIRST_ID);

                if (newIndex <= _oUniqueCurrentIcon.GetImageCount())
                {
                    // Remember former color counts.
                    int    iOldColorCount = _oUniqueCurrentIcon.GetImageColorTableColorCount(_oUniqueCurrentIcon.GetActiveImageIndex());
                    int    iNewColorCount = _oUniqueCurrentIcon.GetImageColorTableColorCount(newIndex);
                    // Change former image.
                    if (_oUniqueCurrentIcon.SetActiveImageIndex(newIndex))
                    {
                        ApplyUpdatedIconImage(GetHWnd(), false, ( iOldColorCount != iNewColorCount ));
                    }
                }
            }
        }

        void OnNcDestroy(IntPtr hWnd, uint wParam, int lParam)
        {
        }

        /// <summary>
        /// Reacts to presses and moves over the pixel editor according to _uiSelectedTool, then
        /// shows position, color and mask in the status bar. Pen and eraser set one pixel, fill
        /// floods from it, pipette copies the pixel's palette index into picker and icon, and
        /// select sets the selection origin on a press and its end on a move. Undo/redo state is
        /// refreshed for every notification, including other codes.
        /// </summary>
        void OnPixelEditNotified(uint wParam, int lParam)
        {
            if (( _oWeakPixelEdit == null ) || ( _oUniqueCurrentIcon == null ))
            {
                return;
            }
            // lParam points to a NOTIFYFROMPIXELEDIT, whose header carries the code and source
            // window and whose nCol and nRow give the pixel.
            PixelEdit.NOTIFYFROMPIXELEDIT oNotify = (PixelEdit.NOTIFYFROMPIXELEDIT)Marshal.PtrToStructure(
                (IntPtr)lParam,
                typeof(PixelEdit.NOTIFYFROMPIXELEDIT));

            int colorCount = _oUniqueCurrentIcon.GetImageColorTableColorCount(
                      _oUniqueCurrentIcon.GetActiveImageIndex());
            if (( oNotify.aNMHDR.code == NCF_PIXELEDIT_LBUTTONDOWN ) ||
                ( oNotify.aNMHDR.code == NCF_PIXELEDIT_MOUSEMOVE  ))
            {
                uint selectedColorIndex = 0;
                bool bMask = false;

                if (( _uiSelectedTool == MENU_04_TOOL_01_PEN_ID ) ||
                    ( _uiSelectedTool == MENU_04_TOOL_02_ERAZER_ID))
                {
                    selectedColorIndex = _oUniqueCurrentIcon.GetSelectedColor();
                    // The eraser paints with the mask flag set, the pen without it.
                    bMask = ( _uiSelectedTool == MENU_04_TOOL_02_ERAZER_ID ) ? true : false;
                    // Presses pass bNoUndo as false and moves pass it as true.
                    bool  bNoUndo = ( oNotify.aNMHDR.code == NCF_PIXELEDIT_MOUSEMOVE );
                    if (_oWeakPixelEdit.SetPixel(oNotify.nCol, oNotify.nRow, selectedColorIndex, bMask, bNoUndo))
                    {
                        Win32.InvalidateRect(oNotify.aNMHDR.hwndFrom, IntPtr.Zero, Win32.TRUE);
                    }
                }
                // Fill runs on moves as well as on presses, using the icon's selected color.
                if (_uiSelectedTool == MENU_04_TOOL_03_FILL_ID)
                {
                    selectedColorIndex = _oUniqueCurrentIcon.GetSelectedColor();
                    bMask = ( _uiSelectedTool == MENU_04_TOOL_02_ERAZER_ID ) ? true : false;
                    if (_oWeakPixelEdit.Fill(oNotify.nCol, oNotify.nRow, selectedColorIndex))
                    {
                        Win32.InvalidateRect(oNotify.aNMHDR.hwndFrom, IntPtr.Zero, Win32.TRUE);
                    }
                }
                // The pixel is read back after any painting, so the status bar and pipette see the
                // value now stored; selectedColorIndex and bMask are overwritten here.
                _oWeakPixelEdit.GetPixel(oNotify.nCol, oNotify.nRow, out selectedColorIndex, out bMask);
                if (_uiSelectedTool == MENU_04_TOOL_04_PIPETTE_ID)
                {
                    //- Change the selected color, but only for 16 and 256 colors/icon.
                    if (( colorCount == 16 ) || ( colorCount == 256 ))
                    {
                        if (_oWeakColorPicker != null)
                        {
                            _oWeakColorPicker.SetActiveColorIndex(selectedColorIndex);
                            Win32.InvalidateRect(_oWeakColorPicker.GetHWnd(), IntPtr.Zero, Win32.TRUE);
                        }
                        OnColorButtonSelected(wParam);
                    }
                }

                if (_uiSelectedTool == MENU_04_TOOL_05_SELECT_ID)
                {
                    if (oNotify.aNMHDR.code == NCF_PIXELEDIT_LBUTTONDOWN)
                    {
                        // The editor is repainted only when it reports a changed origin or
                        // terminus.
                        if (_oWeakPixelEdit.SetSelectionOrigin(oNotify.nCol, oNotify.nRow))
                        {
                            Win32.InvalidateRect(oNotify.aNMHDR.hwndFrom, IntPtr.Zero, Win32.TRUE);
                        }
                    }
                    else
                    {
                        if (_oWeakPixelEdit.SetSelectionTerminus(oNotify.nCol, oNotify.nRow))
                        {
                            Win32.InvalidateRect(oNotify.aNMHDR.hwndFrom, IntPtr.Zero, Win32.TRUE);
                        }
                    }
                    RECT rect = _oWeakPixelEdit.GetSelectionRectangle();
                    if (((rect.right - rect.left) > 0) && ((rect.bottom - rect.top) > 0))
                    {
                        _oWeakToolMenu.EnableMenuItem(MENU_04_TOOL_06_RESIZE_ID, Win32.MF_ENABLED);
                    }
                    else
                    {
                        _oWeakToolMenu.EnableMenuItem(MENU_04_TOOL_06_RESIZE_ID, Win32.MF_GRAYED);
                    }
                }

                // Positions are zero-padded to three digits, so column 7 shows "X: 007".
                String  sText = String.Format("X: {0:D3}", oNotify.nCol);
                _oWeakStatusBar.SetText(0, sText);
                sText = String.Format("Y: {0:D3}", oNotify.nRow);
                _oWeakStatusBar.SetText(1, sText);
                // For palette images selectedColorIndex is an index whose color comes from the
                // table; otherwise it is split directly as a packed color, so 0x0012A0FF shows
                // R/G/B 018/160/255.
                if (( colorCount == 16 ) || ( colorCount == 256 ))
                {
                    // Unpacks 0xAARRGGBB. For 0x00FF8040 this shows R/G/B 255/128/064.
                    uint colorAARRGGBB = _oWeakPixelEdit.GetColorTableAARRGGBB((int)selectedColorIndex);

                    sText = String.Format("Color: {0:D3}  |  R/G/B: {1:D3}/{2:D3}/{3:D3}",
                      selectedColorIndex,
                        (byte)(colorAARRGGBB >> 16),
                          (byte)(colorAARRGGBB >> 8),
                            (byte)colorAARRGGBB);

                    _oWeakStatusBar.SetText(2, sText);
                }
                else
                {
                    sText = String.Format("R/G/B: {0:D3}/{1:D3}/{2:D3}",
                      (byte)(selectedColorIndex >> 16),
                        (byte)(selectedColorIndex >> 8),
                          (byte)selectedColorIndex);

                    _oWeakStatusBar.SetText(2, sText);
                }
                sText = String.Format("Mask: {0}", bMask ? 1 : 0);
                _oWeakStatusBar.SetText(3, sText);
            }
            UpdateUndoRedoUI();
        }

        /// <summary>
        /// Opens the modal resize dialog and, on OK, scales the current selection by the chosen
        /// value; repaint and undo/redo refresh follow only a successful scale, and the dialog is
        /// disposed however it was closed.
        /// </summary>
        void OnResizeButtonSelected(uint wParam)
        {
            SelectionResizehDlg oUniqueScalingDlg =
                SelectionResizehDlg.ConstructUniqueScaleDialog(GetHWnd(),
                  CL10n._("DIALOG|ResizeSselection", "Resize selection", "Title", __FILE__),
                    new SIZES(210, 80),
                      15);

            //Call the dialog visible => modal
            if (oUniqueScalingDlg.Run(true) == Win32.IDOK)
            {

                ushort  wScale = oUniqueScalingDlg.GetScale();

                if (_oWeakPixelEdit.ScaleSelection(wScale))
                {
                    Win32.InvalidateRect(_oWeakPixelEdit.GetHWnd(), IntPtr.Zero, Win32.TRUE);
                    UpdateUndoRedoUI();
                }
            }
            oUniqueScalingDlg.Dispose();
            return;
        }

        /// <summary>
        /// Makes wParam the current tool: each tool's menu check and tool bar check is set to
        /// whether it matches, so exactly one is checked for a tool id and none for any other
        /// value. The eraser sets the icon's selected mask to false, every other value sets it
        /// true.
        /// </summary>
        void OnToolButtonSelected(uint wParam)
        {
            uint  newToolIndex = wParam;

            _oWeakToolMenu.CheckMenuItem(MENU_04_TOOL_01_PEN_ID     , ( newToolIndex == MENU_04_TOOL_01_PEN_ID     ) ? true : false);
            _oWeakToolMenu.CheckMenuItem(MENU_04_TOOL_02_ERAZER_ID  , ( newToolIndex == MENU_04_TOOL_02_ERAZER_ID  ) ? true : false);
            _oWeakToolMenu.CheckMenuItem(MENU_04_TOOL_03_FILL_ID    , ( newToolIndex == MENU_04_TOOL_03_FILL_ID    ) ? true : false);
            _oWeakToolMenu.CheckMenuItem(MENU_04_TOOL_04_PIPETTE_ID , ( newToolIndex == MENU_04_TOOL_04_PIPETTE_ID ) ? true : false);
            _oWeakToolMenu.CheckMenuItem(MENU_04_TOOL_05_SELECT_ID  , ( newToolIndex == MENU_04_TOOL_05_SELECT_ID  )  ? true : false);

            _oWeakToolBar.CheckButton(MENU_04_TOOL_01_PEN_ID    , ( newToolIndex == MENU_04_TOOL_01_PEN_ID     ) ? true : false);
            _oWeakToolBar.CheckButton(MENU_04_TOOL_02_ERAZER_ID , ( newToolIndex == MENU_04_TOOL_02_ERAZER_ID  ) ? true : false);
            _oWeakToolBar.CheckButton(MENU_04_TOOL_03_FILL_ID   , ( newToolIndex == MENU_04_TOOL_03_FILL_ID    ) ? true : false);
            _oWeakToolBar.CheckButton(MENU_04_TOOL_04_PIPETTE_ID, ( newToolIndex == MENU_04_TOOL_04_PIPETTE_ID ) ? true : false);
            _oWeakToolBar.CheckButton(MENU_04_TOOL_05_SELECT_ID , ( newToolIndex == MENU_04_TOOL_05_SELECT_ID  ) ? true : false);

            _uiSelectedTool = newToolIndex;

            if (_oUniqueCurrentIcon != null)
            {
                if (newToolIndex == MENU_04_TOOL_02_ERAZER_ID)
                {
                    _oUniqueCurrentIcon.SetSelectedMask(false);
                }
                else
                {
                    _oUniqueCurrentIcon.SetSelectedMask(true);
                }
            }
            return;
        }

        /// <summary>
        /// SetAcceleratorTable(IntPtr.Zero) installs no table and returns the previous handle,
        /// which is destroyed here if there was one.
        /// </summary>
        void RemoveAcceleratorTable()
        {
            IntPtr  hAcceleratorsOld = SetAcceleratorTable(IntPtr.Zero);

            if (hAcceleratorsOld != IntPtr.Zero)
            {
                Win32.DestroyAcceleratorTable(hAcceleratorsOld);
            }
            return;
        }

        /// <summary>
        /// RemoveLast(true) is called until it returns false, emptying the image column of the
        /// Start cell and all image buttons.
        /// </summary>
        void RemoveImageButtonsAndLayouterCell()
        {
            if (_oWeakImageButtonsLayouterCol != null)
            {
                while (_oWeakImageButtonsLayouterCol.RemoveLast(true)) {}
            }
        }

        /// <summary>
        /// Releases the wrappers in a set order: menus, bars, controls, columns, then the layouter
        /// is unregistered before it is disposed. Returns at once when CreateMainContent has not
        /// run.
        /// </summary>
        void RemoveMainContent()
        {
            if (_oUniqueMainContentColLayouter == null)
            {
                return;
            }

            _oWeakEditMenu.Dispose();
            _oWeakEditMenu = null;
            _oWeakToolMenu.Dispose();
            _oWeakToolMenu = null;

            _oWeakToolBar.Dispose();
            _oWeakToolBar = null;
            _oWeakStatusBar.Dispose();
            _oWeakStatusBar = null;

            _oWeakColorPicker.Dispose();
            _oWeakColorPicker = null;
            _oWeakPixelEdit.Dispose();
            _oWeakPixelEdit = null;

            _oWeakImageEditorLayouterCol.Dispose();
            _oWeakImageEditorLayouterCol = null;
            _oWeakImageButtonsLayouterCol.Dispose();
            _oWeakImageButtonsLayouterCol = null;

            UnregisterLayouter();
            _oUniqueMainContentColLayouter.Dispose();
            _oUniqueMainContentColLayouter = null;
            return;
        }

        /// <summary>
        /// Builds nine Ctrl+key accelerators for Open, Save, Quit, Undo, Redo, Copy, Paste, Zoom In
        /// and Zoom Out and installs them. Each cmd is the plain command id cast to ushort, so the
        /// accelerators reach the same OnCommand cases as the menu entries.
        /// </summary>
        void SetAcceleratorTable()
        {
            ACCEL[]  aAccels = new ACCEL[9];
            // Every entry shares FCONTROL | FVIRTKEY, so the key fields hold virtual-key codes
            // pressed together with Ctrl.
            byte     fState = Win32.FCONTROL | Win32.FVIRTKEY;

            // 'File'
            aAccels[0].fVirt = fState;
            aAccels[0].key   = 0x4F; // VK_X 0xXX, http://msdn.microsoft.com/en-us/library/dd375731(VS.85).aspx
            aAccels[0].cmd   = (ushort)MENU_01_FILE_02_OPEN_ID; //  Ctrl + O

            aAccels[1].fVirt = fState;
            aAccels[1].key   = 0x53; // VK_X 0xXX, http://msdn.microsoft.com/en-us/library/dd375731(VS.85).aspx
            aAccels[1].cmd   = (ushort)MENU_01_FILE_03_SAVE_ID; //  Ctrl + S

            aAccels[2].fVirt = fState;
            aAccels[2].key   = 0x51; // VK_X 0xXX, http://msdn.microsoft.com/en-us/library/dd375731(VS.85).aspx
            aAccels[2].cmd   = (ushort)MENU_01_FILE_0X_QUIT_ID; //  Ctrl + Q

            // 'Edit'
            aAccels[3].fVirt = fState;
            aAccels[3].key   = 0x5A; // VK_X 0xXX, http://msdn.microsoft.com/en-us/library/dd375731(VS.85).aspx
            aAccels[3].cmd   = (ushort)MENU_02_EDIT_02_UNDO_ID; //  Ctrl + Z

            aAccels[4].fVirt = fState;
            aAccels[4].key   = 0x59; // VK_X 0xXX, http://msdn.microsoft.com/en-us/library/dd375731(VS.85).aspx
            aAccels[4].cmd   = (ushort)MENU_02_EDIT_01_REDO_ID; //  Ctrl + Y

            aAccels[5].fVirt = fState;
            aAccels[5].key   = 0x43; // VK_X 0xXX, http://msdn.microsoft.com/en-us/library/dd375731(VS.85).aspx
            aAccels[5].cmd   = (ushort)MENU_02_EDIT_03_COPY_ID;

            aAccels[6].fVirt = fState;
            aAccels[6].key   = 0x56; // VK_X 0xXX, http://msdn.microsoft.com/en-us/library/dd375731(VS.85).aspx
            aAccels[6].cmd   = (ushort)MENU_02_EDIT_04_PASTE_ID;

            // 'View'
            aAccels[7].fVirt = fState;
            aAccels[7].key   = 0xBB; // VK_X 0xXX, http://msdn.microsoft.com/en-us/library/dd375731(VS.85).aspx
            aAccels[7].cmd   = (ushort)MENU_03_VIEW_01_ZOOMIN_ID;

            aAccels[8].fVirt = fState;
            aAccels[8].key   = 0xBD; // VK_X 0xXX, http://msdn.microsoft.com/en-us/library/dd375731(VS.85).aspx
            aAccels[8].cmd   = (ushort)MENU_03_VIEW_02_ZOOMOUT_ID;

            // The new table is installed through the IntPtr overload; RemoveAcceleratorTable later
            // takes it back out and destroys it.
            IntPtr  hAccelsNew = CreateAcceleratorTable(aAccels, aAccels.Length);
            SetAcceleratorTable(hAccelsNew);
        }

        /// <summary>
        /// Enables Undo and Redo in both the Edit menu and the tool bar only while the pixel
        /// editor's matching chain is non-empty. It reads _oWeakPixelEdit, _oWeakEditMenu and
        /// _oWeakToolBar without null checks, so it may run only while the content built by
        /// OnCreate exists.
        /// </summary>
        void UpdateUndoRedoUI()
        {
            if (_oWeakPixelEdit.CountUndoChain() > 0)
            {
                _oWeakEditMenu.EnableMenuItem(MENU_02_EDIT_02_UNDO_ID, Win32.MF_ENABLED);
                _oWeakToolBar.EnableButton(MENU_02_EDIT_02_UNDO_ID, true);
            }
            else
            {
                _oWeakEditMenu.EnableMenuItem(MENU_02_EDIT_02_UNDO_ID, Win32.MF_GRAYED);
                _oWeakToolBar.EnableButton(MENU_02_EDIT_02_UNDO_ID, false);
            }
            if (_oWeakPixelEdit.CountRedoChain() > 0)
            {
                _oWeakEditMenu.EnableMenuItem(MENU_02_EDIT_01_REDO_ID, Win32.MF_ENABLED);
                _oWeakToolBar.EnableButton(MENU_02_EDIT_01_REDO_ID, true);
            }
            else
            {
                _oWeakEditMenu.EnableMenuItem(MENU_02_EDIT_01_REDO_ID, Win32.MF_GRAYED);
                _oWeakToolBar.EnableButton(MENU_02_EDIT_01_REDO_ID, false);
            }
        }

        /// <summary>
        /// Instance side of the window procedure: WM_CREATE, WM_DESTROY, WM_NCDESTROY, WM_COMMAND
        /// and WM_NOTIFY go to their handlers, each inside a try/catch that logs the failure so no
        /// exception leaves the window procedure. Other messages, including the key messages listed
        /// explicitly, are not acted on here.
        /// </summary>
        int WindowProcPrependet(IntPtr hWnd, uint uiMsg, uint wParam, int lParam)
        {
            switch ((WindowMessages)uiMsg)
            {
                case WindowMessages.WM_NCCREATE :
                    break;

                case WindowMessages.WM_CREATE :
                    try
                    {
                        OnCreate(hWnd, wParam, lParam);
                    }
                    catch (Exception oExc)
                    {
                        CConsole.WriteError("IconEditMainFrame.WindowProcPrependet() Processing the WM_CREATE message failed.\n");
                        CConsole.WriteError("-->" + oExc.Message + "\n");
                    }
                    break;

                case WindowMessages.WM_DESTROY :
                    try
                    {
                        OnDestroy(hWnd, wParam, lParam);
                    }
                    catch (Exception oExc)
                    {
                        CConsole.WriteError("IconEditMainFrame.WindowProcPrependet() Processing the WM_DESTROY message failed.\n");
                        CConsole.WriteError("-->" + oExc.Message + "\n");
                    }
                    break;

                case WindowMessages.WM_NCDESTROY :
                    try
                    {
                        OnNcDestroy(hWnd, wParam, lParam);
                    }
                    catch (Exception oExc)
                    {
                        CConsole.WriteError("IconEditMainFrame.WindowProcPrependet() Processing the WM_NCDESTROY message failed.\n");
                        CConsole.WriteError("-->" + oExc.Message + "\n");
                    }
                    break;

                case WindowMessages.WM_COMMAND :
                    try
                    {
                        OnCommand(wParam, lParam);
                    }
                    catch (Exception oExc)
                    {
                        CConsole.WriteError("IconEditMainFrame.WindowProcPrependet() Processing the WM_COMMAND message failed.\n");
                        CConsole.WriteError("-->" + oExc.Message + "\n");
                    }
                    break;
 
                case WindowMessages.WM_NOTIFY :
                    // For WM_NOTIFY, wParam holds the sending control's id, so ids 901 to 909
                    // identify image buttons and the rest are matched against the pixel editor and
                    // color picker.
                    if (( wParam >= IMAGE_BUTTON_01_START_ID ) && ( wParam <= IMAGE_BUTTON_0X_LAST_ID ))
                    {
                        //- Specilized notification for image related buttons.
                        try
                        {
                            // The notification is read through the pixel editor's structure only
                            // to look at its header code.
                            PixelEdit.NOTIFYFROMPIXELEDIT pnmh = (PixelEdit.NOTIFYFROMPIXELEDIT)Marshal.PtrToStructure((IntPtr)lParam, typeof(PixelEdit.NOTIFYFROMPIXELEDIT));
                            if (pnmh.aNMHDR.code == NCF_IMAGE_BUTTON_RBUTTONUP)
                            {
                                // A right-button release first runs OnCommand with the pointer as
                                // lParam, which normally takes the selection branch and activates
                                // that image; then a WM_COMMAND with lParam
                                // NCF_IMAGE_BUTTON_RBUTTONUP is posted, so the shortcut menu opens
                                // on a later pass of the message loop with the image already
                                // active.
                                OnCommand(wParam, lParam);
                                Win32.PostMessage(hWnd, WindowMessages.WM_COMMAND, wParam, NCF_IMAGE_BUTTON_RBUTTONUP);
                            }
                        }
                        catch (Exception oExc)
                        {
                            CConsole.WriteError("IconEditMainFrame.WindowProcPrependet() Processing the pixel edit specific notification message failed.\n");
                            CConsole.WriteError("-->" + oExc.Message + "\n");
                        }
                    }
                    else
                    {
                        switch (wParam)
                        {
                          case CTRL_02_PIXEL_EDIT_ID:
                              try
                              {
                                  OnPixelEditNotified(wParam, lParam);
                              }
                              catch (Exception oExc)
                              {
                                  CConsole.WriteError("IconEditMainFrame.WindowProcPrependet() Processing the generic notification message for pixel edit control failed.\n");
                                  CConsole.WriteError("-->" + oExc.Message + "\n");
                              }
                              break;
                          case CTRL_0X_COLOR_PICKER_ID:
                              try
                              {
                                  OnColorPickerNotified(wParam, lParam);
                              }
                              catch (Exception oExc)
                              {
                                  CConsole.WriteError("IconEditMainFrame.WindowProcPrependet() Processing the generic notification message for color picker control failed.\n");
                                  CConsole.WriteError("-->" + oExc.Message + "\n");
                              }
                              break;
                         default:
                             break;
                        }
                    }
                    break;

                case WindowMessages.WM_KEYDOWN :
                    break;

                case WindowMessages.WM_KEYUP:
                    break;

                default:
                    break;
            }
            // Every message gets TRUE, whether or not a case handled it.
            return Win32.TRUE;
        }

        #endregion // methods
    }
}
