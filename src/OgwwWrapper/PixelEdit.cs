/*
 * Wraps a native pixel editor control from ogww32.dll as a managed window class derived from Wnd.
 * A static factory calls the native icon-editor constructor and stores the returned pointer in the
 * inherited _pGenericWindowImp, together with a flag saying whether this wrapper owns the native
 * object. Each public instance method first checks that pointer, then forwards its arguments
 * through a Cdecl P/Invoke and returns the native result unchanged. Dispose calls the native
 * destructor only for owning wrappers, then clears the pointer in every case, so later calls on a
 * disposed wrapper throw instead of reaching native code.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper // Manually added namespace entry.
{
    // PIXELEDIT
    //
    
    public class PixelEdit : Wnd
    {
        // Notification structure.
        public struct NOTIFYFROMPIXELEDIT
        {
            /// <summary>
            /// Fields are laid out in declaration order, which is the default sequential layout for
            /// C# structs, so the NMHDR header comes first and the column and row integers follow
            /// it.
            /// </summary>
            public NMHDR aNMHDR;
            public int nCol;
            public int nRow;
        };

        /// <summary>
        /// Protected, so instances come only from the static factories or from derived classes.
        /// </summary>
        protected PixelEdit()
        {
        }

        /// <summary>
        /// The ownership flag goes to the Wnd base, and Dispose reads it back as _bHoldsImpAsUnique
        /// to decide whether the native object gets destroyed.
        /// </summary>
        protected PixelEdit(IntPtr pPixelEditImp, bool bHoldsImpAsUnique)
            :
            base(pPixelEditImp, bHoldsImpAsUnique)
        {
        }

        /// <summary>
        /// Produces a non-owning wrapper: disposing it only drops the pointer and leaves the native
        /// editor alive.
        /// </summary>
        public static PixelEdit ConstructWeakIconEditor(IntPtr hWndParent, UInt32 uiPixelEditID, POINT ptInitialPosition, SIZE sizeInitialSize, RECT rectPadding)
        {
            // The parent is checked before the native call, so a zero handle throws
            // ArgumentException and no native constructor runs.
            if (hWndParent == IntPtr.Zero)
            {
                throw new System.ArgumentException(@"PixelEdit::ConstructWeakIconEditor() Argument 'hWndParent' must not be NULL!");
            }

            // The returned pointer is stored without a check; if it were zero, every later
            // instance call would throw MemberAccessException.
            return new PixelEdit(CPixelEdit_ConstructIconEditor(hWndParent, uiPixelEditID, ptInitialPosition, sizeInitialSize, rectPadding), false);
        }

        /// <summary> Should not be used, but it you like shooting in the football stadium... Do it and you will find out what your mother said when you were a child! </summary>
        public static PixelEdit __ConstructUniqueIconEditor(IntPtr hWndParent, UInt32 uiPixelEditID, POINT ptInitialPosition, SIZE sizeInitialSize, RECT rectPadding)
        {
            if (hWndParent == IntPtr.Zero)
            {
                throw new System.ArgumentException(@"PixelEdit::ConstructUniqueIconEditor() Argument 'hWndParent' must not be NULL!");
            }

            // Passing true makes this wrapper the owner, so its Dispose calls CPixelEdit_Destruct
            // on the native editor.
            return new PixelEdit(CPixelEdit_ConstructIconEditor(hWndParent, uiPixelEditID, ptInitialPosition, sizeInitialSize, rectPadding), true);
        }

        /// <summary>
        /// Forwards to the native side and gets no status back, so the caller cannot tell from this
        /// call whether anything was cleared.
        /// </summary>
        public void ClearRedoChain()
        {
            // Every public instance method opens with this guard; once Dispose has set the pointer
            // to zero, calls throw MemberAccessException instead of passing a zero pointer to
            // native code.
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::ClearRedoChain() Member '_pGenericWindowImp' must not be NULL!");
            }

            CPixelEdit_ClearRedoChain(_pGenericWindowImp);

            return;
        }

        public void ClearUndoChain()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::ClearUndoChain() Member '_pGenericWindowImp' must not be NULL!");
            }

            CPixelEdit_ClearUndoChain(_pGenericWindowImp);

            return;
        }

        /// <summary> Retrieve the amount of all possible redos which are still available. </summary>
        /// <returns> The amount of all available redos. </returns>
        public UInt32 CountRedoChain()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::CountRedoChain() Member '_pGenericWindowImp' must not be NULL!");
            }

            // The count is returned exactly as the native side reports it, as an unsigned 32-bit
            // value.
            return CPixelEdit_CountRedoChain(_pGenericWindowImp);
        }

        /// <summary> Retrieve the amount of all possible undos which are still available. </summary>
        /// <returns> The amount of all available undos. </returns>
        public UInt32 CountUndoChain()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::CountUndoChain() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CPixelEdit_CountUndoChain(_pGenericWindowImp);
        }

        /// <param name="nColumn"> The column! </param>
        /// <param name="nRow"> The Row! </param>
        /// <param name="dwColor"> The color to use for filling! </param>
        public bool Fill(int nColumn, int nRow, UInt32 dwColor)
        {
            // Same pointer guard as the other instance methods.
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::Fill() Member '_pGenericWindowImp' must not be NULL!");
            }

            // The column, row and color are passed unchecked; the bool result is marshalled from a
            // 4-byte Win32 BOOL, the default for bool in P/Invoke.
            return CPixelEdit_Fill(_pGenericWindowImp, nColumn, nRow, dwColor);
        }

        /// <summary>
        /// The index is a signed int and is not range-checked here, so any handling of out-of-range
        /// values happens on the native side.
        /// </summary>
        public UInt32 GetColorTableAARRGGBB(int nIndex)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::GetColorTableAARRGGBB() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CPixelEdit_GetColorTableAARRGGBB(_pGenericWindowImp, nIndex);
        }

        /// <summary>
        /// The caller supplies the UInt32 array that the native call receives; its length is not
        /// checked here.
        /// </summary>
        public bool GetColorTableColor(UInt32 dwPaletteIndex, UInt32[] pcrColor)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::GetColorTableColor() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CPixelEdit_GetColorTableColor(_pGenericWindowImp, dwPaletteIndex, pcrColor);
        }

        /// <summary>
        /// The result is handed back as a raw IntPtr; this class neither wraps nor frees it.
        /// </summary>
        public IntPtr GetIconImage()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::GetIconImage() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CPixelEdit_GetIconImage(_pGenericWindowImp);
        }

        /// <summary> Retrieve the color and the mask of a pixel. </summary>
        /// <param name="nColumn"> The column! </param>
        /// <param name="nRow"> The row! </param>
        /// <param name="pdwColor"> The color of the pixel. </param>
        /// <param name="pbMask"> The mask of the pixel. </param>
        public bool GetPixel(int nColumn, int nRow, out UInt32 pdwColor, out bool pbMask)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::GetPixel() Member '_pGenericWindowImp' must not be NULL!");
            }

            // Both out parameters are filled from the native call through marshalling, and the
            // bool return is separate from the values written.
            return CPixelEdit_GetPixel(_pGenericWindowImp, nColumn, nRow, out pdwColor, out pbMask);
        }

        /// <summary>
        /// Reads back the native setting that SetPreferredUndoRedoStackSize writes.
        /// </summary>
        public int GetPreferredUndoRedoStackSize()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::GetPreferredUndoRedoStackSize() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CPixelEdit_GetPreferredUndoRedoStackSize(_pGenericWindowImp);
        }

        /// <summary>
        /// The POINT struct is returned by value from the native function.
        /// </summary>
        public POINT GetSelectionOrigin()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::GetSelectionOrigin() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CPixelEdit_GetSelectionOrigin(_pGenericWindowImp);
        }

        /// <summary>
        /// Builds a rectangle from two separate native queries instead of one native call.
        /// </summary>
        public RECT GetSelectionRectangle()
        {
            // Same guard with the operands in the other order; the behaviour is identical.
            if (IntPtr.Zero == _pGenericWindowImp)
            {
                throw new System.MemberAccessException(@"PixelEdit::GetSelectionRectangle: Member '_pGenericWindowImp' must not be NULL!");
            }

            // Origin and terminus are read in two calls, so a change made between them on the
            // native side would be mixed into one rectangle.
            POINT ptOrigin = CPixelEdit_GetSelectionOrigin(_pGenericWindowImp);
            POINT ptTerminus = CPixelEdit_GetSelectionTerminus(_pGenericWindowImp);

            // No normalising is done: origin (2,3) and terminus (5,7) give RECT(2,3,5,7), and
            // origin (5,7) with terminus (2,3) gives RECT(5,7,2,3).
            return new RECT(ptOrigin.x, ptOrigin.y, ptTerminus.x, ptTerminus.y);
        }

        public POINT GetSelectionTerminus()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::GetSelectionTerminus() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CPixelEdit_GetSelectionTerminus(_pGenericWindowImp);
        }

        /// <summary>
        /// The zoom is a plain int from the native side; SetZoom writes the same value.
        /// </summary>
        public int GetZoom()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::GetZoom() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CPixelEdit_GetZoom(_pGenericWindowImp);
        }

        /// <summary> Is the window to check a PixelEdit window? </summary>
        /// <returns> True if the window to check is a PixelEdit window. False for any other window! </returns>
        public bool PixelEdit_CheckType()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::PixelEdit_CheckType() Member '_pGenericWindowImp' must not be NULL!");
            }

            // Asks the native side whether the wrapped pointer is a pixel editor; the guard above
            // still throws first if the pointer is zero.
            return CPixelEdit_CheckType(_pGenericWindowImp);
        }

        public bool Redo()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::Redo() Member '_pGenericWindowImp' must not be NULL!");
            }

            // The bool result comes straight from the native redo; CountRedoChain shows beforehand
            // how many redos remain.
            return CPixelEdit_Redo(_pGenericWindowImp);
        }

        public bool ReplaceRegion(IntPtr hdibsColor, RECT rcImageRegion, bool bMirror)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::ReplaceRegion() Member '_pGenericWindowImp' must not be NULL!");
            }

            // The color handle is passed through as a raw pointer, and the region and mirror flag
            // are passed by value without any managed check.
            return CPixelEdit_ReplaceRegion(_pGenericWindowImp, hdibsColor, rcImageRegion, bMirror);
        }

        public bool ScaleSelection(UInt16 wScale)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::ScaleSelection() Member '_pGenericWindowImp' must not be NULL!");
            }

            // The scale factor is limited to an unsigned 16-bit value by the parameter type alone.
            return CPixelEdit_ScaleSelection(_pGenericWindowImp, wScale);
        }

        /// <summary>
        /// The write counterpart of GetColorTableColor; here the color goes in as a single UInt32
        /// by value, not through an array.
        /// </summary>
        public bool SetColorTableColor(UInt32 dwPaletteIndex, UInt32 crColor)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::SetColorTableColor() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CPixelEdit_SetColorTableColor(_pGenericWindowImp, dwPaletteIndex, crColor);
        }

        public bool SetIconImage(IntPtr pIconImageEx)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::SetIconImage() Member '_pGenericWindowImp' must not be NULL!");
            }

            // The image pointer is forwarded as is; the shown code does not check it or take
            // ownership of it.
            return CPixelEdit_SetIconImage(_pGenericWindowImp, pIconImageEx);
        }

        public bool SetPixel(int nColumn, int nRow, UInt32 dwColor, bool bMask, bool bContinuesLastManipulation)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::SetPixel() Member '_pGenericWindowImp' must not be NULL!");
            }

            // bContinuesLastManipulation is passed through unchanged alongside the color and mask
            // values.
            return CPixelEdit_SetPixel(_pGenericWindowImp, nColumn, nRow, dwColor, bMask, bContinuesLastManipulation);
        }

        public void SetPreferredUndoRedoStackSize(int nPreferredUndoRedoStackSize)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::SetPreferredUndoRedoStackSize() Member '_pGenericWindowImp' must not be NULL!");
            }

            // A void call, so the caller gets no status; GetPreferredUndoRedoStackSize reads the
            // value back.
            CPixelEdit_SetPreferredUndoRedoStackSize(_pGenericWindowImp, nPreferredUndoRedoStackSize);

            return;
        }

        public bool SetSelectionOrigin(int nColumn, int nRow)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::SetSelectionOrigin() Member '_pGenericWindowImp' must not be NULL!");
            }

            // Sets one end of the selection; GetSelectionRectangle pairs it with the terminus.
            return CPixelEdit_SetSelectionOrigin(_pGenericWindowImp, nColumn, nRow);
        }

        public bool SetSelectionTerminus(int nColumn, int nRow)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::SetSelectionTerminus() Member '_pGenericWindowImp' must not be NULL!");
            }

            // Sets the other end of the selection, read back by GetSelectionTerminus and
            // GetSelectionRectangle.
            return CPixelEdit_SetSelectionTerminus(_pGenericWindowImp, nColumn, nRow);
        }

        public void SetZoom(int nZoom)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::SetZoom() Member '_pGenericWindowImp' must not be NULL!");
            }

            // No range check on nZoom; whatever the native side accepts decides the result.
            CPixelEdit_SetZoom(_pGenericWindowImp, nZoom);

            return;
        }

        public bool Undo()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"PixelEdit::Undo() Member '_pGenericWindowImp' must not be NULL!");
            }

            // The undo result is returned unchanged; CountUndoChain shows beforehand how many
            // undos remain.
            return CPixelEdit_Undo(_pGenericWindowImp);
        }

        /// <summary>
        /// Overrides the Wnd dispose path; the _bDisposed flag makes any second call do nothing.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
            if (false == _bDisposed)
            {
                if (bDisposing)
                {
                }

                // Only owning wrappers with a live pointer destroy the native editor; weak
                // wrappers take the else branch and only drop their reference.
                if (IntPtr.Zero != _pGenericWindowImp && _bHoldsImpAsUnique)
                {
                    // The destruct result is only logged; the pointer is cleared either way, so a
                    // failed destruct is never retried.
                    if (CPixelEdit_Destruct(_pGenericWindowImp) == true)
                    {
                        CConsole.WriteMessage("The 'PixelEdit' instance has been disposed successfully.\n");
                    }
                    else
                    {
                        CConsole.WriteMessage("Error disposing 'PixelEdit' instance.\n");
                    }

                    // A '_pGenericWindowImp' object is a 'unique' object!
                    _pGenericWindowImp = IntPtr.Zero;
                }
                else
                {
                    // A '_pGenericWindowImp' object is only a 'weak' wrapper object!
                    _pGenericWindowImp = IntPtr.Zero;
                }

                // Set last, after the pointer has been cleared, so every path through this block
                // ends with the wrapper marked disposed.
                _bDisposed = true;
            }
        }

        /// <summary>
        /// All imports use the Cdecl convention against ogww32.dll, and any bool parameter or
        /// result is marshalled as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_CheckType")]
        private static extern bool
        CPixelEdit_CheckType(IntPtr pPixelEditImp);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_ClearRedoChain")]
        private static extern void
        CPixelEdit_ClearRedoChain(IntPtr pPixelEditImp);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_ClearUndoChain")]
        private static extern void
        CPixelEdit_ClearUndoChain(IntPtr pPixelEditImp);

        /// <summary>
        /// POINT, SIZE and RECT are passed by value; the IntPtr returned here becomes
        /// _pGenericWindowImp.
        /// </summary>
        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_ConstructIconEditor")]
        private static extern IntPtr
        CPixelEdit_ConstructIconEditor(IntPtr hWndParent, UInt32 uiPixelEditID, POINT ptInitialPosition, SIZE sizeInitialSize, RECT rectPadding);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_CountRedoChain")]
        private static extern UInt32
        CPixelEdit_CountRedoChain(IntPtr pPixelEditImp);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_CountUndoChain")]
        private static extern UInt32
        CPixelEdit_CountUndoChain(IntPtr pPixelEditImp);

        /// <summary>
        /// Called only from Dispose, and only for wrappers built as unique.
        /// </summary>
        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_Destruct")]
        private static extern bool
        CPixelEdit_Destruct(IntPtr pPixelEditImp);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_Fill")]
        private static extern bool
        CPixelEdit_Fill(IntPtr pPixelEditImp, int nColumn, int nRow, UInt32 dwColor);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_GetColorTableAARRGGBB")]
        private static extern UInt32
        CPixelEdit_GetColorTableAARRGGBB(IntPtr pPixelEditImp, int nIndex);

        /// <summary>
        /// The managed array is marshalled to the native function as a pointer to its elements.
        /// </summary>
        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_GetColorTableColor")]
        private static extern bool
        CPixelEdit_GetColorTableColor(IntPtr pPixelEditImp, UInt32 dwPaletteIndex, UInt32[] pcrColor);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_GetIconImage")]
        private static extern IntPtr
        CPixelEdit_GetIconImage(IntPtr pPixelEditImp);

        /// <summary>
        /// The out parameters let the native function write the color and mask back to the caller.
        /// </summary>
        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_GetPixel")]
        private static extern bool
        CPixelEdit_GetPixel(IntPtr pPixelEditImp, int nColumn, int nRow, out UInt32 pdwColor, out bool pbMask);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_GetPreferredUndoRedoStackSize")]
        private static extern int
        CPixelEdit_GetPreferredUndoRedoStackSize(IntPtr pPixelEditImp);

        /// <summary>
        /// The POINT result is returned by value, and GetSelectionRectangle depends on this call as
        /// well as on the terminus query.
        /// </summary>
        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_GetSelectionOrigin")]
        private static extern POINT
        CPixelEdit_GetSelectionOrigin(IntPtr pPixelEditImp);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_GetSelectionTerminus")]
        private static extern POINT
        CPixelEdit_GetSelectionTerminus(IntPtr pPixelEditImp);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_GetZoom")]
        private static extern int
        CPixelEdit_GetZoom(IntPtr pPixelEditImp);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_Redo")]
        private static extern bool
        CPixelEdit_Redo(IntPtr pPixelEditImp);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_ReplaceRegion")]
        private static extern bool
        CPixelEdit_ReplaceRegion(IntPtr pPixelEditImp, IntPtr hdibsColor, RECT rcImageRegion, bool bMirror);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_ScaleSelection")]
        private static extern bool
        CPixelEdit_ScaleSelection(IntPtr pPixelEditImp, UInt16 wScale);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_SetColorTableColor")]
        private static extern bool
        CPixelEdit_SetColorTableColor(IntPtr pPixelEditImp, UInt32 dwPaletteIndex, UInt32 crColor);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_SetIconImage")]
        private static extern bool
        CPixelEdit_SetIconImage(IntPtr pPixelEditImp, IntPtr pIconImageEx);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_SetPixel")]
        private static extern bool
        CPixelEdit_SetPixel(IntPtr pPixelEditImp, int nColumn, int nRow, UInt32 dwColor, bool bMask, bool bContinuesLastManipulation);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_SetPreferredUndoRedoStackSize")]
        private static extern void
        CPixelEdit_SetPreferredUndoRedoStackSize(IntPtr pPixelEditImp, int nPreferredUndoRedoStackSize);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_SetSelectionOrigin")]
        private static extern bool
        CPixelEdit_SetSelectionOrigin(IntPtr pPixelEditImp, int nColumn, int nRow);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_SetSelectionTerminus")]
        private static extern bool
        CPixelEdit_SetSelectionTerminus(IntPtr pPixelEditImp, int nColumn, int nRow);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_SetZoom")]
        private static extern void
        CPixelEdit_SetZoom(IntPtr pPixelEditImp, int nZoom);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CPixelEdit_Undo")]
        private static extern bool
        CPixelEdit_Undo(IntPtr pPixelEditImp);
    };
}
