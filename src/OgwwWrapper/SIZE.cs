using System.Runtime.InteropServices;

namespace OgwwWrapper
{
	/// <summary>
	/// Win32 'SIZE' structure, laid out as the native side expects it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SIZE
	{
		public int cx;
		public int cy;

		public SIZE(int cx, int cy)
		{
			this.cx = cx;
			this.cy = cy;
		}
	}
}
