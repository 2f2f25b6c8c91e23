/*
 * Forwards bitmap work to cdecl exports of ogww32.dll through a static class with no instance
 * state. Each public method except FromClipBoard rejects zero handle arguments with an
 * ArgumentException, then returns the native result unchanged. FromClipBoard does no checks and
 * passes all four arguments on as given. The only shared value is the empty header field, which
 * Icon uses to build its own empty image value.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{
    public static class Bitmap
    {

        /// <summary>
        /// Built from zero width and height; Icon.EMPTY_ICONIMAGEEX takes this value as its header
        /// when Icon is initialized.
        /// </summary>
        public static BITMAPINFOHEADER EMPTY_BITMAPINFOHEADER = new BITMAPINFOHEADER(0, 0);

        // Creates the colorscale device dependant bitmap for a given color palette and original image bitmap.
        public static System.IntPtr CreateColorscaleBitmap(IntPtr hBitmap, uint[] pPalette)
        {
            // Only the bitmap handle is checked; the palette array goes to native code as it is.
            if (hBitmap == System.IntPtr.Zero) { throw new System.ArgumentException("Bitmap::CreateColorscaleBitmap() Argument 'hBitmap' must not be NULL!"); }
            return CBitmap_CreateColorscaleBitmap(hBitmap, pPalette);
        }


        // Creates the grayscale device dependant bitmap from original image bitmap.
        public static System.IntPtr CreateGrayscaleBitmap(IntPtr hBitmap)
        {
            if (hBitmap == System.IntPtr.Zero) { throw new System.ArgumentException("Bitmap::CreateGrayscaleBitmap() Argument 'hBitmap' must not be NULL!"); }
            return CBitmap_CreateGrayscaleBitmap(hBitmap);
        }


        // Creates an image bitmap from the 'CF_DIB' format on the clipboard.
        public static System.IntPtr FromClipBoard(uint uiClipBordFormat, ushort wTargetBitCount, int iTargetMaxWidth, int iTargetMaxHeight)
        {
            return CBitmap_FromClipBoard(uiClipBordFormat, wTargetBitCount, iTargetMaxWidth, iTargetMaxHeight);
        }


        // Copies the image data to the clipboard in the 'CF_DIB' format.
        public static bool ToClipBoard(System.IntPtr hWndOwner, System.IntPtr hbmpSource)
        {
            if (hWndOwner == System.IntPtr.Zero) { throw new System.ArgumentException("Bitmap::ToClipBoard() Argument 'hWndOwner' must not be NULL!"); }
            // Checks run in order, so when both handles are zero the exception names hWndOwner.
            if (hbmpSource == System.IntPtr.Zero) { throw new System.ArgumentException("Bitmap::ToClipBoard() Argument 'hbmpSource' must not be NULL!"); }

            return CBitmap_ToClipBoard(hWndOwner, hbmpSource);
        }


        // MARSHALLING ----------------------------------------------


        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CBitmap_CreateColorscaleBitmap(System.IntPtr hBitmap, uint[] pPalette);

        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CBitmap_CreateGrayscaleBitmap(System.IntPtr hBitmap);

        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CBitmap_FromClipBoard(uint uiClipBordFormat, ushort wTargetBitCount, int iTargetMaxWidth, int iTargetMaxHeight);

        /// <summary>
        /// The bool result uses the default P/Invoke marshalling of a 4-byte Win32 BOOL, so any
        /// nonzero native value reads as true.
        /// </summary>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CBitmap_ToClipBoard(System.IntPtr hWndOwner, System.IntPtr hbmpSource);
    }
}
