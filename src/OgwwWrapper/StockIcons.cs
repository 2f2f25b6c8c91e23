/*
 * Declares native entry points in ogww32.dll that hand out stock icon data in pairs by name: a
 * _ByteCount export returning a ushort length and a _Bytes export returning a raw pointer. A
 * caller calls both functions that share one prefix. It then allocates a byte array of the
 * returned length and copies that many bytes from the pointer, for example with Marshal.Copy, to
 * get a managed copy. Nothing in managed code links the two calls, so the shared prefix is the
 * only thing that ties a count to its pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{
  /// <summary>
  /// Holds nothing but extern declarations, so the class keeps no state, and a caller that wants to
  /// reuse copied bytes has to cache them itself.
  /// </summary>
  public static class StockIcons
  {
    /// <summary>
    /// APPLICATION alone has no numeric suffix. The ushort count is blittable and comes back
    /// unchanged, so its range is 0 to 65535, and it should be widened to int before it is used as
    /// an array length or copy length.
    /// </summary>
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_APPLICATION_ByteCount();
    /// <summary>
    /// An IntPtr return is not marshaled, so no bytes are copied and only the address comes back.
    /// Reading the data needs Marshal.Copy or unsafe code, and a zero pointer should be checked for
    /// before copying.
    /// </summary>
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_APPLICATION_Bytes();

    /// <summary>
    /// CLOCKWISE, COUNTERCLOCKWISE and ERAZER come only in the _16 form, so a caller that picks a
    /// variant by suffix has to know which pairs exist.
    /// </summary>
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_CLOCKWISE_16_ByteCount();
    /// <summary>
    /// Cdecl means the caller pops the arguments, so it must match how the native export is built.
    /// On 32-bit x86 a mismatch unbalances the stack, while on x64 there is one convention and the
    /// setting has no effect.
    /// </summary>
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_CLOCKWISE_16_Bytes();

    /// <summary>
    /// COPY has both _13 and _16 pairs whose counts may differ, so never combine the count of one
    /// suffix with the pointer of the other.
    /// </summary>
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_COPY_13_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_COPY_13_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_COPY_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_COPY_16_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_COUNTERCLOCKWISE_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_COUNTERCLOCKWISE_16_Bytes();

    /// <summary>
    /// No EntryPoint is set, so the export name is taken from the method name. ERAZER must
    /// therefore keep this spelling, and renaming the C# method breaks the binding unless
    /// EntryPoint is given.
    /// </summary>
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_ERAZER_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_ERAZER_16_Bytes();

    /// <summary>
    /// EXIT, like RESIZE further down, exists only in the _13 form.
    /// </summary>
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_EXIT_13_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_EXIT_13_Bytes();

    /// <summary>
    /// FILLER and INFO, like PEN, PIPETTE and SELECT below, exist only in the _16 form.
    /// </summary>
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_FILLER_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_FILLER_16_Bytes();

    /// <summary>
    /// None of these methods takes arguments, so CharSet has no strings to convert here, and each
    /// result comes only from the native export.
    /// </summary>
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_INFO_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_INFO_16_Bytes();

    /// <summary>
    /// ogww32.dll is loaded at the first call to any of these methods, not when the class is first
    /// used. A missing library throws DllNotFoundException, and a missing export throws
    /// EntryPointNotFoundException at the call that needs it.
    /// </summary>
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_NEW2_13_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_NEW2_13_Bytes();

    /// <summary>
    /// For example, if ICO_NEW2_16_ByteCount returns 300, allocate new byte[300] and call
    /// Marshal.Copy(ICO_NEW2_16_Bytes(), buffer, 0, 300); a count of 0 leaves nothing to copy.
    /// </summary>
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_NEW2_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_NEW2_16_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_OPEN2_13_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_OPEN2_13_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_OPEN2_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_OPEN2_16_Bytes();

    /// <summary>
    /// PASTE, REDO, SAVEAS, SAVE, UNDO, ZOOMIN and ZOOMOUT each have both sizes, like COPY, NEW2
    /// and OPEN2 above.
    /// </summary>
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_PASTE_13_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_PASTE_13_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_PASTE_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_PASTE_16_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_PEN_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_PEN_16_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_PIPETTE_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_PIPETTE_16_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_REDO_13_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_REDO_13_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_REDO_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_REDO_16_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_RESIZE_13_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_RESIZE_13_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_SAVEAS_13_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_SAVEAS_13_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_SAVEAS_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_SAVEAS_16_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_SAVE_13_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_SAVE_13_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_SAVE_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_SAVE_16_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_SELECT_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_SELECT_16_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_UNDO_13_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_UNDO_13_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_UNDO_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_UNDO_16_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_ZOOMIN_13_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_ZOOMIN_13_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_ZOOMIN_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_ZOOMIN_16_Bytes();

    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_ZOOMOUT_13_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_ZOOMOUT_13_Bytes();

    /// <summary>
    /// This is the last pair; adding an icon means declaring both a _ByteCount and a _Bytes method
    /// whose names match the native exports exactly.
    /// </summary>
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern ushort ICO_ZOOMOUT_16_ByteCount();
    [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern IntPtr ICO_ZOOMOUT_16_Bytes();
  }
}
