using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{
    /// <summary>
    /// Wraps one native icon object; whether Dispose destroys it depends on the ownership flag set
    /// at construction.
    /// </summary>
    public class Icon : System.IDisposable
    {
        /// <summary>
        /// All three image pointers zero, so IsEmptyIconImage reports it as empty.
        /// </summary>
        public static ICONIMAGEEX EMPTY_ICONIMAGEEX = new ICONIMAGEEX(Bitmap.EMPTY_BITMAPINFOHEADER, System.IntPtr.Zero, System.IntPtr.Zero, System.IntPtr.Zero);

        protected bool _bDisposed = false;
        private System.IntPtr _pIconImp = System.IntPtr.Zero;
        /// <summary>
        /// True only when this wrapper created the native object and must destruct it; false means
        /// another holder owns it.
        /// </summary>
        protected bool _bHoldsImpAsUnique;


        // I C O N   F U N C T I O N S -------------


        // Whether the given image is empty/zero (xor = and = col = 0).
        public static bool IsEmptyIconImage(ICONIMAGEEX oIconImageEx)
        {
            // Empty only when all three pointers are zero; any single non-zero pointer counts as
            // an image.
            if ((oIconImageEx.iiColors == System.IntPtr.Zero) && (oIconImageEx.iiXOR == System.IntPtr.Zero) && (oIconImageEx.iiAND == System.IntPtr.Zero))
            {
                return true;
            }

            return false;
        }


        // Creates a 32 Bit DDB icon that can be used in 'DrawState' with minimal scaling/adaptation effort.
        [DllImport("ogww32.dll", EntryPoint = "CIcon_CreateCastShadowIcon", CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr CreateCastShadowIcon(System.IntPtr hIcon);


        // Creates the colorscale device independant icon for a given color palette and original icon.
        [DllImport("ogww32.dll", EntryPoint = "CIcon_CreateColorscaleIcon", CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr CreateColorscaleIcon(System.IntPtr hIcon, uint[] pPalette);


        // Constructs a 'HICON' from the specified bitmap bytes.
        [DllImport("ogww32.dll", EntryPoint = "CIcon_CreateDDBIconFromBytes", CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr CreateDDBIconFromBytes(System.IntPtr pbIconBytes, ushort wByteCount, int lWidth, int lHeight, bool bMirror);


        // Builds an icon from an 'CIcon::Image' object containing Device Independent Bitmap (DIB) section image and 'CIcon::ImageEx'.
        [DllImport("ogww32.dll", EntryPoint = "CIcon_CreateDDBIconFromImage", CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr CreateDDBIconFromImage(System.IntPtr pIconImageEx, bool bMirror);


        // Creates the grayscale device independant icon from original icon.
        [DllImport("ogww32.dll", EntryPoint = "CIcon_CreateGrayscaleIcon", CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr CreateGrayscaleIcon(System.IntPtr hIcon);


        // Constructs two 'HBITMAP' from the specified bitmap bytes.
        [DllImport("ogww32.dll", EntryPoint = "CIcon_LoadIconBitmapsBytesFromBytes", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool LoadIconBitmapsBytesFromBytes(System.IntPtr pbIconBytes, ushort wByteCount, int lWidth, int lHeight, ref System.IntPtr ppColorBmpBytes, ref System.IntPtr ppMaskBmpBytes);


        // Constructs two 'HBITMAP' from the specified bitmap bytes.
        [DllImport("ogww32.dll", EntryPoint = "CIcon_LoadIconBitmapsFromBytes", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool LoadIconBitmapsFromBytes(System.IntPtr pbIconBytes, ushort wByteCount, int lWidth, int lHeight, bool bDeviceCompatible, bool bMirror, bool bMaskNeeded, ref System.IntPtr pHBmpColor, ref System.IntPtr pHBmpMask);


        // Constructs and loads a new Icon instance from an icon file path.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        protected static extern System.IntPtr CIcon_ConstructFromFile(string wszFilePath);


        // Constructs and initialzes a new Icon instance.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        protected static extern System.IntPtr CIcon_ConstructFromInitialParams(int nColors, int nWidth, int nHeight, String wszFilePath);


        // Checks whether the icon object is of type 'Icon'.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CIcon_CheckType(System.IntPtr pIconImp);


        // Destructor.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CIcon_Destruct(System.IntPtr pIconImp);


        // Returns the path of the icon resource file associated with this icon.
        [DllImport("ogww32.dll", EntryPoint = "CIcon_GetCoFilePath", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern String CIcon_GetFilePath(System.IntPtr pIconImp);


        // Returns a pointer to the icon image with the specified index.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CIcon_GetImage(System.IntPtr pIconImp, ushort wImageIndex);


        // Returns the number of colors of the image's color table.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CIcon_GetImageColorTableColorCount(System.IntPtr pIconImp, ushort wImageIndex);


        // Returns the color's index color table.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CIcon_GetImageColorTableColorIndex(System.IntPtr pIconImp, ushort wImageIndex, uint crColor);


        // Returns the COLORREF value of the given color index in the color table.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint CIcon_GetImageColorTableColorRef(System.IntPtr pIconImp, ushort wImageIndex, byte byColorIndex);


        // Returns the number of images associated with this icon (up to 10).
        [DllImport("ogww32.dll", EntryPoint = "CIcon_GetImageCount", CallingConvention = CallingConvention.Cdecl)]
        private static extern ushort CIcon_GetImageCount(System.IntPtr pIconImp);


        // Adds or replaces an icon with the specified index to/in the icon object.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CIcon_InsertImage(System.IntPtr pIconImp, ushort wImageIndex, int nPaletteColorCount, System.IntPtr pIconImageEx);


        // Adds or replaces a sample icon image (all black, nothing transparent) with the specified index in the icon object.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CIcon_InsertSampleImage(System.IntPtr pIconImp, ushort wImageIndex, int nPaletteColorCount, int lWidth, int lHeight);


        // Removes an icon image with the specified index from the icon object.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CIcon_RemoveImage(System.IntPtr pIconImp, ushort wImageIndex);


        // Saves an icon resource file at the specified full path.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern bool CIcon_SaveAs(System.IntPtr pIconImp, String wszFilePath);


        // Sets the color reference of the color in the color table.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CIcon_SetImageColorTableColorRef(System.IntPtr pIconImp, ushort wImageIndex, byte byColorIndex, uint crColor);


        // Swaps the icon image with the specified index.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CIcon_SwapImage(System.IntPtr pIconImp, ushort wOldImageIndex, ushort wNewImageIndex);


        // Copies the region of the icon image to the clipboard.
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CIcon_ToClipBoard(System.IntPtr pIconImp, System.IntPtr hWndOwner, int nImageIndex, RECT rcImageRegion);


        // Constructor.
        protected Icon()
        {
            _pIconImp = System.IntPtr.Zero;
            _bHoldsImpAsUnique = false;
        }


        // Constructor.
        protected Icon(System.IntPtr pIconImp, bool bHoldsImpAsUnique)
        {
            // Rejects a zero pointer and any native object that fails the type check, so the
            // stored pointer is always a valid icon when set here.
            if (pIconImp == System.IntPtr.Zero) { throw new System.ArgumentException("Icon::Icon() Argument 'pIconImp' must not be NULL!"); }
            if (!CIcon_CheckType(pIconImp)) { throw new System.ArgumentException("Icon::Icon() Argument 'pIconImp' must be of type 'Icon'!"); }

            _pIconImp = pIconImp;
            _bHoldsImpAsUnique = bHoldsImpAsUnique;
        }


        // Factory method invoked by other constructors to create an new Icon instance that owns the internally created implementation instance.
        public static Icon ConstructUniqueIcon(int nColors, int nWidth, int nHeight, String wszFilePath)
        {
            // A failed native construction returns zero and therefore surfaces as an
            // ArgumentException from the constructor.
            return new Icon(CIcon_ConstructFromInitialParams(nColors, nWidth, nHeight, wszFilePath), true);
        }


        // Factory method invoked by other constructors to create an new Icon instance that owns the internally created implementation instance.
        public static Icon ConstructUniqueIcon(String wszFilePath)
        {
            // Same as above: an unreadable file ends in ArgumentException, not a null result.
            return new Icon(CIcon_ConstructFromFile(wszFilePath), true);
        }


        // Checks whether the icon object is of type 'Icon'.
        public bool CheckType()
        {
            // Every instance method checks for a zero pointer first, which is also the state after
            // Dispose, so use after disposal throws MemberAccessException.
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::CheckType() Member '_pIconImp' must not be NULL!"); }
            return CIcon_CheckType(_pIconImp);
        }


        // IDisposable implementation.
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }


        // Returns the path of the icon resource file associated with this icon.
        public String GetFilePath()
        {
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::GetFilePath() Member '_pIconImp' must not be NULL!"); }
            return CIcon_GetFilePath(_pIconImp);
        }


        // Returns a pointer to the icon image with the specified index.
        public IntPtr GetImage(ushort wImageIndex)
        {
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::GetImage() Member '_pIconImp' must not be NULL!"); }

            // Points into native memory owned by the icon object; it must not be read after the
            // icon is disposed or the image removed.
            return CIcon_GetImage(_pIconImp, wImageIndex);
        }


        // Returns the number of colors of the image's color table.
        public int GetImageColorTableColorCount(ushort wImageIndex)
        {
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::GetImageColorCount() Member '_pIconImp' must not be NULL!"); }
            return CIcon_GetImageColorTableColorCount(_pIconImp, wImageIndex);
        }


        // Returns the color's index color table.
        public int GetImageColorTableColorIndex(ushort wImageIndex, uint crColor)
        {
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::GetImageColorTableColorIndex() Member '_pIconImp' must not be NULL!"); }
            return CIcon_GetImageColorTableColorIndex(_pIconImp, wImageIndex, crColor);
        }


        // Returns hte COLORREF value of the given color index in the color table.
        public uint GetImageColorTableColorRef(ushort wImageIndex, byte byColorIndex)
        {
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::GetImageColorTableColorRef() Member '_pIconImp' must not be NULL!"); }
            return CIcon_GetImageColorTableColorRef(_pIconImp, wImageIndex, byColorIndex);
        }


        // Returns the number of images associated with this icon (up to 10).
        public ushort GetImageCount()
        {
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::ImageCount() Member '_pIconImp' must not be NULL!"); }
            return CIcon_GetImageCount(_pIconImp);
        }


        // Returns the implementation Icon instance created, so that other wrapper classes can invoke methods on it.
        public System.IntPtr GetImplementation()
        {
            // Returned without a check and may be zero; callers receive no ownership.
            return _pIconImp;
        }


        // Adds or replaces an icon with the specified index to/in the icon object.
        public bool InsertImage(ushort wImageIndex, int nPaletteColorCount, System.IntPtr pIconImageEx)
        {
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::InsertImage() Member '_pIconImp' must not be NULL!"); }
            // The same index either adds or replaces, as the native call decides.
            return CIcon_InsertImage(_pIconImp, wImageIndex, nPaletteColorCount, pIconImageEx);
        }


        // Adds or replaces a sample icon image (all black, nothing transparent) with the specified index in the icon object.
        public bool InsertSampleImage(ushort wImageIndex, int nPaletteColorCount, int lWidth, int lHeight)
        {
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::InsertSampleImage() Member '_pIconImp' must not be NULL!"); }
            return CIcon_InsertSampleImage(_pIconImp, wImageIndex, nPaletteColorCount, lWidth, lHeight);
        }


        // Removes an icon image with the specified index from the icon object.
        public bool RemoveImage(ushort wImageIndex)
        {
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::RemoveImage() Member '_pIconImp' must not be NULL!"); }
            return CIcon_RemoveImage(_pIconImp, wImageIndex);
        }


        // Saves an icon resource file at the specified full path.
        public bool SaveAs(String wszFilePath)
        {
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::SaveAs() Member '_pIconImp' must not be NULL!"); }
            return CIcon_SaveAs(_pIconImp, wszFilePath);
        }


        // Sets the color reference of the color in the color table.
        public bool SetImageColorTableColorRef(ushort wImageIndex, byte byColorIndex, uint crColor)
        {
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::SetImageColorTableColorRef() Member '_pIconImp' must not be NULL!"); }
            return CIcon_SetImageColorTableColorRef(_pIconImp, wImageIndex, byColorIndex, crColor);
        }


        // Swaps the icon image with the specified index.
        public bool SwapImage(ushort wOldImageIndex, ushort wNewImageIndex)
        {
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::SwapImage() Member '_pIconImp' must not be NULL!"); }
            return CIcon_SwapImage(_pIconImp, wOldImageIndex, wNewImageIndex);
        }


        // Copies the region of the icon image to the clipboard.
        public bool ToClipBoard(System.IntPtr hWndOwner, int nImageIndex, RECT rcImageRegion)
        {
            if (_pIconImp == System.IntPtr.Zero) { throw new System.MemberAccessException("Icon::ToClipBoard() Member '_pIconImp' must not be NULL!"); }
            return CIcon_ToClipBoard(_pIconImp, hWndOwner, nImageIndex, rcImageRegion);
        }


        protected virtual void Dispose(bool bDisposing)
        {
            // Check to see if Dispose has already been called.
            if (!_bDisposed)
            {
                // If disposing equals true, dispose all managed and unmanaged resources.
                if (bDisposing)
                {
                }
                
                // Clean up unmanaged resources here.
                if (_pIconImp != System.IntPtr.Zero)
                {
                    if (_bHoldsImpAsUnique)
                    {
                        // Destruct only owned objects; destructing a borrowed one would free
                        // memory its owner still uses.
                        if (CIcon_Destruct(_pIconImp))
                        {
                            CConsole.WriteMessage("The 'Icon' instance has been disposed successfully.\n");
                        }
                        else
                        {
                            CConsole.WriteMessage("Error disposing 'Icon' instance.\n");
                        }
                        // Cleared on both paths so a second Dispose or later call cannot reach the
                        // freed object.
                        _pIconImp = System.IntPtr.Zero;
                    }
                    else
                    {
                        _pIconImp = System.IntPtr.Zero;
                    }
                }

                // Set last so repeated Dispose calls do nothing.
                _bDisposed = true;
            }
        }
    }
}
