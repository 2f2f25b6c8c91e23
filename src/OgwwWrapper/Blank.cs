/*
 * Wraps a native window object exported by ogww32.dll behind a managed class. The static factory
 * methods check the parent handle, call a native constructor that returns an opaque pointer, and
 * pass that pointer to the base constructor together with an ownership flag. Each instance method
 * first checks that the stored pointer is non-zero, throwing MemberAccessException otherwise, then
 * forwards to the matching export and returns its result unchanged. Dispose destroys the native
 * object only when the wrapper owns it, and it always clears the pointer so later calls throw.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper {
 public class Blank : Wnd {
  /// <summary>
  /// Each import binds by name to a cdecl export, so the parameter order and types must match the
  /// native signatures exactly; a mismatch is not caught at compile time and corrupts arguments at
  /// run time.
  /// </summary>
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  public static extern void CBlank_DisableOpenGL(IntPtr hwnd, IntPtr hDC, IntPtr hRC);
  /// <summary>
  /// hDC and hRC are passed by ref, so the native side can write context handles back into the
  /// caller's variables; the same pair is later handed to CBlank_DisableOpenGL.
  /// </summary>
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  public static extern void CBlank_EnableOpenGL(IntPtr hwnd, ref IntPtr hDC, ref IntPtr hRC, byte colorBits, byte depthBits);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern Boolean CBlank_CheckType(IntPtr pBlankImp);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern IntPtr CBlank_ConstructCanvas(IntPtr hWndParent, UInt32 uiBlankID, POINT ptInitialPosition, SIZE sizeInitialSize);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern IntPtr CBlank_ConstructPlane(IntPtr hWndParent, UInt32 uiBlankID, POINT ptInitialPosition, SIZE sizeInitialSize, Boolean bIsOwnerDrawn);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern bool CBlank_Destruct(IntPtr pBlankImp);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern IntPtr CBlank_GetBackBrush(IntPtr pBlankImp);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern UInt32 CBlank_GetFrameEdge(IntPtr pBlankImp);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern UInt32 CBlank_GetFrameFlags(IntPtr pBlankImp);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern IntPtr CBlank_GetLayouter(IntPtr pBlankImp);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern IntPtr CBlank_SetBackBrush(IntPtr pBlankImp, IntPtr hBackBrush);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern UInt32 CBlank_SetFrameEdge(IntPtr pBlankImp, UInt32 uiFrameEdge);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern UInt32 CBlank_SetFrameFlags(IntPtr pBlankImp, UInt32 uiFrameFlags);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern IntPtr CBlank_SetLayouter(IntPtr pBlankImp, IntPtr layouterProxy);
  [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
  private static extern IntPtr CBlank_Show(IntPtr pBlankImp);

  protected Blank() : base() {}
  /// <summary>
  /// The pointer is stored as given; bHoldsImpAsUnique decides later whether Dispose calls
  /// CBlank_Destruct on it or only forgets it.
  /// </summary>
  protected Blank(IntPtr pBlankImp, Boolean bHoldsImpAsUnique) : base(pBlankImp, bHoldsImpAsUnique) {}

  /// <summary>
  /// The wrapper owns the result, so disposing it destroys the native object. Only hWndParent is
  /// checked: a zero pointer from the native constructor is stored as-is, and every instance method
  /// then throws MemberAccessException.
  /// </summary>
  public static Blank ConstructUniqueCanvas(IntPtr hWndParent, UInt32 uiBlankID, POINT ptInitialPosition, SIZE sizeInitialSize) {
    if (hWndParent == IntPtr.Zero) {
     throw new ArgumentException("Blank::ConstructUniqueCanvas() Argument 'hWndParent' must not be NULL!");
    }
    return new Blank(CBlank_ConstructCanvas(hWndParent, uiBlankID, ptInitialPosition, sizeInitialSize), true);
  }

  public static Blank ConstructUniquePlane(IntPtr hWndParent, UInt32 uiBlankID, POINT ptInitialPosition, SIZE sizeInitialSize, Boolean bIsOwnerDrawn) {
    if (hWndParent == IntPtr.Zero) {
     throw new ArgumentException("Clank::ConstructUniquePlane() Argument 'hWndParent' must not be NULL!");
    }
    return new Blank(CBlank_ConstructPlane(hWndParent, uiBlankID, ptInitialPosition, sizeInitialSize, bIsOwnerDrawn), true);
  }

  /// <summary>
  /// The wrapper does not own the result: Dispose only zeroes the pointer, so whoever holds the
  /// native object must destroy it separately.
  /// </summary>
  public static Blank ConstructWeakCanvas(IntPtr hWndParent, UInt32 uiBlankID, POINT ptInitialPosition, SIZE sizeInitialSize) {
    if (hWndParent == IntPtr.Zero) {
     throw new ArgumentException("Blank::ConstructWeakCanvas() Argument 'hWndParent' must not be NULL!");
    }
    return new Blank(CBlank_ConstructCanvas(hWndParent, uiBlankID, ptInitialPosition, sizeInitialSize), false);
  }

  public static Blank ConstructWeakPlane(IntPtr hWndParent, UInt32 uiBlankID, POINT ptInitialPosition, SIZE sizeInitialSize, Boolean bIsOwnerDrawn) {
    if (hWndParent == IntPtr.Zero) {
     throw new ArgumentException("Blank::ConstructWeakPlane() Argument 'hWndParent' must not be NULL!");
    }
    return new Blank(CBlank_ConstructPlane(hWndParent, uiBlankID, ptInitialPosition, sizeInitialSize, bIsOwnerDrawn), false);
  }

  /// <summary>
  /// This public method has the same name as the private import and is told apart only by its
  /// parameter list; it runs the native type check on the stored pointer.
  /// </summary>
  public Boolean CBlank_CheckType() {
   if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("Blank::CBlank_CheckType() Member '_pGenericWindowImp' must not be NULL!");
   }
   return CBlank_CheckType(_pGenericWindowImp);
  }

  public IntPtr GetBackBrush() {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("Blank::GetBackBrush() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CBlank_GetBackBrush(_pGenericWindowImp);
  }

  public UInt32 GetFrameEdge() {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("Blank::GetFrameEdge() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CBlank_GetFrameEdge(_pGenericWindowImp);
  }

  public UInt32 GetFrameFlags() {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("Blank::GetFrameFlags() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CBlank_GetFrameFlags(_pGenericWindowImp);
  }

  public IntPtr GetLayouter() {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("Blank::GetLayouter() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CBlank_GetLayouter(_pGenericWindowImp);
  }

  /// <summary>
  /// hBackBrush is forwarded without a check, so IntPtr.Zero reaches the native side unchanged.
  /// </summary>
  public IntPtr SetBackBrush(IntPtr hBackBrush) {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("Blank::SetBackBrush() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CBlank_SetBackBrush(_pGenericWindowImp, hBackBrush);
  }

  public UInt32 SetFrameEdge(UInt32 uiFrameEdge) {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("Blank::SetFrameEdge() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CBlank_SetFrameEdge(_pGenericWindowImp, uiFrameEdge);
  }

  public UInt32 SetFrameFlags(UInt32 uiFrameFlags) {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("Blank::SetFrameFlags() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CBlank_SetFrameFlags(_pGenericWindowImp, uiFrameFlags);
  }

  /// <summary>
  /// This takes a raw native layouter pointer, not a managed wrapper, and the caller remains
  /// responsible for that pointer.
  /// </summary>
  public IntPtr SetLayouter(IntPtr layouterImp) {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("Blank::SetLayouter() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CBlank_SetLayouter(_pGenericWindowImp, layouterImp);
  }

  public IntPtr Show() {
    if (_pGenericWindowImp == IntPtr.Zero) {
     throw new MemberAccessException("Blank::Show() Member '_pGenericWindowImp' must not be NULL!");
    }
    return CBlank_Show(_pGenericWindowImp);
  }

  /// <summary>
  /// The _bDisposed guard makes repeated calls do nothing. For example, a weak instance takes the
  /// else branch: its pointer is zeroed, the native object is left alone, and the flag is set.
  /// </summary>
  protected override void Dispose(Boolean bDisposing) {
    if (!_bDisposed) {
      if (bDisposing) {
      }
      if (_pGenericWindowImp != IntPtr.Zero && _bHoldsImpAsUnique) {
        // A false result from the native destructor is only logged; no exception reaches the
        // caller.
        if (CBlank_Destruct(_pGenericWindowImp)) {
          CConsole.WriteMessage("The 'Blank' instance has been disposed successfully.\n");
        }
        else {
          CConsole.WriteMessage("Error disposing 'Blank' instance.\n");
        }
        // The pointer is cleared even after a failed destruct, so Dispose never retries and later
        // method calls throw instead of reaching the native object.
        _pGenericWindowImp = IntPtr.Zero;
      }
      else {
        _pGenericWindowImp = IntPtr.Zero;
      }
      _bDisposed = true;
    }
  }

  /// <summary>
  /// Only hwnd is validated; hDC and hRC go to the native call as passed, zero included.
  /// </summary>
  private static void DisableOpenGL(IntPtr hwnd, IntPtr hDC, IntPtr hRC) {
    if (hwnd == IntPtr.Zero) {
      throw new ArgumentException("Blank::EnableOpenGL() Argument 'hwnd' must not be NULL!");
    }
    CBlank_DisableOpenGL(hwnd, hDC, hRC);
  }

  /// <summary>
  /// The ref handles start from the caller's values and hold whatever the native call leaves in
  /// them.
  /// </summary>
  private static void EnableOpenGL(IntPtr hwnd, ref IntPtr hDC, ref IntPtr hRC, byte colorBits, byte depthBits) {
    if (hwnd == IntPtr.Zero) {
      throw new ArgumentException("Blank::EnableOpenGL() Argument 'hwnd' must not be NULL!");
    }
    CBlank_EnableOpenGL(hwnd, ref hDC, ref hRC, colorBits, depthBits);
  }
 }
}
