/*
 * Wraps a native edit control from ogww32.dll. A factory builds it under a parent window and takes
 * ownership of the returned pointer; a type check forwards to the native side, and Dispose
 * destroys the native object and clears the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper {
 public class Edit : Wnd {
  /// <summary>
  /// EntryPoint names each export explicitly, so the managed method could be renamed without
  /// breaking the binding.
  /// </summary>
  [DllImport("ogww32.dll", EntryPoint = "CEdit_CheckType", CallingConvention = CallingConvention.Cdecl)]
  private static extern Boolean CEdit_CheckType(IntPtr pEditImp);
  [DllImport("ogww32.dll", EntryPoint = "CEdit_Construct", CallingConvention = CallingConvention.Cdecl)]
  private static extern IntPtr CEdit_Construct(IntPtr hWndParent, uint uiEditID, POINT ptInitialPosition, SIZE sizeInitialSize);
  [DllImport("ogww32.dll", EntryPoint = "CEdit_Destruct", CallingConvention = CallingConvention.Cdecl)]
  private static extern Boolean CEdit_Destruct(IntPtr pEditImp);
  [DllImport("ogww32.dll", EntryPoint = "CEdit_Show", CallingConvention = CallingConvention.Cdecl)]
  private static extern IntPtr CEdit_Show(IntPtr pEditImp);

  protected Edit() : base() {}
  protected Edit(IntPtr pEditImp, Boolean bHoldsImpAsUnique) : base(pEditImp, bHoldsImpAsUnique) {}

  /// <summary>
  /// This is the only factory in the class, and it always passes true, so Dispose destroys each
  /// editor it creates. A zero native pointer is stored as-is and makes later calls throw.
  /// </summary>
  public static Edit ConstructUniqueEditor(IntPtr hWndParent, uint uiEditID, POINT ptInitialPosition, SIZE sizeInitialSize) {
    if (hWndParent == IntPtr.Zero) {
     throw new ArgumentException("Edit::ConstructUniqueEditor() Argument 'hWndParent' must not be NULL!");
    }
    return new Edit(CEdit_Construct(hWndParent, uiEditID, ptInitialPosition, sizeInitialSize), true);
  }

  public Boolean Edit_CheckType() {
   if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("Edit::Edit_CheckType() Member '_pGenericWindowImp' must not be NULL!");
   }
   return CEdit_CheckType(_pGenericWindowImp);
  }

  /// <summary>
  /// The _bDisposed guard makes repeated calls do nothing. A failed native destruct is only logged,
  /// and the pointer is cleared in both branches.
  /// </summary>
  protected override void Dispose(Boolean bDisposing) {
    if (!_bDisposed) {
      if (bDisposing) {
      }
      if (_pGenericWindowImp != IntPtr.Zero && _bHoldsImpAsUnique) {
        if (CEdit_Destruct(_pGenericWindowImp)) {
          CConsole.WriteMessage("The 'Edit' instance has been disposed successfully.\n");
        }
        else {
          CConsole.WriteMessage("Error disposing 'Edit' instance.\n");
        }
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
