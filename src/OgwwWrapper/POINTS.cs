using System.Runtime.InteropServices;

namespace OgwwWrapper
{
	/// <summary>
	/// Win32 'POINTS' structure, laid out as the native side expects it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct POINTS
	{
		public short x;
		public short y;

		public POINTS(short x, short y)
		{
			this.x = x;
			this.y = y;
		}
	}
}
