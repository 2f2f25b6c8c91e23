using System.Runtime.InteropServices;

namespace OgwwWrapper
{
	/// <summary>
	/// Win32 'POINT' structure, laid out as the native side expects it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct POINT
	{
		public int x;
		public int y;

		public POINT(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}
}
