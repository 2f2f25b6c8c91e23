/*
 * Wraps a native layouter cell from ogww32.dll, which holds one or more registered windows and
 * places them by padding and an allocation strategy. Attach creates a non-owning wrapper after the
 * constructor has checked that the pointer is non-zero and of the right native type. Each
 * interface method checks _pLayouterCellImp and forwards to one cdecl export. Methods that yield
 * windows wrap the returned pointers with Wnd.ConstructWeakWindow, or return null for a zero
 * pointer. Dispose destroys the native cell only for owning wrappers, and it always clears the
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{
public class LayouterCell : IDisposable
{
#region Constants
/// <summary>
/// These are allocation strategy values for the nAllocationStrategy argument of
/// UpgradeToMultipeWindows. They are passed to native code unchanged.
/// </summary>
public const int AS_FLOAT_LR_TB_EQUALSIZE = 0;
public const int AS_FLOAT_TB_LR_EQUALSIZE = 1;
public const int AS_SIGLEROW_FULLWIDTH_PREFERREDHEIGHT = 2;
public const int AS_SIGLECOLUMN_FULLWIDTH_PREFERREDHEIGHT = 3;
#endregion
#region OGWW Imports
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CLayouterCell_CheckType(IntPtr pLayouterCellImp);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
internal static extern bool CLayouterCell_Destruct(IntPtr layouterCellProxy, bool bDestroyGdiResources);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CLayouterCell_Clear(IntPtr layouterCellProxy, bool bDestroyGdiResources);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern IntPtr CLayouterCell_FirstWindow(IntPtr layouterCellProxy);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern void CLayouterCell_SetPadding(IntPtr layouterCellProxy, RECT rcPadding);
/// <summary>
/// The managed IntPtr array is marshalled as a native pointer array; nNumWindows travels separately
/// and is not checked against the array length here.
/// </summary>
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CLayouterCell_UpgradeToMultipeWindows(IntPtr layouterCellProxy, IntPtr[] ppWindowImps, int nNumWindows, int nAllocationStrategy, int nAllocationValue1, int nAllocationValue2, int nAllocationValue3);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern int CLayouterCell_CountRegisteredWindows(IntPtr pLayouterCellImp);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern IntPtr CLayouterCell_TryGetRegisteredWindow(IntPtr pLayouterCellImp, int nIndex);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern IntPtr CLayouterCell_GetFirstRegisteredWindow(IntPtr pLayouterCellImp);
/// <summary>
/// Passing IntPtr.Zero as pWindowImp is how GetNextRegisteredWindow forwards a null window.
/// </summary>
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern IntPtr CLayouterCell_GetNextRegisteredWindow(IntPtr pLayouterCellImp, IntPtr pWindowImp);
#endregion
#region Constructor/Destructor
/// <summary>
/// Together with the pointer and ownership flag, this field is protected so subclasses can read it
/// and override Dispose(bool).
/// </summary>
protected bool _bDisposed = false;
protected IntPtr _pLayouterCellImp = IntPtr.Zero;
protected bool _bHoldsImpAsUnique = false;
protected LayouterCell() {}
protected LayouterCell(IntPtr pLayouterCellImp, bool bHoldsImpAsUnique)
{
  // Both checks run before any field is set, so a rejected pointer never leaves a half-built
  // wrapper.
  if (pLayouterCellImp == IntPtr.Zero)
    throw new ArgumentException("LayouterCell::LayouterCell() Argument 'pLayouterCellImp' must not be NULL!");

  if (!CLayouterCell_CheckType(pLayouterCellImp))
    throw new ArgumentException("LayouterCell::LayouterCell() Argument 'pLayouterCellImp' must be of type 'LayouterCell'!");

  _pLayouterCellImp = pLayouterCellImp;
  _bDisposed = false;
  _bHoldsImpAsUnique = bHoldsImpAsUnique;
}
/// <summary>
/// Produces a non-owning wrapper for a cell owned elsewhere; disposing it never destroys the native
/// cell.
/// </summary>
public static LayouterCell Attach(IntPtr pLayouterCellImp)
{
  if (pLayouterCellImp == IntPtr.Zero)
    throw new ArgumentException("LayouterCell::Attach() Parameter 'pLayouterCellImp' must not be NULL!");

  return new LayouterCell(pLayouterCellImp, false);
}
#endregion
#region Implementation of IDisposable
/// <summary>
/// Standard dispose pattern: the virtual overload does the work, and GC.SuppressFinalize stops any
/// finalizer from running it again.
/// </summary>
public void Dispose()
{
  Dispose(true);
  GC.SuppressFinalize(this);
}
protected virtual void Dispose(bool bDisposing)
{
  if (!_bDisposed) {
    // Free other state (managed objects).
    if (bDisposing) {
    }

    // Free your own state (unmanaged objects).
    if ((_pLayouterCellImp != IntPtr.Zero) && _bHoldsImpAsUnique) {
      // false for bDestroyGdiResources means disposing the wrapper asks native code to keep GDI
      // resources; Clear is the path that lets the caller choose.
      if (CLayouterCell_Destruct(_pLayouterCellImp, false))
        CConsole.WriteMessage("The 'LayouterCell' instance has been disposed successfully.\n");
      else
        CConsole.WriteMessage("Error disposing 'LayouterCell' instance.\n");

      _pLayouterCellImp = IntPtr.Zero;
    }
    else {
      _pLayouterCellImp = IntPtr.Zero;
    }

    // Mark as disposed!
    _bDisposed = true;
  }
}
#endregion
#region Interface
/// <summary>
/// Returns the raw pointer without a zero check, so after Dispose it yields IntPtr.Zero; the caller
/// does not gain ownership.
/// </summary>
public IntPtr GetWeakImp()
{
  return _pLayouterCellImp;
}
public bool CheckType()
{
  if (_pLayouterCellImp == IntPtr.Zero)
    throw new MemberAccessException("CayouterCell::CheckType() Member '_pLayouterCellImp' must not be NULL!");

  return CLayouterCell_CheckType(_pLayouterCellImp);
}
public bool Clear(bool bDestroyGdiResources)
{
  if (_pLayouterCellImp == IntPtr.Zero)
    throw new MemberAccessException("LayouterCell::Clear() Member '_pLayouterCellImp' must not be NULL!");

  return CLayouterCell_Clear(_pLayouterCellImp, bDestroyGdiResources);
}
/// <summary>
/// The Wnd that comes back is a weak wrapper around a window the cell still holds, and null means
/// native code returned a zero pointer.
/// </summary>
public Wnd FirstWindow()
{
  if (_pLayouterCellImp == IntPtr.Zero)
    throw new MemberAccessException("LayouterCell::FirstWindowImplementation() Member '_pLayouterCellImp' must not be NULL!");

  IntPtr pWindowImp = CLayouterCell_FirstWindow(_pLayouterCellImp);
  if (pWindowImp != IntPtr.Zero)
    return Wnd.ConstructWeakWindow(pWindowImp);

  return null;
}
public void SetPadding(RECT rcPadding)
{
  if (_pLayouterCellImp == IntPtr.Zero)
    throw new MemberAccessException("LayouterCell::SetPadding() Member '_pLayouterCellImp' must not be NULL!");

  CLayouterCell_SetPadding(_pLayouterCellImp, rcPadding);
}
/// <summary>
/// nNumWindows must not exceed ppWindowImps.Length. The strategy should be one of the AS_
/// constants, and the three allocation values are forwarded unchanged.
/// </summary>
public bool UpgradeToMultipeWindows(IntPtr[] ppWindowImps, int nNumWindows, int nAllocationStrategy, int nAllocationValue1, int nAllocationValue2, int nAllocationValue3)
{
  if (_pLayouterCellImp == IntPtr.Zero)
    throw new MemberAccessException("LayouterCell::UpgradeToMultipeWindows() Member '_pLayouterCellImp' must not be NULL!");

  return CLayouterCell_UpgradeToMultipeWindows(_pLayouterCellImp, ppWindowImps, nNumWindows, nAllocationStrategy, nAllocationValue1, nAllocationValue2, nAllocationValue3);
}
public int CountRegisteredWindows()
{
  if (_pLayouterCellImp == IntPtr.Zero)
    throw new MemberAccessException("LayouterCell::CountRegisteredWindows() Member '_pLayouterCellImp' must not be NULL!");

  return CLayouterCell_CountRegisteredWindows(_pLayouterCellImp);
}
/// <summary>
/// Returns null both for an index the native side rejects and for an empty slot, because both come
/// back as a zero pointer.
/// </summary>
public Wnd TryGetRegisteredWindow(int nIndex)
{
  if (_pLayouterCellImp == IntPtr.Zero)
    throw new MemberAccessException("LayouterCell::TryGetRegisteredWindow() Member '_pLayouterCellImp' must not be NULL!");

  IntPtr pWindowImp = CLayouterCell_TryGetRegisteredWindow(_pLayouterCellImp, nIndex);
  if (pWindowImp != IntPtr.Zero)
    return Wnd.ConstructWeakWindow(pWindowImp);

  return null;
}
/// <summary>
/// Start of iteration: call this, then pass each result to GetNextRegisteredWindow until it returns
/// null.
/// </summary>
public Wnd GetFirstRegisteredWindow()
{
  if (_pLayouterCellImp == IntPtr.Zero)
    throw new MemberAccessException("CayouterCell::GetFirstRegisteredWindow() Member '_pLayouterCellImp' must not be NULL!");

  IntPtr pWindowImp = CLayouterCell_GetFirstRegisteredWindow(_pLayouterCellImp);
  if (pWindowImp != IntPtr.Zero)
    return Wnd.ConstructWeakWindow(pWindowImp);

  return null;
}
public Wnd GetNextRegisteredWindow(Wnd oWindow)
{
  if (_pLayouterCellImp == IntPtr.Zero)
    throw new MemberAccessException("LayouterCell::GetNextRegisteredWindow() Member '_pLayouterCellImp' must not be NULL!");

  // Only the raw pointer of oWindow crosses to native code, so any weak wrapper around the same
  // window works as the cursor.
  IntPtr pWindowImp = CLayouterCell_GetNextRegisteredWindow(_pLayouterCellImp, (oWindow != null)? oWindow.GetWeakImp():IntPtr.Zero);
  if (pWindowImp != IntPtr.Zero)
    return Wnd.ConstructWeakWindow(pWindowImp);

  return null;
}
#endregion
#region Implementation Helpers
#endregion
}
} // namespace OgwwWrapper
