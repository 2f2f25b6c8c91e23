namespace OgwwWrapper
{
  /// <summary>
  /// Extended window styles; values match the Win32 WS_EX_ constants.
  /// </summary>
  public enum WindowStyles_Ex : uint
  {
    WS_EX_LEFT = 0x00000000,
  }
}
