/*
 * Wraps native static controls from ogww32.dll, built as bitmap, icon or label, as managed Wnd
 * subclasses. Each kind has an owning (unique) and a non-owning (weak) factory; both check the
 * parent handle, call the same native constructor and differ only in the ownership flag they
 * store. Instance methods check the stored pointer and forward to Cdecl imports. Dispose destroys
 * the native object only for owning wrappers and then clears the pointer, so calls after disposal
 * throw MemberAccessException.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper // Manually added namespace entry.
{
    // STATIC
    //

    public class Static : Wnd
    {
        /// <summary>
        /// Protected, so instances come only from the factories or from derived classes.
        /// </summary>
        protected Static()
        {
        }

        /// <summary>
        /// The ownership flag is passed to the Wnd base, and Dispose later reads it as
        /// _bHoldsImpAsUnique.
        /// </summary>
        protected Static(IntPtr pStaticImp, bool bHoldsImpAsUnique)
            :
            base(pStaticImp, bHoldsImpAsUnique)
        {
        }

        /// <summary>
        /// The Unique factories pass true, so Dispose destroys the native control; the Weak
        /// factories below call the same native constructors with false.
        /// </summary>
        public static Static ConstructUniqueBitmap(IntPtr hWndParent, UInt32 uiStaticID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bNotify)
        {
            // A zero parent throws ArgumentException before any native constructor runs; every
            // factory uses the same check.
            if (hWndParent == IntPtr.Zero)
            {
                throw new System.ArgumentException(@"Static::ConstructUniqueBitmap() Argument 'hWndParent' must not be NULL!");
            }

            // The native pointer is stored without a zero check, so a failed construction only
            // shows up when a later call throws MemberAccessException.
            return new Static(CStatic_ConstructBitmap(hWndParent, uiStaticID, ptInitialPosition, sizeInitialSize, bNotify), true);
        }

        public static Static ConstructUniqueIcon(IntPtr hWndParent, UInt32 uiStaticID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bNotify)
        {
            if (hWndParent == IntPtr.Zero)
            {
                throw new System.ArgumentException(@"Static::ConstructUniqueIcon() Argument 'hWndParent' must not be NULL!");
            }

            return new Static(CStatic_ConstructIcon(hWndParent, uiStaticID, ptInitialPosition, sizeInitialSize, bNotify), true);
        }

        public static Static ConstructUniqueLabel(IntPtr hWndParent, UInt32 uiStaticID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bNotify)
        {
            if (hWndParent == IntPtr.Zero)
            {
                throw new System.ArgumentException(@"Static::ConstructUniqueLabel() Argument 'hWndParent' must not be NULL!");
            }

            return new Static(CStatic_ConstructLabel(hWndParent, uiStaticID, ptInitialPosition, sizeInitialSize, bNotify), true);
        }

        /// <summary>
        /// Same native constructor as ConstructUniqueBitmap, but disposing this wrapper leaves the
        /// native control alive.
        /// </summary>
        public static Static ConstructWeakBitmap(IntPtr hWndParent, UInt32 uiStaticID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bNotify)
        {
            if (hWndParent == IntPtr.Zero)
            {
                throw new System.ArgumentException(@"Static::ConstructWeakBitmap() Argument 'hWndParent' must not be NULL!");
            }

            return new Static(CStatic_ConstructBitmap(hWndParent, uiStaticID, ptInitialPosition, sizeInitialSize, bNotify), false);
        }

        public static Static ConstructWeakIcon(IntPtr hWndParent, UInt32 uiStaticID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bNotify)
        {
            if (hWndParent == IntPtr.Zero)
            {
                throw new System.ArgumentException(@"Static::ConstructWeakIcon() Argument 'hWndParent' must not be NULL!");
            }

            return new Static(CStatic_ConstructIcon(hWndParent, uiStaticID, ptInitialPosition, sizeInitialSize, bNotify), false);
        }

        public static Static ConstructWeakLabel(IntPtr hWndParent, UInt32 uiStaticID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bNotify)
        {
            if (hWndParent == IntPtr.Zero)
            {
                throw new System.ArgumentException(@"Static::ConstructWeakLabel() Argument 'hWndParent' must not be NULL!");
            }

            return new Static(CStatic_ConstructLabel(hWndParent, uiStaticID, ptInitialPosition, sizeInitialSize, bNotify), false);
        }

        /// <summary>
        /// Shares its name with the private extern below; C# tells them apart by their parameter
        /// lists, and this one forwards the stored pointer.
        /// </summary>
        public bool CStatic_CheckType()
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"Static::CStatic_CheckType() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CStatic_CheckType(_pGenericWindowImp);
        }

        /// <summary>
        /// Handle and shared flag go through unchanged; what bShared means for freeing the bitmap
        /// is decided on the native side.
        /// </summary>
        public bool SetBitmap(IntPtr hBmp, bool bShared)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"Static::SetBitmap() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CStatic_SetBitmap(_pGenericWindowImp, hBmp, bShared);
        }

        /// <summary>
        /// Same pattern as SetBitmap, but for an icon handle.
        /// </summary>
        public bool SetIcon(IntPtr hIco, bool bShared)
        {
            if (_pGenericWindowImp == IntPtr.Zero)
            {
                throw new System.MemberAccessException(@"Static::SetIcon() Member '_pGenericWindowImp' must not be NULL!");
            }

            return CStatic_SetIcon(_pGenericWindowImp, hIco, bShared);
        }

        /// <summary>
        /// Mirrors the PixelEdit dispose logic, and the _bDisposed flag stops repeat calls.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
            if (false == _bDisposed)
            {
                if (bDisposing)
                {
                }

                // Only an owning wrapper with a live pointer calls CStatic_Destruct; a weak
                // wrapper only clears its pointer.
                if (IntPtr.Zero != _pGenericWindowImp && _bHoldsImpAsUnique)
                {
                    // The destruct result is only logged; the pointer is cleared whether or not it
                    // succeeds.
                    if (CStatic_Destruct(_pGenericWindowImp) == true)
                    {
                        CConsole.WriteMessage("The 'Static' instance has been disposed successfully.\n");
                    }
                    else
                    {
                        CConsole.WriteMessage("Error disposing 'Static' instance.\n");
                    }

                    // A '_pGenericWindowImp' object is a 'unique' object!
                    _pGenericWindowImp = IntPtr.Zero;
                }
                else
                {
                    // A '_pGenericWindowImp' object is only a 'weak' wrapper object!
                    _pGenericWindowImp = IntPtr.Zero;
                }

                // Marks the wrapper disposed after the pointer is zero, so every instance method
                // now throws.
                _bDisposed = true;
            }
        }


        /// <summary>
        /// Every import here uses Cdecl, and any bool parameter or result is marshalled as a 4-byte
        /// Win32 BOOL.
        /// </summary>
        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CStatic_CheckType")]
        private static extern bool
        CStatic_CheckType(IntPtr pStaticImp);

        /// <summary>
        /// Called by both ConstructUniqueBitmap and ConstructWeakBitmap; the returned IntPtr
        /// becomes _pGenericWindowImp.
        /// </summary>
        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CStatic_ConstructBitmap")]
        private static extern IntPtr
        CStatic_ConstructBitmap(IntPtr hWndParent, UInt32 uiStaticID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bNotify);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CStatic_ConstructIcon")]
        private static extern IntPtr
        CStatic_ConstructIcon(IntPtr hWndParent, UInt32 uiStaticID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bNotify);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CStatic_ConstructLabel")]
        private static extern IntPtr
        CStatic_ConstructLabel(IntPtr hWndParent, UInt32 uiStaticID, POINT ptInitialPosition, SIZE sizeInitialSize, bool bNotify);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CStatic_Destruct")]
        private static extern bool
        CStatic_Destruct(IntPtr pStaticImp);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CStatic_SetBitmap")]
        private static extern bool
        CStatic_SetBitmap(IntPtr pStaticImp, IntPtr hBmp, bool bShared);

        [DllImport(@"ogww32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = @"CStatic_SetIcon")]
        private static extern bool
        CStatic_SetIcon(IntPtr pStaticImp, IntPtr hIco, bool bShared);
    };

}
