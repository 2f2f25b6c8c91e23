/*
 * Wraps a native control that keeps indexed colors, laid out in a grid of cells set by column and
 * row counts, along with an active index, a background brush and frame settings. Two factories
 * check the parent handle, then pass the native pointer to the base constructor with or without
 * ownership. Every getter and setter checks that the stored pointer is non-zero before forwarding
 * to the matching cdecl export, and returns that export's result unchanged. Dispose destroys the
 * native object only for owning wrappers, then always zeroes the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper {
 public class ColorPicker : Wnd {
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern Boolean CColorPicker_CheckType(IntPtr pColorPickerImp);
  /// <summary>
  /// The column count, row count, background color and flags are passed straight through; this
  /// class checks none of them, so zero columns or rows are left to the native side.
  /// </summary>
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern IntPtr CColorPicker_Construct(IntPtr hWndParent, uint uiColorPickerID, POINT ptInitialPosition, SIZE sizeInitialSize, UInt32 uiColumns, UInt32 uiRows, UInt32 crBgColor, UInt32 dwFlags);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern Boolean CColorPicker_Destruct(IntPtr pColorPickerImp);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern UInt32 CColorPicker_GetActiveColorIndex(IntPtr pColorPickerImp);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern IntPtr CColorPicker_GetBackGroundBrush(IntPtr pColorPickerImp);
  /// <summary>
  /// SIZE is returned by value across the boundary, so its managed layout must match the native
  /// structure field for field or the counts come back scrambled.
  /// </summary>
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern SIZE CColorPicker_GetCellCount(IntPtr pColorPickerImp);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern UInt32 CColorPicker_GetColor(IntPtr pColorPickerImp, UInt32 dwColorIndex);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern UInt32 CColorPicker_GetFrameEdge(IntPtr pColorPickerImp);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern UInt32 CColorPicker_GetFrameFlags(IntPtr pColorPickerImp);
  /// <summary>
  /// A Boolean return is marshalled by default as a 4-byte Win32 BOOL, where any non-zero value
  /// reads as true, so the native function must return a BOOL-sized value.
  /// </summary>
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern Boolean CColorPicker_GetQuatraticCell(IntPtr pColorPickerImp);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern UInt32 CColorPicker_SetActiveColorIndex(IntPtr pColorPickerImp, UInt32 dwActiveColor);
  /// <summary>
  /// The new cell count goes in by value, and the SIZE the native call returns is handed back
  /// as-is.
  /// </summary>
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern SIZE CColorPicker_SetCellCount(IntPtr pColorPickerImp, SIZE aCellCount);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern UInt32 CColorPicker_SetColor(IntPtr pColorPickerImp, UInt32 dwColorIndex, UInt32 crColor);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern UInt32 CColorPicker_SetFrameEdge(IntPtr pColorPickerImp, UInt32 uiFrameEdge);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern UInt32 CColorPicker_SetFrameFlags(IntPtr pColorPickerImp, UInt32 uiFrameFlags);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern Boolean CColorPicker_SetQuatraticCell(IntPtr pColorPickerImp, Boolean bQuatraticCell);

  protected ColorPicker() : base() {}
  /// <summary>
  /// bHoldsImpAsUnique decides in Dispose whether CColorPicker_Destruct runs or the pointer is only
  /// dropped.
  /// </summary>
  protected ColorPicker(IntPtr pColorPickerImp, Boolean bHoldsImpAsUnique) : base(pColorPickerImp, bHoldsImpAsUnique) {}

  /// <summary>
  /// The wrapper owns the native picker. Only hWndParent is checked, so a zero pointer from the
  /// native constructor makes every later instance method throw MemberAccessException.
  /// </summary>
  public static ColorPicker ConstructUniqueColorPicker(IntPtr hWndParent, UInt32 uiColorPickerID, POINT ptInitialPosition,
   SIZE sizeInitialSize, UInt32 uiColumns, UInt32 uiRows, UInt32 crBgColor, UInt32 dwFlags) {
    if (hWndParent == IntPtr.Zero) {
     throw new ArgumentException("ColorPicker::ConstructUniqueColorPicker() Argument 'hWndParent' must not be NULL!");
    }
    return new ColorPicker(CColorPicker_Construct(hWndParent, uiColorPickerID, ptInitialPosition, sizeInitialSize,
     uiColumns, uiRows, crBgColor, dwFlags), true);
  }

  /// <summary>
  /// The arguments are the same as for the owning factory, but Dispose will not destroy the native
  /// picker, so another owner must do it.
  /// </summary>
  public static ColorPicker ConstructWeakColorPicker(IntPtr hWndParent, UInt32 uiColorPickerID, POINT ptInitialPosition,
   SIZE sizeInitialSize, UInt32 uiColumns, UInt32 uiRows, UInt32 crBgColor, UInt32 dwFlags) {
    if (hWndParent == IntPtr.Zero) {
     throw new ArgumentException("ColorPicker::ConstructWeakColorPicker() Argument 'hWndParent' must not be NULL!");
    }
    return new ColorPicker(CColorPicker_Construct(hWndParent, uiColorPickerID, ptInitialPosition, sizeInitialSize,
     uiColumns, uiRows, crBgColor, dwFlags), false);
  }

  /// <summary>
  /// This public method shares its name with the private import and differs only in parameters; it
  /// runs the native type check on the stored pointer.
  /// </summary>
  public Boolean CColorPicker_CheckType() {
   if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("ColorPicker::ColorPicker_CheckType() Member '_pGenericWindowImp' must not be NULL!");
   }
   return CColorPicker_CheckType(_pGenericWindowImp);
  }

  public UInt32 GetActiveColorIndex() {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("ColorPicker::GetActiveColorIndex() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CColorPicker_GetActiveColorIndex(_pGenericWindowImp);
  }

  public IntPtr GetBackGroundBrush() {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("ColorPicker::GetBackGroundBrush() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CColorPicker_GetBackGroundBrush(_pGenericWindowImp);
  }

  public SIZE GetCellCount() {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("ColorPicker::GetCellCount() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CColorPicker_GetCellCount(_pGenericWindowImp);
  }

  /// <summary>
  /// dwColorIndex is not range-checked here; an index outside the grid goes to the native side, and
  /// whatever it returns comes back unchanged.
  /// </summary>
  public UInt32 GetColor(UInt32 dwColorIndex) {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("CClorPicker::GetColor() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CColorPicker_GetColor(_pGenericWindowImp, dwColorIndex);
  }

  public UInt32 GetFrameEdge() {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("ColorPicker::GetFrameEdge() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CColorPicker_GetFrameEdge(_pGenericWindowImp);
  }

  public UInt32 GetFrameFlags() {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("ColorPicker::GetFrameFlags() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CColorPicker_GetFrameFlags(_pGenericWindowImp);
  }

  public Boolean GetQuatraticCell() {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("ColorPicker::GetQuatraticCell() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CColorPicker_GetQuatraticCell(_pGenericWindowImp);
  }

  /// <summary>
  /// The index is forwarded without a bound check against the current cell count.
  /// </summary>
  public UInt32 SetActiveColorIndex(UInt32 dwActiveColor) {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("ColorPicker::SetActiveColorIndex() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CColorPicker_SetActiveColorIndex(_pGenericWindowImp, dwActiveColor);
  }

  public SIZE SetCellCount(SIZE aCellCount) {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("ColorPicker::SetCellCount() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CColorPicker_SetCellCount(_pGenericWindowImp, aCellCount);
  }

  /// <summary>
  /// The index and color are forwarded unchecked, so the caller must keep the index within the cell
  /// count from GetCellCount.
  /// </summary>
  public UInt32 SetColor(UInt32 dwColorIndex, UInt32 crColor) {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("ColorPicker::SetColor() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CColorPicker_SetColor(_pGenericWindowImp, dwColorIndex, crColor);
  }

  public UInt32 SetFrameEdge(UInt32 uiFrameEdge) {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("ColorPicker::SetFrameEdge() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CColorPicker_SetFrameEdge(_pGenericWindowImp, uiFrameEdge);
  }

  public UInt32 SetFrameFlags(UInt32 uiFrameFlags) {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("ColorPicker::SetFrameFlags() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CColorPicker_SetFrameFlags(_pGenericWindowImp, uiFrameFlags);
  }

  /// <summary>
  /// The flag goes to the native side as a Win32 BOOL, and the Boolean it returns is passed back
  /// unchanged.
  /// </summary>
  public Boolean SetQuatraticCell(Boolean bQuatraticCell) {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("CClorPicker::SetQuatraticCell() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CColorPicker_SetQuatraticCell(_pGenericWindowImp, bQuatraticCell);
  }

  /// <summary>
  /// The _bDisposed guard makes a second call do nothing. An owning wrapper with a live pointer
  /// calls CColorPicker_Destruct and logs success or failure; a weak wrapper only has its pointer
  /// cleared.
  /// </summary>
  protected override void Dispose(Boolean bDisposing) {
    if (!_bDisposed) {
      if (bDisposing) {
      }
      if (_pGenericWindowImp != IntPtr.Zero && _bHoldsImpAsUnique) {
        if (CColorPicker_Destruct(_pGenericWindowImp)) {
          CConsole.WriteMessage("The 'ColorPicker' instance has been disposed successfully.\n");
        }
        else {
          CConsole.WriteMessage("Error disposing 'ColorPicker' instance.\n");
        }
        // The pointer is zeroed even if the destruct failed, so there is no retry, and later calls
        // throw MemberAccessException rather than reaching the native picker.
        _pGenericWindowImp = IntPtr.Zero;
      }
      else {
        _pGenericWindowImp = IntPtr.Zero;
      }
      _bDisposed = true;
    }
  }
 }
}
