/*
 * Names toolbar message codes, which are WM_USER (0x0400) plus one through six.
 */
namespace OgwwWrapper
{
  public enum ToolBarFlags : uint
  {
    TB_ENABLEBUTTON = 0x0401,
    TB_CHECKBUTTON = 0x0402,
    TB_PRESSBUTTON = 0x0403,
    TB_HIDEBUTTON = 0x0404,
    TB_INDETERMINATE = 0x0405,
    TB_MARKBUTTON = 0x0406,
  }
}
