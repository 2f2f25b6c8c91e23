/*
 * Shows a dialog that asks for a scale percentage as an integer from 1 to 999 and keeps the value
 * in _wScale while the user types. The constructor adds the controls and registers a static
 * handler. On WM_INITDIALOG that handler swaps the window procedures of the edit box and the hint
 * text for static replacements, saving the originals in static fields. Each replacement first
 * calls the saved procedure and then acts: after a key release the edit text is corrected and the
 * hint repainted, with a red underline when a correction was made. All static handlers reach the
 * instance through _oSingleton, which Dispose clears.
 */
using System;
using OgwwWrapper;



namespace TalriVik
{
	public class SelectionResizehDlg : OgwwWrapper.Dialog
	{
		/// <summary>
		/// Control IDs within this dialog. SCALE_VALUE and SCALE_ERROR are looked up again when the
		/// procedures are swapped and when the hint is invalidated.
		/// </summary>
		public const ushort SCALE_GROUP = 100;
		public const ushort SCALE_VALUE = 101;
		public const ushort SCALE_PERC  = 102;
		public const ushort SCALE_ERROR = 103;

		private static byte[] __FILE__ = { (byte)'R', (byte)'e', (byte)'s', (byte)'i', (byte)'z', (byte)'e', (byte)'D', (byte)'i', (byte)'a', (byte)'l', (byte)'o', (byte)'g', (byte)'\0' };

		/// <summary>
		/// Created on first use by GetRedPen and shared by all instances; Dispose resets it to
		/// zero, so the next call creates a new pen.
		/// </summary>
		private static IntPtr _hRedPen = IntPtr.Zero;
		private static SelectionResizehDlg _oSingleton = null;

		/// <summary>
		/// True when the last key release in the edit needed a correction; the hint's paint handler
		/// reads it to decide whether to draw the underline.
		/// </summary>
		public static bool _bValueInvalid;
		/// <summary>
		/// Procedures replaced on WM_INITDIALOG. The replacements call them first so the controls
		/// keep their normal behaviour, or call DefWindowProc while they are zero.
		/// </summary>
		public static IntPtr _lpfnOriginEditWindowProc;
		public static IntPtr _lpfnOriginTextWindowProc;



		/// <summary>
		/// If creating the native dialog or the wrapper throws, the exception message is written to
		/// the console and null is returned. Passing true makes the wrapper own the native dialog,
		/// so Dispose destructs it.
		/// </summary>
		public static SelectionResizehDlg ConstructUniqueScaleDialog(IntPtr hWndParent, string wszDialogTitle, OgwwWrapper.SIZES sizesInitialSize, uint crBgColor)
		{
			try
			{
				IntPtr lpDlgImp = ConstructDialogImp(hWndParent, wszDialogTitle, sizesInitialSize, crBgColor);

				return new SelectionResizehDlg(lpDlgImp, true);
			}
			catch (Exception e)
			{
				CConsole.WriteError(e.Message);

				return null;
			}
		}



		/// <summary>
		/// One-pixel light red pen, RGB(0xff, 64, 64), built once and reused on every paint.
		/// </summary>
		public static IntPtr GetRedPen()
		{
			if (_hRedPen == IntPtr.Zero)
			{
				_hRedPen = Win32.CreatePen(0, 1, OgwwWrapper.Macros.RGB(0xff, 64, 64));
			}

			return _hRedPen;
		}



		public static SelectionResizehDlg GetSingleton()
		{
			return _oSingleton;
		}



		/// <summary>
		/// Returns 0 without calling the original procedure when no instance is registered, so the
		/// edit gets no default handling in that state.
		/// </summary>
		private static int StaticEditControlProcReplacement(IntPtr hEdit, uint uiMsg, uint wParam, int lParam)
		{
			if (GetSingleton() != null)
				return GetSingleton().EditControlProcReplacement(hEdit, uiMsg, wParam, lParam);

			return 0;
		}



		private static int StaticSelectionResizeDialogProcPrependet(IntPtr hDlg, uint uiMsg, uint wParam, int lParam)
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
					// WelbeVan does not have SetWindowSubclass(), so replace the proc to get it working

					IntPtr hCtrl = Win32.GetDlgItem(hDlg, SCALE_VALUE);

					// The returned previous procedure is kept so the replacement can chain to it;
					// if the control is missing, the field keeps its earlier value.
					if (hCtrl != IntPtr.Zero)
						_lpfnOriginEditWindowProc = (IntPtr)Win32.SetWindowLongByProc(hCtrl, -4, new OgwwWrapper.Win32.WNDPROC(StaticEditControlProcReplacement));


					hCtrl = Win32.GetDlgItem(hDlg, SCALE_ERROR);

					if (hCtrl != IntPtr.Zero)
						_lpfnOriginTextWindowProc = (IntPtr)Win32.SetWindowLongByProc(hCtrl, -4, new OgwwWrapper.Win32.WNDPROC(StaticTextControlProcReplacement));

					return Win32.TRUE;
				}
			}

			return Win32.TRUE;
		}



		private static int StaticTextControlProcReplacement(IntPtr hText, uint uiMsg, uint wParam, int lParam)
		{
			if (GetSingleton() != null)
				return GetSingleton().TextControlProcReplacement(hText, uiMsg, wParam, lParam);

			return 0;
		}



		/// <summary>
		/// Starts at 100 to match the edit's initial text. Each key release in the edit updates it,
		/// so GetScale returns the last value even after the window is destroyed.
		/// </summary>
		private ushort _wScale = 100;



		/// <summary>
		/// Sets the singleton and resets the cached pen handle without deleting the pen; no native
		/// dialog is created.
		/// </summary>
		private SelectionResizehDlg()
		{
			_oSingleton = this;
			_hRedPen = IntPtr.Zero;
		}



		private SelectionResizehDlg(IntPtr pDialogImp, bool bHoldsImpAsUnique)
			: base(pDialogImp, bHoldsImpAsUnique)
		{
			_oSingleton = this;

			RegisterWindowProcPrependet((OgwwWrapper.Win32.WNDPROCCB)StaticSelectionResizeDialogProcPrependet);

			short bBorder = 5;
			short cyDefBtn = 14;

			OgwwWrapper.SIZES sizesDialogInitialSize = GetInitialSize();

			// ====

			OgwwWrapper.POINTS pt = new OgwwWrapper.POINTS(bBorder, bBorder);

			// The scale group spans the full width less the borders and the height above the
			// buttons: cx - 10 by cy - 29, which is 190 x 121 for 200 x 150.
			OgwwWrapper.SIZES sz = new OgwwWrapper.SIZES((short)(sizesDialogInitialSize.cx - 2 * bBorder), (short)(sizesDialogInitialSize.cy - 3 * bBorder - cyDefBtn));

			uint dwChildStyle = (uint)WindowStyles.WS_CHILD | (uint)WindowStyles.WS_VISIBLE;

			AddControl(dwChildStyle | (uint)ButtonStyle.BS_PUSHBUTTON |                                             (uint)WindowStyles.WS_TABSTOP, (uint)WindowStyles_Ex.WS_EX_LEFT,
				(short)(sizesDialogInitialSize.cx - 1 * bBorder - 50), (short)(sizesDialogInitialSize.cy - cyDefBtn - 1 * bBorder),  50, cyDefBtn, (ushort)MessageBoxFlags.IDCANCEL, ITEM_CLASS_BUTTON, CL10n._("DIALOG|ResizeSelection", "&Cancel", "Button", __FILE__), ITEM_FLAG_NONE);
			AddControl(dwChildStyle | (uint)ButtonStyle.BS_DEFPUSHBUTTON |                                          (uint)WindowStyles.WS_TABSTOP, (uint)WindowStyles_Ex.WS_EX_LEFT,
				(short)(sizesDialogInitialSize.cx - 2 * bBorder - 50 - 50), (short)(sizesDialogInitialSize.cy - cyDefBtn - 1 * bBorder),  50, cyDefBtn, (ushort)MessageBoxFlags.IDOK, ITEM_CLASS_BUTTON, CL10n._("DIALOG|ResizeSelection", "&OK", "Button", __FILE__), ITEM_FLAG_NONE);
			AddControl(dwChildStyle | (uint)ButtonStyle.BS_PUSHBUTTON |                                                          (uint)WindowStyles.WS_TABSTOP, (uint)WindowStyles_Ex.WS_EX_LEFT,
				(short)(1 * bBorder), (short)(sizesDialogInitialSize.cy - cyDefBtn - 1 * bBorder),  50, cyDefBtn, (ushort)MessageBoxFlags.IDHELP, ITEM_CLASS_BUTTON, CL10n._("DIALOG|ResizeSelection", "&Help", "Button", __FILE__), ITEM_FLAG_NONE);

			// ====

			AddControl(dwChildStyle | (uint)ButtonStyle.BS_GROUPBOX | 0 | (uint)WindowStyles.WS_GROUP, 0,
				pt.x, pt.y,  sz.cx, sz.cy, SCALE_GROUP, ITEM_CLASS_BUTTON, CL10n._("DIALOG|ResizeSelection", "Scale", "Scale group", __FILE__), ITEM_FLAG_NONE);
			// With cx = 200, the edit lands at x = 5 + 190 - 10 - 75 = 110, 50 wide, and the "%"
			// label sits at x = 165, just past the edit's right edge at 160.
			AddControl(dwChildStyle | (uint)WindowStyles.WS_GROUP | (uint)WindowStyles.WS_TABSTOP | (uint)WindowStyles.WS_BORDER | (uint)EditControlStyles.ES_LEFT, 0,
				(short)(pt.x + sz.cx - 2 * bBorder - 75), (short)(pt.y + 14),  50, cyDefBtn, SCALE_VALUE, ITEM_CLASS_EDIT, "100", ITEM_FLAG_NONE);
			AddControl(dwChildStyle | (uint)WindowStyles.WS_GROUP | 0,  0,
				(short)(pt.x + sz.cx - 1 * bBorder - 25), (short)(pt.y + 16),  25, cyDefBtn, SCALE_PERC, ITEM_CLASS_STATIC, "%", ITEM_FLAG_NONE);
			// The hint spans the group's inner width; WM_INITDIALOG replaces its window procedure
			// so it can draw the red underline.
			AddControl(dwChildStyle | (uint)WindowStyles.WS_GROUP | 0,  0,
				(short)(pt.x + 1 * bBorder), (short)(pt.y + 32),  (short)(sz.cx - 2 * bBorder), cyDefBtn, SCALE_ERROR, ITEM_CLASS_STATIC, CL10n._("DIALOG|ResizeSelection", "Only integer numbers between 1...999 are valid.", "Scale group", __FILE__), ITEM_FLAG_NONE);
		}



		/// <summary>
		/// Nothing is read here, since _wScale is already current from the key handler.
		/// </summary>
		private int OnDestroy(IntPtr hDlg, uint wParam, int lParam)
		{
			return 0;
		}



		/// <summary>
		/// Calls the saved procedure first, so on WM_KEYUP the edit already shows the key's effect
		/// before the text is corrected.
		/// </summary>
		private int EditControlProcReplacement(IntPtr hEdit, uint uiMsg, uint wParam, int lParam)
		{
			int iRet = 0;

			if (_lpfnOriginEditWindowProc != IntPtr.Zero)
				iRet = OgwwWrapper.Win32.CallWindowProc(_lpfnOriginEditWindowProc, hEdit, uiMsg, wParam, lParam);
			else
				iRet = OgwwWrapper.Win32.DefWindowProc(hEdit, uiMsg, wParam, lParam);

			switch (uiMsg)
			{
				case (uint)OgwwWrapper.WindowMessages.WM_KEYUP:
				{
					// The buffer holds 8 characters, so at most 7 plus the terminator are read;
					// the steps below leave at most 3 digits.
					ushort[] wszText = new ushort[8];
					OgwwWrapper.Win32.GetWindowTextW(hEdit, wszText, 8);

					bool bFixedValue = false;
					uint uiSelectionAlarmIndex = 0;
					uint uiSelectionEndsFix = 0;

					// Each non-digit is removed by shifting the rest of the text left. The shift is
					// repeated while a non-digit stands at the index, so none of a run survives.
					for (uint y = 0; (y < 8) && (wszText[y] != 0); y++)
					{
						while ((wszText[y] != 0) && ((wszText[y] < '0') || (wszText[y] > '9')))
						{
							bFixedValue = true;
							uiSelectionAlarmIndex = y;

							for (uint z = y + 1; z < 8; z++)
							{
								wszText[z - 1] = wszText[z];
							}
						}
					}

					// Text longer than 3 digits has its 4th character dropped until 3 are left.
					// Example: "12345" becomes "123".
					while (OgwwWrapper.Win32.wcslen(wszText) > 3)
					{
						bFixedValue = true;
						uiSelectionAlarmIndex = 4;

						for (uint y = 3; (y < 7) && (wszText[y] != 0); y++)
						{
							wszText[y] = wszText[y + 1];
						}
					}

					// An empty box, or one of zeros only, becomes "1". The caret is moved one place
					// right so it ends up after the inserted digit.
					if ((OgwwWrapper.Win32.wcslen(wszText) == 0) || (OgwwWrapper.StringExt.TryParse(wszText, out int iZero) && (iZero == 0)))
					{
						bFixedValue = true;
						uiSelectionAlarmIndex = 0;
						uiSelectionEndsFix = 1;
						wszText[0] = '1';
						wszText[1] = '\0';
					}

					// The text now holds one to three digits and is not all zeros, so a successful
					// parse gives 1 to 999, which fits the ushort.
					int iScale;
					OgwwWrapper.StringExt.TryParse(wszText, out iScale);

					_wScale = (ushort)iScale;

					// Rewriting the text moves the caret, so the old selection is fetched first
					// and restored afterwards. When the correction index is above 0 and at or
					// before a selection end, that end moves one left. Typing "a" at the end of
					// "12a" gives index 2 and caret 3, so the caret returns to 2; for "1234" with
					// the caret at 4, index 4 moves it to 3.
					if (bFixedValue)
					{
						uint uiSelStartLast;
						int  iSelEndsLast;

						OgwwWrapper.Win32.SendMessageOO(hEdit, OgwwWrapper.WindowMessages.EM_GETSEL, out uiSelStartLast, out iSelEndsLast);

						OgwwWrapper.Win32.SetWindowTextW(hEdit, wszText);

						if (uiSelectionAlarmIndex <= uiSelStartLast)
						{
							if (uiSelectionAlarmIndex > 0)
								uiSelStartLast--;
						}

						if (uiSelectionAlarmIndex <= iSelEndsLast)
						{
							if (uiSelectionAlarmIndex > 0)
								iSelEndsLast--;
						}

						OgwwWrapper.Win32.SendMessage(hEdit, OgwwWrapper.WindowMessages.EM_SETSEL, uiSelStartLast + uiSelectionEndsFix, iSelEndsLast + (int)uiSelectionEndsFix);

						// Both branches invalidate the hint so its paint handler redraws with the
						// new flag, showing or removing the underline.
						_bValueInvalid = true;

						IntPtr hText = OgwwWrapper.Win32.GetDlgItem(OgwwWrapper.Win32.GetParent(hEdit), SCALE_ERROR);

						if (hText != IntPtr.Zero)
							OgwwWrapper.Win32.InvalidateRect(hText, IntPtr.Zero, OgwwWrapper.Win32.TRUE);
					}
					else
					{
						_bValueInvalid = false;

						IntPtr hText = OgwwWrapper.Win32.GetDlgItem(OgwwWrapper.Win32.GetParent(hEdit), SCALE_ERROR);

						if (hText != IntPtr.Zero)
							OgwwWrapper.Win32.InvalidateRect(hText, IntPtr.Zero, OgwwWrapper.Win32.TRUE);
					}

					break;
				}
			}

			return iRet;
		}



		/// <summary>
		/// Lets the saved procedure paint the text first and then draws on top, so that paint does
		/// not wipe the underline.
		/// </summary>
		private int TextControlProcReplacement(IntPtr hText, uint uiMsg, uint wParam, int lParam)
		{
			int iRet = 0;

			if (_lpfnOriginTextWindowProc != IntPtr.Zero)
				iRet = OgwwWrapper.Win32.CallWindowProc(_lpfnOriginTextWindowProc, hText, uiMsg, wParam, lParam);
			else
				iRet = OgwwWrapper.Win32.DefWindowProc(hText, uiMsg, wParam, lParam);

			switch (uiMsg)
			{
				case (uint)OgwwWrapper.WindowMessages.WM_PAINT:
				{
					if (_bValueInvalid)
					{
						OgwwWrapper.RECT rcClientArea;

						OgwwWrapper.Win32.GetClientRect(hText, out rcClientArea);

						IntPtr hDC = OgwwWrapper.Win32.GetDC(hText);

						IntPtr hOldPen = OgwwWrapper.Win32.SelectObject(hDC, GetRedPen());

						// Draws three stacked rows at the bottom of the client area: rightward on
						// bottom - 1, back left on bottom - 2, and rightward again on bottom - 3.
						// The old pen is selected back and the DC released afterwards.
						OgwwWrapper.Win32.MoveToEx(hDC, rcClientArea.left      , rcClientArea.bottom - 1, IntPtr.Zero);
						OgwwWrapper.Win32.LineTo  (hDC, rcClientArea.right  - 1, rcClientArea.bottom - 1            );
						OgwwWrapper.Win32.LineTo  (hDC, rcClientArea.right  - 1, rcClientArea.bottom - 2            );
						OgwwWrapper.Win32.LineTo  (hDC, rcClientArea.left       , rcClientArea.bottom - 2            );
						OgwwWrapper.Win32.LineTo  (hDC, rcClientArea.left       , rcClientArea.bottom - 3            );
						OgwwWrapper.Win32.LineTo  (hDC, rcClientArea.right      , rcClientArea.bottom - 3            );

						OgwwWrapper.Win32.SelectObject(hDC, hOldPen);
						OgwwWrapper.Win32.ReleaseDC(hText, hDC);

						// Do NOT draw the text twice, it will become unreadable!
					}

					break;
				}
			}

			return iRet;
		}



		public ushort GetScale()
		{
			return _wScale;
		}



		/// <summary>
		/// Deletes the shared pen only on an explicit dispose but resets the handle in every case.
		/// The native dialog is destructed only when owned, and clearing _oSingleton stops the
		/// static handlers from forwarding to this instance.
		/// </summary>
		protected override void Dispose(bool bDisposing)
		{
			if (!_bDisposed)
			{
				if (bDisposing)
				{
					if (_hRedPen != IntPtr.Zero)
						OgwwWrapper.Win32.DeleteObject(_hRedPen);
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

				_hRedPen = IntPtr.Zero;
				_oSingleton = null;
			}
		}
	}
}
