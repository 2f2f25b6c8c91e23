/*
 * Wraps a native button implementation from ogww32.dll in a managed Button object that sits on the
 * Wnd base class. Four static factories check the parent handle, call the matching native
 * constructor and wrap the returned pointer as a non-owning instance. Each instance method checks
 * that the inherited _pGenericWindowImp is non-zero and then forwards to one cdecl export, so all
 * state lives on the native side. Dispose destroys the native object only when the wrapper owns
 * it, and it always zeroes the pointer. After that, every interface method throws
 * MemberAccessException instead of reaching native code.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{
public class Button : Wnd
{
#region Constants
#endregion
#region OGWW Imports
/// <summary>
/// Unlike the other imports this one is public and takes a window handle instead of an
/// implementation pointer, so callers can set the owner-draw background of any such window without
/// building a Button wrapper.
/// </summary>
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
public static extern bool CButton_SetOwnerdrawBgColorForHWnd(IntPtr hWnd, uint crBgColor);
/// <summary>
/// Returns whether the given pointer refers to a native button implementation; Button_CheckType
/// uses it on the held pointer.
/// </summary>
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CButton_CheckType(IntPtr pButtonImp);
/// <summary>
/// Each Construct export returns a raw pointer to a new native button, which the static factories
/// below wrap at once.
/// </summary>
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern IntPtr CButton_ConstructBitmapButton(IntPtr hWndParent, uint uiButtonID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bIsFlat);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern IntPtr CButton_ConstructIconButton(IntPtr hWndParent, uint uiButtonID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bIsFlat);
/// <summary>
/// dwRadioOrCheck is passed through unchanged; its values are defined by the native side.
/// </summary>
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern IntPtr CButton_ConstructOwnerdrawButton(IntPtr hWndParent, uint uiButtonID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bIsFlat, uint dwRadioOrCheck);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern IntPtr CButton_ConstructPushButton(IntPtr hWndParent, uint uiButtonID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bIsFlat, bool bIsDefault);
/// <summary>
/// Called only from Dispose, and only when the wrapper owns the native object; the bool result
/// decides which console message is written.
/// </summary>
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CButton_Destruct(IntPtr pButtonImp);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CButton_GetChecked(IntPtr pButtonImp);
/// <summary>
/// The ForHWnd variants address the button by window handle rather than by implementation pointer.
/// </summary>
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CButton_GetCheckedForHWnd(IntPtr hWnd);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CButton_GetFocusRect(IntPtr pButtonImp);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern uint CButton_GetOwnerdrawBgColor(IntPtr pButtonImp);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern uint CButton_GetOwnerdrawBgColorForHWnd(IntPtr hWnd);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern uint CButton_GetOwnerdrawFocusPenColor(IntPtr pButtonImp);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern int CButton_GetOwnerdrawFocusPenStyle(IntPtr pButtonImp);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CButton_GetOwnerdrawOrder(IntPtr pButtonImp);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CButton_GetOwnerdrawOrientation(IntPtr pButtonImp);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CButton_GetStateSensitivityLButtonUp(IntPtr pButtonImp);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CButton_GetStateSensitivityRButtonUp(IntPtr pButtonImp);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CButton_SetBitmap(IntPtr pButtonImp, IntPtr image, bool bShared);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern void CButton_SetChecked(IntPtr pButtonImp, bool bChecked);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern void CButton_SetCheckedForHWnd(IntPtr hWnd, bool bChecked);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern void CButton_SetFocusRect(IntPtr pButtonImp, bool bFocused);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CButton_SetIcon(IntPtr pButtonImp, IntPtr image, bool bShared);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern void CButton_SetOwnerdrawBgColor(IntPtr pButtonImp, uint crBgColor);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern void CButton_SetOwnerdrawFocusPenColor(IntPtr pButtonImp, uint crFocusPenColor);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern bool CButton_SetOwnerdrawFocusPenStyle(IntPtr pButtonImp, int nFocusPenStyle);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern void CButton_SetOwnerdrawOrder(IntPtr pButtonImp, bool bOrderIconBeforeText);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern void CButton_SetOwnerdrawOrientation(IntPtr pButtonImp, bool bOrientationHorizontal);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern void CButton_SetStateSensitivityLButtonUp(IntPtr pButtonImp, bool bUpdateStateOnLButtonUp);
[DllImport("ogww32.dll", CallingConvention=CallingConvention.Cdecl)]
private static extern void CButton_SetStateSensitivityRButtonUp(IntPtr pButtonImp, bool bUpdateStateOnRButtonUp);
#endregion
#region Constructor/Destructor
/// <summary>
/// Creates a wrapper with no native object attached, for subclasses that attach one later through
/// the base class.
/// </summary>
protected Button() : base() {}
/// <summary>
/// Passes the pointer and the ownership flag to Wnd, which keeps them in _pGenericWindowImp and
/// _bHoldsImpAsUnique for the methods and Dispose below.
/// </summary>
protected Button(IntPtr pButtonImp, bool bHoldsImpAsUnique) : base(pButtonImp, bHoldsImpAsUnique) {}
/// <summary>
/// Builds a bitmap button as a child of hWndParent. A zero parent is rejected before any native
/// call, so no native object is created in that case.
/// </summary>
public static Button ConstructWeakBitmapButton(IntPtr hWndParent, uint uiButtonID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bIsFlat)
{
  if (hWndParent == IntPtr.Zero)
    throw new ArgumentException("Button::ConstructWeakBitmapButton() Argument 'hWndParent' must not be NULL!");

  // The false flag makes the wrapper non-owning, so disposing it only forgets the pointer and
  // leaves the native button alive.
  return new Button(CButton_ConstructBitmapButton(hWndParent, uiButtonID, ptInitialPosition, sizeInitialSize, bIsFlat), false);
}
/// <summary>
/// Same flow as ConstructWeakBitmapButton, but it calls the icon-button constructor.
/// </summary>
public static Button ConstructWeakIconButton(IntPtr hWndParent, uint uiButtonID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bIsFlat)
{
  if (hWndParent == IntPtr.Zero)
    throw new ArgumentException("Button::ConstructWeakIconButton() Argument 'hWndParent' must not be NULL!");

  return new Button(CButton_ConstructIconButton(hWndParent, uiButtonID, ptInitialPosition, sizeInitialSize, bIsFlat), false);
}
/// <summary>
/// Same flow as the other factories; bIsFlat and dwRadioOrCheck go to native code unchanged.
/// </summary>
public static Button ConstructWeakOwnerdrawButton(IntPtr hWndParent, uint uiButtonID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bIsFlat, uint dwRadioOrCheck)
{
  if (hWndParent == IntPtr.Zero)
    throw new ArgumentException("Button::ConstructWeakOwnerdrawButton() Argument 'hWndParent' must not be NULL!");

  return new Button(CButton_ConstructOwnerdrawButton(hWndParent, uiButtonID, ptInitialPosition, sizeInitialSize, bIsFlat, dwRadioOrCheck), false);
}
/// <summary>
/// bIsDefault is forwarded to the native push-button constructor alongside the position, size and
/// ID.
/// </summary>
public static Button ConstructWeakPushButton(IntPtr hWndParent, uint uiButtonID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bIsFlat, bool bIsDefault)
{
  if (hWndParent == IntPtr.Zero)
    throw new ArgumentException("Button::ConstructWeakPushButton() Argument 'hWndParent' must not be NULL!");

  return new Button(CButton_ConstructPushButton(hWndParent, uiButtonID, ptInitialPosition, sizeInitialSize, bIsFlat, bIsDefault), false);
}
#endregion
#region Interface
/// <summary>
/// Asks native code whether the held pointer is a button implementation; it throws rather than
/// returning false when the pointer is zero.
/// </summary>
public bool Button_CheckType()
{
  // The pointer is zero after Dispose or for a wrapper built with the parameterless constructor,
  // and these guards turn that state into an exception instead of a native call on a null pointer.
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::Button_CheckType() Member '_pGenericWindowImp' must not be NULL!");

  return CButton_CheckType(_pGenericWindowImp);
}
public bool GetChecked()
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::GetChecked() Member '_pGenericWindowImp' must not be NULL!");

  return CButton_GetChecked(_pGenericWindowImp);
}
public bool GetFocusRect()
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::GetFocusRect() Member '_pGenericWindowImp' must not be NULL!");

  return CButton_GetFocusRect(_pGenericWindowImp);
}
/// <summary>
/// The colour is returned as the raw uint that native code stores, with no conversion.
/// </summary>
public uint GetOwnerdrawBgColor()
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::GetOwnerdrawBgColor() Member '_pGenericWindowImp' must not be NULL!");

  return CButton_GetOwnerdrawBgColor(_pGenericWindowImp);
}
public uint GetOwnerdrawFocusPenColor()
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::GetOwnerdrawFocusPenColor() Member '_pGenericWindowImp' must not be NULL!");

  return CButton_GetOwnerdrawFocusPenColor(_pGenericWindowImp);
}
/// <summary>
/// The style is a plain int that is read and written unchanged; SetOwnerdrawFocusPenStyle reports
/// through its bool whether native code accepted a value.
/// </summary>
public int GetOwnerdrawFocusPenStyle()
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::GetOwnerdrawFocusPenStyle() Member '_pGenericWindowImp' must not be NULL!");

  return CButton_GetOwnerdrawFocusPenStyle(_pGenericWindowImp);
}
public bool GetOwnerdrawOrder()
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::GetOwnerdrawOrder() Member '_pGenericWindowImp' must not be NULL!");

  return CButton_GetOwnerdrawOrder(_pGenericWindowImp);
}
public bool GetOwnerdrawOrientation()
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::GetOwnerdrawOrientation() Member '_pGenericWindowImp' must not be NULL!");

  return CButton_GetOwnerdrawOrientation(_pGenericWindowImp);
}
public bool GetStateSensitivityLButtonUp()
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::GetStateSensitivityLButtonUp() Member '_pGenericWindowImp' must not be NULL!");

  return CButton_GetStateSensitivityLButtonUp(_pGenericWindowImp);
}
public bool GetStateSensitivityRButtonUp()
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::GetStateSensitivityRButtonUp() Member '_pGenericWindowImp' must not be NULL!");

  return CButton_GetStateSensitivityRButtonUp(_pGenericWindowImp);
}
/// <summary>
/// The image handle and bShared go to native code unchanged, and the bool result is the native
/// return value.
/// </summary>
public bool SetBitmap(IntPtr image, bool bShared)
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::SetBitmap() Member '_pGenericWindowImp' must not be NULL!");

  return CButton_SetBitmap(_pGenericWindowImp, image, bShared);
}
/// <summary>
/// Sets the checked state on the native side; GetChecked reads it back from the same object.
/// </summary>
public void SetChecked(bool bChecked)
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::SetChecked() Member '_pGenericWindowImp' must not be NULL!");

  CButton_SetChecked(_pGenericWindowImp, bChecked);
}
public void SetFocusRect(bool bFocused)
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::SetFocusRect() Member '_pGenericWindowImp' must not be NULL!");

  CButton_SetFocusRect(_pGenericWindowImp, bFocused);
}
/// <summary>
/// Same flow as SetBitmap, but it calls the icon export.
/// </summary>
public bool SetIcon(IntPtr image, bool bShared)
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::SetIcon() Member '_pGenericWindowImp' must not be NULL!");

  return CButton_SetIcon(_pGenericWindowImp, image, bShared);
}
public void SetOwnerdrawBgColor(uint crBgColor)
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::SetOwnerdrawBgColor() Member '_pGenericWindowImp' must not be NULL!");

  CButton_SetOwnerdrawBgColor(_pGenericWindowImp, crBgColor);
}
public void SetOwnerdrawFocusPenColor(uint crFocusPenColor)
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::SetOwnerdrawFocusPenColor() Member '_pGenericWindowImp' must not be NULL!");

  CButton_SetOwnerdrawFocusPenColor(_pGenericWindowImp, crFocusPenColor);
}
public bool SetOwnerdrawFocusPenStyle(int nFocusPenStyle)
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::SetOwnerdrawFocusPenStyle() Member '_pGenericWindowImp' must not be NULL!");

  return CButton_SetOwnerdrawFocusPenStyle(_pGenericWindowImp, nFocusPenStyle);
}
/// <summary>
/// true asks native code to order the icon before the text when drawing; GetOwnerdrawOrder reads
/// the same setting back.
/// </summary>
public void SetOwnerdrawOrder(bool bOrderIconBeforeText)
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::SetOwnerdrawOrder() Member '_pGenericWindowImp' must not be NULL!");

  CButton_SetOwnerdrawOrder(_pGenericWindowImp, bOrderIconBeforeText);
}
public void SetOwnerdrawOrientation(bool bOrientationHorizontal)
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::SetOwnerdrawOrientation() Member '_pGenericWindowImp' must not be NULL!");

  CButton_SetOwnerdrawOrientation(_pGenericWindowImp, bOrientationHorizontal);
}
/// <summary>
/// The L and R ButtonUp setters each store one bool flag per button; the matching getters return
/// it.
/// </summary>
public void SetStateSensitivityLButtonUp(bool bUpdateStateOnLButtonUp)
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::SetStateSensitivityLButtonUp() Member '_pGenericWindowImp' must not be NULL!");

  CButton_SetStateSensitivityLButtonUp(_pGenericWindowImp, bUpdateStateOnLButtonUp);
}
public void SetStateSensitivityRButtonUp(bool bUpdateStateOnRButtonUp)
{
  if (_pGenericWindowImp == IntPtr.Zero)
    throw new MemberAccessException("Button::SetStateSensitivityRButtonUp() Member '_pGenericWindowImp' must not be NULL!");

  CButton_SetStateSensitivityRButtonUp(_pGenericWindowImp, bUpdateStateOnRButtonUp);
}
#endregion
#region Implementation of IDisposable
/// <summary>
/// Releases the native button when the wrapper owns it. The _bDisposed check makes a second call do
/// nothing.
/// </summary>
protected override void Dispose(bool bDisposing)
{
  if (!_bDisposed) {
    // Free other state (managed objects).
    if (bDisposing) {
    }

    // Free your own state (unmanaged objects).
    if ((_pGenericWindowImp != IntPtr.Zero) && _bHoldsImpAsUnique) {
      // The native destructor runs only for owning wrappers; a failed destruct is reported on the
      // console but still ends with the pointer cleared.
      if (CButton_Destruct(_pGenericWindowImp))
        CConsole.WriteMessage("The 'ColorPicker' instance has been disposed successfully.\n");
      else
        CConsole.WriteMessage("Error disposing 'ColorPicker' instance.\n");

      _pGenericWindowImp = IntPtr.Zero;
    }
    else {
      // Non-owning wrappers just drop the pointer, which leaves the native button to whoever owns
      // it.
      _pGenericWindowImp = IntPtr.Zero;
    }

    // Mark as disposed!
    _bDisposed = true;
  }
}
#endregion
#region Implementation Helpers
#endregion
}
} // namespace OgwwWrapper
