/*
 * Adds editor selection state to a native-backed icon: which image is active, a selected color and
 * whether the mask is selected. The factory methods validate their arguments, create the native
 * object and mark it as uniquely held, so disposing the instance destroys the native object.
 * AddImage and SetActiveImageIndex keep the active index in step with the native image list. The
 * size getters read the active image's header by copying the native image structure into managed
 * memory.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;


namespace TalriVik
{
    public class IconData : OgwwWrapper.Icon
    {
        private bool _bSelectedMask;

        private uint _dwSelectedColor;

        /// <summary>
        /// Index into the native image list; only SetActiveImageIndex checks it against the image
        /// count, while the constructor and factories take it as given.
        /// </summary>
        private ushort _wActiveImage;


        // Constructor.
        protected IconData()
            : base(System.IntPtr.Zero, true)
        {
            // Set up initial flags and states.
            _wActiveImage   = 0;
            _dwSelectedColor = 0;
            _bSelectedMask = true;
        }


        // Constructor.
        protected IconData(System.IntPtr pIconImp, ushort wActiveImage, bool bHoldsImpAsUnique)
            : base(pIconImp, bHoldsImpAsUnique)
        {
            // Set up initial flags and states.
            _wActiveImage   = wActiveImage;
            _dwSelectedColor = 0;
            _bSelectedMask = true;
        }


        // Factory method invoked by other constructors to create an new IconData instance that owns the internally created implementation instance.
        public static IconData ConstructUniqueIconData(int nColors, int nWidth, int nHeight, String wszFilePath, ushort wActiveImage)
        {
            // For example, nColors 8 or a width of 0 throws here, before any native object is
            // created.
            if (nColors != 0 && nColors != 16 && nColors != 256) { throw new System.ArgumentException("IconData::IconData() Number of colors must be 0 (for 16.777.216), 16 or 256!"); }
            if (nWidth <= 0) { throw new System.ArgumentException("IconData::IconData() Width must be greater 0!"); }
            if (nHeight <= 0) { throw new System.ArgumentException("IconData::IconData() Height must be greater 0!"); }

            // A zero pointer from native construction makes the base constructor throw
            // ArgumentException.
            return new IconData(CIcon_ConstructFromInitialParams(nColors, nWidth, nHeight, wszFilePath), wActiveImage, true);
        }


        // Factory method invoked by other constructors to create an new IconData instance that owns the internally created implementation instance.
        public static IconData ConstructUniqueIconData(String wszFilePath, ushort wActiveImage)
        {
            if (System.String.IsNullOrEmpty(wszFilePath)) { throw new System.ArgumentException("IconData::IconData() File path must not be null or empty!"); }
            return new IconData(CIcon_ConstructFromFile(wszFilePath), wActiveImage, true);
        }


        public ushort AddImage(ushort wPreferredImageIndex, OgwwWrapper.SIZE sizeImageSize, ushort wColorDepth)
        {
            // wColorDepth is passed on as the palette color count.
            if (this.InsertSampleImage(wPreferredImageIndex, wColorDepth, sizeImageSize.cx, sizeImageSize.cy))
            {
                // Keeps the index on the same image when the insert shifts later images up: with
                // active 2, an insert at 1 gives 3 and an insert at 3 leaves 2. A failed insert
                // changes nothing, and the active index, not the new image's index, is returned.
                if (wPreferredImageIndex <= _wActiveImage)
                {
                    _wActiveImage++;
                }
            }
            return _wActiveImage;
        }


        public int GetActiveImageHeight()
        {
            IntPtr pIconImageEx = GetImage(_wActiveImage);

            // PtrToStructure copies the native structure, so the header is read from the copy;
            // clearing the local pointer next releases nothing.
            OgwwWrapper.ICONIMAGEEX oImage = (OgwwWrapper.ICONIMAGEEX)Marshal.PtrToStructure(pIconImageEx, typeof(OgwwWrapper.ICONIMAGEEX));
            pIconImageEx = System.IntPtr.Zero;

            return oImage.iiHeader.biHeight;
        }


        public ushort GetActiveImageIndex()
        {
            return _wActiveImage;
        }


        public int GetActiveImageWidth()
        {
            IntPtr pIconImageEx = GetImage(_wActiveImage);

            OgwwWrapper.ICONIMAGEEX oImage = (OgwwWrapper.ICONIMAGEEX)Marshal.PtrToStructure(pIconImageEx, typeof(OgwwWrapper.ICONIMAGEEX));
            pIconImageEx = System.IntPtr.Zero;

            return oImage.iiHeader.biWidth;
        }


        public uint GetSelectedColor()
        {
            return _dwSelectedColor;
        }


        public bool GetSelectedMask()
        {
            return _bSelectedMask;
        }


        public bool SetActiveImageIndex(ushort wActiveImage)
        {
            // With 3 images, index 2 is accepted and index 3 returns false, leaving the active
            // image unchanged.
            if (wActiveImage < this.GetImageCount())
            {
                _wActiveImage = wActiveImage;
                return true;
            }
            return false;
        }


        public void SetSelectedColor(uint dwSelectedColor)
        {
            _dwSelectedColor = dwSelectedColor;
        }


        public void SetSelectedMask(bool bSelectedMask)
        {
            _bSelectedMask = bSelectedMask;
        }


    }
}
