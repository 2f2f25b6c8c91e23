using System.Runtime.InteropServices;

namespace OgwwWrapper
{
	/// <summary>
	/// Win32 'SIZES' structure, laid out as the native side expects it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SIZES
	{
		public short cx;
		public short cy;

		public SIZES(short cx, short cy)
		{
			this.cx = cx;
			this.cy = cy;
		}
	}
}
