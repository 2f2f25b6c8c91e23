/*
 * Packs and unpacks Win32 values bit for bit as the C macros do.
 */
namespace OgwwWrapper
{
	/// <summary>
	/// Win32 macros. A COLORREF holds 0x00BBGGRR.
	/// </summary>
	public static class Macros
	{
		public static uint RGB(byte byRed, byte byGreen, byte byBlue)
		{
			// Example: RGB(0x12, 0x34, 0x56) gives 0x00563412.
			return (uint)(byRed | (byGreen << 8) | (byBlue << 16));
		}

		public static int MAKELPARAM(ushort wLow, ushort wHigh)
		{
			// Example: MAKELPARAM(1, 2) gives 0x00020001.
			return (int)(wLow | ((uint)wHigh << 16));
		}

		public static ushort LOWORD(uint dwValue)
		{
			return (ushort)(dwValue & 0xFFFF);
		}
	}
}
