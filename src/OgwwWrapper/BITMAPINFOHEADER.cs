using System.Runtime.InteropServices;

namespace OgwwWrapper {
    /// <summary>
    /// Sequential layout keeps the fields in declaration order, so 'Marshal.SizeOf' and native code
    /// see them in the same order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BITMAPINFOHEADER
    {
        /// <summary>
        /// This must hold the byte size of the structure itself. The constructor fills it in.
        /// </summary>
        public uint biSize;             // Specifies the number of bytes required by the structure.
        public int biWidth;          // Specifies the width of the bitmap, in pixels.
        public int biHeight;			// Specifies the height of the bitmap, in pixels. 
        public ushort biPlanes;         // Specifies the number of planes for the target device. This value must be set to 1. 
        public ushort biBitCount;       // Specifies the number of bits per pixel.  
        public uint biCompression;      // Specifies the type of compression of a compressed bottom-up bitmap.  
        public uint biSizeImage;        // Specifies the size, in bytes, of the image.  
        public int biXPelsPerMeter;  // Specifies the horizontal (X) resolution, in pixels-per-meter, of the target device for the bitmap. 
        public int biYPelsPerMeter;  // Specifies the vertical (Y) resolution, in pixels-per-meter, of the target device for the bitmap. 
        public uint biClrUsed;          // Specifies the number of color indices in the color table that are actually used by the bitmap. 
        public uint biClrImportant;     // Specifies the number of color indices that are considered important for displaying the bitmap. 

        /// <summary> The parameterized constructor. </summary>
        /// <param name="lWidth"> The image width in pixels. </param>
        /// <param name="lHeight"> The image height in pixels. </param>
        public BITMAPINFOHEADER(int lWidth, int lHeight)
        {
            // Initialize the attributes first; all but the width and height start at zero.
            this.biSize = 0;
            // The width and height are taken from the arguments.
            this.biWidth = lWidth;
            this.biHeight = lHeight;
            // This is left at zero, so callers must set it before handing the header on.
            this.biPlanes = 0;
            // This stays zero until the caller sets it.
            this.biBitCount = 0;
            // This stays zero until the caller sets it.
            this.biCompression = 0;
            // This stays zero until the caller sets it.
            this.biSizeImage = 0;
            // This stays zero until the caller sets it.
            this.biXPelsPerMeter = 0;
            // This stays zero until the caller sets it.
            this.biYPelsPerMeter = 0;
            // This stays zero until the caller sets it.
            this.biClrUsed = 0;
            // This stays zero until the caller sets it.
            this.biClrImportant = 0;

            // A struct constructor must assign every field before 'this' can be passed on, so the
            // size is measured only after all the fields above are set.
            this.biSize = (uint)Marshal.SizeOf(this);
        }

    }//end 'BITMAPINFOHEADER' definition

}
