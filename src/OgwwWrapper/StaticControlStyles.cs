/*
 * Names the style values for static controls as uint values that are meant to be combined, with a
 * fixed type in the low bits.
 */
namespace OgwwWrapper
{
  public enum StaticControlStyles : uint
  {
    /// <summary>
    /// Values from here up to SS_ETCHEDFRAME are type numbers, not single bits, so only one may be
    /// used: OR-ing SS_CENTER (1) with SS_RIGHT (2) gives 3, which reads as SS_ICON.
    /// </summary>
    SS_LEFT = 0x00000000,
    SS_CENTER = 0x00000001,
    SS_RIGHT = 0x00000002,
    SS_ICON = 0x00000003,
    SS_BLACKRECT = 0x00000004,
    SS_GRAYRECT = 0x00000005,
    SS_WHITERECT = 0x00000006,
    SS_BLACKFRAME = 0x00000007,
    SS_GRAYFRAME = 0x00000008,
    SS_WHITEFRAME = 0x00000009,
    SS_USERITEM = 0x0000000A,
    SS_SIMPLE = 0x0000000B,
    SS_LEFTNOWORDWRAP = 0x0000000C,
    SS_OWNERDRAW = 0x0000000D,
    SS_BITMAP = 0x0000000E,
    SS_ENHMETAFILE = 0x0000000F,
    SS_ETCHEDHORZ = 0x00000010,
    SS_ETCHEDVERT = 0x00000011,
    SS_ETCHEDFRAME = 0x00000012,
    /// <summary>
    /// style &amp; SS_TYPEMASK recovers the type number from the low five bits.
    /// </summary>
    SS_TYPEMASK = 0x0000001F,
    SS_REALSIZECONTROL = 0x00000040,
    SS_NOPREFIX = 0x00000080,
    SS_NOTIFY = 0x00000100,
    SS_CENTERIMAGE = 0x00000200,
    SS_RIGHTJUST = 0x00000400,
    SS_REALSIZEIMAGE = 0x00000800,
    SS_SUNKEN = 0x00001000,
    SS_EDITCONTROL = 0x00002000,
    SS_ENDELLIPSIS = 0x00004000,
    SS_PATHELLIPSIS = 0x00008000,
    /// <summary>
    /// This equals SS_ELLIPSISMASK, the END and PATH bits together, so compare style &amp;
    /// SS_ELLIPSISMASK against a value rather than testing single bits.
    /// </summary>
    SS_WORDELLIPSIS = 0x0000C000,
    SS_ELLIPSISMASK = 0x0000C000,
  }
}
