using System.Runtime.InteropServices;

namespace OgwwWrapper
{
	/// <summary>
	/// Win32 'RECT' structure, laid out as the native side expects it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;

		public RECT(int left, int top, int right, int bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}
	}
}
