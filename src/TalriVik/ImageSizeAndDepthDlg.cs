/*
 * Shows a dialog where the user picks a new image size, either from preset radio buttons or as a
 * typed width and height, plus a color depth of 16 or 256. ConstructUniqueIconDialog creates the
 * native dialog and wraps it. The constructor then registers a static handler and adds every
 * control, laid out from the dialog's initial size. The static handler reaches the instance
 * through _oSingleton, which each constructor sets and Dispose clears. On WM_INITDIALOG the
 * default radios are checked, and on WM_DESTROY the selections are copied into fields so the
 * getters still return them once the window is gone.
 */
using System;
using OgwwWrapper;



namespace TalriVik
{
	public class ImageSizeAndDepthDlg : OgwwWrapper.Dialog
	{
		/// <summary>
		/// Control IDs used by AddControl and Win32 calls. The size radios occupy the contiguous
		/// range 101 to 107, which both CheckRadioButton and the OnDestroy scan rely on, so a new
		/// size radio needs an ID inside it.
		/// </summary>
		public const ushort DEPTH_016 = 201;
		public const ushort DEPTH_256 = 202;
		public const ushort DEPTH_GROUP = 201;
		public const ushort SIZE_08x08 = 101;
		public const ushort SIZE_13x13 = 102;
		public const ushort SIZE_16x16 = 103;
		public const ushort SIZE_24x24 = 104;
		public const ushort SIZE_32x32 = 105;
		public const ushort SIZE_48x48 = 106;
		public const ushort SIZE_CUST = 107;
		public const ushort SIZE_GROUP = 100;
		public const ushort SIZE_HEIGHT = 110;
		public const ushort SIZE_HPX = 111;
		public const ushort SIZE_WIDTH = 108;
		public const ushort SIZE_WPX = 109;

		/// <summary>
		/// Null-terminated byte string passed as the last argument of every CL10n._ call in this
		/// class.
		/// </summary>
		private static byte[] __FILE__ = { (byte)'I', (byte)'c', (byte)'o', (byte)'n', (byte)'D', (byte)'i', (byte)'a', (byte)'l', (byte)'o', (byte)'g', (byte)'\0' };

		/// <summary>
		/// Instance the static handler forwards to; constructing a new dialog replaces any earlier
		/// one here.
		/// </summary>
		private static ImageSizeAndDepthDlg _oSingleton = null;



		/// <summary>
		/// If creating the native dialog or the wrapper throws, the exception message is written to
		/// the console and null is returned, so callers must check for null. Passing true makes the
		/// wrapper own the native dialog, which Dispose then destructs.
		/// </summary>
		public static ImageSizeAndDepthDlg ConstructUniqueIconDialog(IntPtr hWndParent, string wszDialogTitle, OgwwWrapper.SIZES sizesInitialSize, uint crBgColor)
		{
			try
			{
				IntPtr lpDlgImp = ConstructDialogImp(hWndParent, wszDialogTitle, sizesInitialSize, crBgColor);

				return new ImageSizeAndDepthDlg(lpDlgImp, true);
			}
			catch (Exception e)
			{
				CConsole.WriteError(e.Message);

				return null;
			}
		}



		public static ImageSizeAndDepthDlg GetSingleton()
		{
			return _oSingleton;
		}



		/// <summary>
		/// Static so it can be wrapped in the WNDPROCCB delegate; it reaches instance state only
		/// through GetSingleton and skips WM_DESTROY handling when no instance is registered.
		/// </summary>
		private static int StaticDialogProcPrependet(IntPtr hDlg, uint uiMsg, uint wParam, int lParam)
		{
			switch (uiMsg)
			{
				case (uint)WindowMessages.WM_DESTROY:
				{
					if (GetSingleton() != null)
						GetSingleton().OnDestroy(hDlg, wParam, lParam);

					return Win32.TRUE;
				}
				case (uint)WindowMessages.WM_INITDIALOG:
				{
					// CheckRadioButton checks the last ID and unchecks every other ID in the
					// range, so 16px * 16px becomes the only checked size among 101 to 107.
					Win32.CheckRadioButton(hDlg, SIZE_08x08, SIZE_CUST, SIZE_16x16);
					Win32.CheckRadioButton(hDlg, DEPTH_016, DEPTH_256, DEPTH_016);

					return Win32.TRUE;
				}
			}

			return Win32.TRUE;
		}



		/// <summary>
		/// Set by OnDestroy to the ID of the checked size radio, or 0 if none was checked.
		/// </summary>
		private ushort _wSelectedSizeRadioButton;
		/// <summary>
		/// Width and height typed into the custom edits, each 16 when its box did not hold a
		/// number.
		/// </summary>
		private OgwwWrapper.SIZE _sizeTypedCustomImageSize;
		/// <summary>
		/// Size of the checked preset radio, or the typed size for Custom.
		/// </summary>
		private OgwwWrapper.SIZE _sizeSelectedNewImageSize;
		/// <summary>
		/// 16 or 256, matching the depth radio labels.
		/// </summary>
		private ushort _wSelectedImageDepth;



		/// <summary>
		/// Sets the same defaults as the other constructor, but creates no native dialog and
		/// registers no handler.
		/// </summary>
		private ImageSizeAndDepthDlg()
		{
			_wSelectedSizeRadioButton = 0;
			_sizeTypedCustomImageSize = new OgwwWrapper.SIZE(16, 16);
			_sizeSelectedNewImageSize = new OgwwWrapper.SIZE(16, 16);
			_wSelectedImageDepth = 16;

			_oSingleton = this;
		}



		private ImageSizeAndDepthDlg(IntPtr pDialogImp, bool bHoldsImpAsUnique)
			: base(pDialogImp, bHoldsImpAsUnique)
		{
			_wSelectedSizeRadioButton = 0;
			_sizeTypedCustomImageSize = new OgwwWrapper.SIZE(16, 16);
			_sizeSelectedNewImageSize = new OgwwWrapper.SIZE(16, 16);
			_wSelectedImageDepth = 16;

			_oSingleton = this;

			RegisterWindowProcPrependet(new OgwwWrapper.Win32.WNDPROCCB(StaticDialogProcPrependet));

			// Layout uses a 5-unit border and a 14-unit button height. For an initial size of 250
			// x 150, the bottom button row sits at y = 131, with Cancel at x = 195, OK at x = 140
			// and Help at x = 5.
			short bBorder = 5;
			short cyDefBtn = 14;

			OgwwWrapper.SIZES sizesDialogInitialSize = GetInitialSize();

			// ====

			OgwwWrapper.POINTS pt = new OgwwWrapper.POINTS(bBorder, bBorder);

			// The left group is 144 wide and fills the height above the buttons, cy - 15 - 14,
			// which is 121 for cy = 150.
			OgwwWrapper.SIZES sz = new OgwwWrapper.SIZES(144, (short)(sizesDialogInitialSize.cy - 3 * bBorder - cyDefBtn));

			uint dwChildStyle = (uint)WindowStyles.WS_CHILD | (uint)WindowStyles.WS_VISIBLE;

			AddControl(dwChildStyle | (uint)ButtonStyle.BS_PUSHBUTTON |                                             (uint)WindowStyles.WS_TABSTOP, (uint)WindowStyles_Ex.WS_EX_LEFT,
				(short)(sizesDialogInitialSize.cx - 1 * bBorder - 50), (short)(sizesDialogInitialSize.cy - cyDefBtn - 1 * bBorder),  50, cyDefBtn, (ushort)MessageBoxFlags.IDCANCEL, ITEM_CLASS_BUTTON, CL10n._("DIALOG|AddImage", "&Cancel", "Button", __FILE__), ITEM_FLAG_NONE);
			AddControl(dwChildStyle | (uint)ButtonStyle.BS_DEFPUSHBUTTON |                                          (uint)WindowStyles.WS_TABSTOP, (uint)WindowStyles_Ex.WS_EX_LEFT,
				(short)(sizesDialogInitialSize.cx - 2 * bBorder - 50 - 50), (short)(sizesDialogInitialSize.cy - cyDefBtn - 1 * bBorder),  50, cyDefBtn, (ushort)MessageBoxFlags.IDOK, ITEM_CLASS_BUTTON, CL10n._("DIALOG|AddImage", "&OK", "Button", __FILE__), ITEM_FLAG_NONE);
			AddControl(dwChildStyle | (uint)ButtonStyle.BS_PUSHBUTTON |                                                          (uint)WindowStyles.WS_TABSTOP, (uint)WindowStyles_Ex.WS_EX_LEFT,
				(short)(1 * bBorder), (short)(sizesDialogInitialSize.cy - cyDefBtn - 1 * bBorder),  50, cyDefBtn, (ushort)MessageBoxFlags.IDHELP, ITEM_CLASS_BUTTON, CL10n._("DIALOG|AddImage", "&Help", "Button", __FILE__), ITEM_FLAG_NONE);

			// ====

			AddControl(dwChildStyle | (uint)ButtonStyle.BS_GROUPBOX | 0 | (uint)WindowStyles.WS_GROUP, 0,
				pt.x, pt.y,  sz.cx, sz.cy, SIZE_GROUP, ITEM_CLASS_BUTTON, CL10n._("DIALOG|AddImage", "Icon size", "Icon size group", __FILE__), ITEM_FLAG_NONE);
			// Size radios stack 14 apart starting at y = pt.y + 7 = 12, so Custom lands at 12 + 6
			// * 14 = 96. Only the first radio has WS_TABSTOP, and the group box's WS_GROUP opens
			// the group the radios belong to.
			AddControl(dwChildStyle | (uint)ButtonStyle.BS_AUTORADIOBUTTON | 0 | (uint)WindowStyles.WS_TABSTOP,                                                                                       0,
				(short)(pt.x + 1 * bBorder), (short)(pt.y + 7),  (short)(sz.cx - 2 * bBorder), (short)(cyDefBtn + 2), SIZE_08x08, ITEM_CLASS_BUTTON, "08px * 08px", ITEM_FLAG_NONE);
			AddControl(dwChildStyle | (uint)ButtonStyle.BS_AUTORADIOBUTTON | 0 | 0,                                                                                                                       0,
				(short)(pt.x + 1 * bBorder), (short)(pt.y + 7 + 1 * cyDefBtn),  (short)(sz.cx - 2 * bBorder), (short)(cyDefBtn + 2), SIZE_13x13, ITEM_CLASS_BUTTON, "13px * 13px (menu icon)", ITEM_FLAG_NONE);
			// ITEM_FLAG_SELECTED marks the same preset that WM_INITDIALOG checks.
			AddControl(dwChildStyle | (uint)ButtonStyle.BS_AUTORADIOBUTTON | 0 | 0,                                                                                                                       0,
				(short)(pt.x + 1 * bBorder), (short)(pt.y + 7 + 2 * cyDefBtn),  (short)(sz.cx - 2 * bBorder), (short)(cyDefBtn + 2), SIZE_16x16, ITEM_CLASS_BUTTON, "16px * 16px (tool bar icon)", ITEM_FLAG_SELECTED);
			AddControl(dwChildStyle | (uint)ButtonStyle.BS_AUTORADIOBUTTON | 0 | 0,                                                                                                                       0,
				(short)(pt.x + 1 * bBorder), (short)(pt.y + 7 + 3 * cyDefBtn),  (short)(sz.cx - 2 * bBorder), (short)(cyDefBtn + 2), SIZE_24x24, ITEM_CLASS_BUTTON, "24px * 24px", ITEM_FLAG_NONE);
			AddControl(dwChildStyle | (uint)ButtonStyle.BS_AUTORADIOBUTTON | 0 | 0,                                                                                                                       0,
				(short)(pt.x + 1 * bBorder), (short)(pt.y + 7 + 4 * cyDefBtn),  (short)(sz.cx - 2 * bBorder), (short)(cyDefBtn + 2), SIZE_32x32, ITEM_CLASS_BUTTON, "32px * 32px", ITEM_FLAG_NONE);
			AddControl(dwChildStyle | (uint)ButtonStyle.BS_AUTORADIOBUTTON | 0 | 0,                                                                                                                       0,
				(short)(pt.x + 1 * bBorder), (short)(pt.y + 7 + 5 * cyDefBtn),  (short)(sz.cx - 2 * bBorder), (short)(cyDefBtn + 2), SIZE_48x48, ITEM_CLASS_BUTTON, "48px * 48px", ITEM_FLAG_NONE);
			AddControl(dwChildStyle | (uint)ButtonStyle.BS_AUTORADIOBUTTON | 0 | 0,                                                                                                                       0,
				(short)(pt.x + 1 * bBorder), (short)(pt.y + 7 + 6 * cyDefBtn),  45, 16, SIZE_CUST, ITEM_CLASS_BUTTON, CL10n._("DIALOG|AddImage", "Custom", "Icon size group", __FILE__), ITEM_FLAG_NONE);
			// The width edit sits right of Custom at x = 65, y = 98, and its WS_GROUP ends the
			// radio group. The height edit follows at x = 105 with the px labels between them.
			// Both start at "16" to match the field defaults.
			AddControl(dwChildStyle | (uint)WindowStyles.WS_GROUP | (uint)WindowStyles.WS_TABSTOP | (uint)WindowStyles.WS_BORDER | (uint)EditControlStyles.ES_LEFT, 0,
				(short)(pt.x + 1 * bBorder + 55), (short)(2 + pt.y + 7 + 6 * cyDefBtn),  20, cyDefBtn, SIZE_WIDTH, ITEM_CLASS_EDIT, "16", ITEM_FLAG_NONE);
			AddControl(dwChildStyle | (uint)WindowStyles.WS_GROUP | 0,   0,
				(short)(pt.x + 1 * bBorder + 55 + 22), (short)(3 + pt.y + 7 + 6 * cyDefBtn),  15, (short)(cyDefBtn - 2), SIZE_WPX, ITEM_CLASS_STATIC, "px *", ITEM_FLAG_NONE);
			AddControl(dwChildStyle | (uint)WindowStyles.WS_GROUP | (uint)WindowStyles.WS_TABSTOP | (uint)WindowStyles.WS_BORDER | (uint)EditControlStyles.ES_LEFT, 0,
				(short)(pt.x + 1 * bBorder + 55 + 1 * bBorder + 35), (short)(2 + pt.y + 7 + 6 * cyDefBtn),  20, cyDefBtn, SIZE_HEIGHT, ITEM_CLASS_EDIT, "16", ITEM_FLAG_NONE);
			AddControl(dwChildStyle | (uint)WindowStyles.WS_GROUP | 0,   0,
				(short)(pt.x + 1 * bBorder + 55 + 1 * bBorder + 57), (short)(3 + pt.y + 7 + 6 * cyDefBtn),  20, (short)(cyDefBtn - 2), SIZE_HPX, ITEM_CLASS_STATIC, "px", ITEM_FLAG_NONE);

			// ====

			pt = new OgwwWrapper.POINTS((short)(sz.cx + 2 * bBorder), bBorder);

			// The depth group starts 10 units right of the size group and takes the remaining
			// width, cx - 144 - 15, which is 91 for cx = 250.
			sz = new OgwwWrapper.SIZES((short)(sizesDialogInitialSize.cx - sz.cx - 3 * bBorder), sz.cy);

			AddControl(dwChildStyle | (uint)WindowStyles.WS_GROUP | (uint)ButtonStyle.BS_GROUPBOX, 0,
				pt.x, pt.y,  sz.cx, sz.cy, DEPTH_GROUP, ITEM_CLASS_BUTTON, CL10n._("DIALOG|AddImage", "Color depth", "Color depth group", __FILE__), ITEM_FLAG_NONE);
			// Both depth radios are created with WS_DISABLED, so the user cannot change the depth
			// that WM_INITDIALOG checks.
			AddControl(dwChildStyle | (uint)ButtonStyle.BS_AUTORADIOBUTTON | 0 | (uint)WindowStyles.WS_TABSTOP | (uint)WindowStyles.WS_DISABLED, 0,
				(short)(pt.x + 1 * bBorder), (short)(pt.y + 7),  (short)(sz.cx - 2 * bBorder), 16, DEPTH_016, ITEM_CLASS_BUTTON, "16", ITEM_FLAG_SELECTED);
			AddControl(dwChildStyle | (uint)ButtonStyle.BS_AUTORADIOBUTTON | 0 | 0 | (uint)WindowStyles.WS_DISABLED                                                                                                          , 0,
				(short)(pt.x + 1 * bBorder), (short)(pt.y + 7 + 1 * cyDefBtn),  (short)(sz.cx - 2 * bBorder), 16, DEPTH_256, ITEM_CLASS_BUTTON, "256", ITEM_FLAG_NONE);
		}



		/// <summary>
		/// Runs while the controls still exist and copies their state into fields, which the
		/// getters read afterwards.
		/// </summary>
		private int OnDestroy(IntPtr hDlg, uint wParam, int lParam)
		{
			_wSelectedSizeRadioButton = 0;

			IntPtr hCtrl = IntPtr.Zero;

			// Scans the size IDs in ascending order and keeps the first checked one. If none is
			// checked, the ID stays 0 and the size falls through to the custom branch below.
			for (ushort wId = SIZE_08x08; wId <= SIZE_CUST; wId++)
			{
				hCtrl = Win32.GetDlgItem(hDlg, wId);

				if ((hCtrl != IntPtr.Zero) && (Win32.IsWindow(hCtrl) == Win32.TRUE))
				{
					if ((Win32.SendMessage(hCtrl, WindowMessages.BM_GETSTATE, 0, 0) & (int)ButtonState.BST_CHECKED) == (int)ButtonState.BST_CHECKED)
					{
						_wSelectedSizeRadioButton = wId;
						break;
					}
				}
			}

			// An unsigned GetDlgItemInt read clears the flag when the box is empty or not a
			// number, and the value then falls back to 16. For example, a width of "abc" with a
			// height of "20" gives 16 x 20.
			int pbSuccX = Win32.TRUE;

			uint x = Win32.GetDlgItemInt(hDlg, SIZE_WIDTH,  ref pbSuccX, Win32.FALSE);

			if (pbSuccX != Win32.TRUE)
				x = 16;


			int pbSuccY = Win32.TRUE;

			uint y = Win32.GetDlgItemInt(hDlg, SIZE_HEIGHT, ref pbSuccY, Win32.FALSE);

			if (pbSuccY != Win32.TRUE)
				y = 16;


			_sizeTypedCustomImageSize = new OgwwWrapper.SIZE((int)x, (int)y);

			if (_wSelectedSizeRadioButton == SIZE_08x08)
			{
				_sizeSelectedNewImageSize = new OgwwWrapper.SIZE(8 , 8 );
			}
			else if (_wSelectedSizeRadioButton == SIZE_13x13)
			{
				_sizeSelectedNewImageSize = new OgwwWrapper.SIZE(13, 13);
			}
			else if (_wSelectedSizeRadioButton == SIZE_16x16)
			{
				_sizeSelectedNewImageSize = new OgwwWrapper.SIZE(16, 16);
			}
			else if (_wSelectedSizeRadioButton == SIZE_24x24)
			{
				_sizeSelectedNewImageSize = new OgwwWrapper.SIZE(24, 24);
			}
			else if (_wSelectedSizeRadioButton == SIZE_32x32)
			{
				_sizeSelectedNewImageSize = new OgwwWrapper.SIZE(32, 32);
			}
			else if (_wSelectedSizeRadioButton == SIZE_48x48)
			{
				_sizeSelectedNewImageSize = new OgwwWrapper.SIZE(48, 48);
			}
			else
			{
				// Covers SIZE_CUST and the case where no radio was checked, returning the size
				// read just above.
				_sizeSelectedNewImageSize = GetCustomSize();
			}

			// Depth defaults to 16 and becomes 256 only when the DEPTH_256 radio reports
			// BST_CHECKED.
			_wSelectedImageDepth = 16;

			hCtrl = Win32.GetDlgItem(hDlg, DEPTH_256);

			if ((hCtrl != IntPtr.Zero) && (Win32.IsWindow(hCtrl) == Win32.TRUE))
			{
				if ((Win32.SendMessage(hCtrl, WindowMessages.BM_GETSTATE, 0, 0) & (int)ButtonState.BST_CHECKED) == (int)ButtonState.BST_CHECKED)
				{
					_wSelectedImageDepth = 256;
				}
			}

			return 0;
		}



		public ushort GetColorDepth()
		{
			return _wSelectedImageDepth;
		}



		public OgwwWrapper.SIZE GetCustomSize()
		{
			return _sizeTypedCustomImageSize;
		}



		public ushort GetSelectedSizeRadioButton()
		{
			return _wSelectedSizeRadioButton;
		}



		public OgwwWrapper.SIZE GetSize()
		{
			return _sizeSelectedNewImageSize;
		}



		/// <summary>
		/// Destructs the native dialog only when this wrapper owns it, passing whether the dialog
		/// never ran. The pointer is cleared either way, and _bDisposed makes a second call do
		/// nothing. Clearing _oSingleton stops the static handler from forwarding to a disposed
		/// instance.
		/// </summary>
		protected override void Dispose(bool bDisposing)
		{
			if (!_bDisposed)
			{
				if (bDisposing)
				{
				}

				if ((_pGenericWindowImp != IntPtr.Zero) && (_bHoldsImpAsUnique))
				{
					if (CDialog_Destruct(_pGenericWindowImp, !_bHasBeenRunning))
					{
						CConsole.WriteMessage("The 'ImageSizeAndDepthDlg' instance has been disposed successfully.\n");
					}
					else
					{
						CConsole.WriteMessage("Error disposing 'ImageSizeAndDepthDlg' instance.\n");
					}

					_pGenericWindowImp = IntPtr.Zero;
				}
				else
				{
					_pGenericWindowImp = IntPtr.Zero;
				}

				_bDisposed = true;

				_oSingleton = null;
			}
		}
	}
}
