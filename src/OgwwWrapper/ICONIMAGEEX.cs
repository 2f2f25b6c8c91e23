/*
 * Holds an icon image as a bitmap header and three raw pointers, plus undo and redo chain pointers
 * and a selection rectangle; the constructor sets the first four and starts the rest empty.
 */
using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper {

		/// <summary>
		/// Sequential layout fixes field order in memory, so reordering fields shifts every later
		/// offset.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct ICONIMAGEEX{
			public BITMAPINFOHEADER iiHeader;
			public System.IntPtr iiColors;
			public System.IntPtr iiXOR;
			public System.IntPtr iiAND;
			// The following members extend the os2/win32 'ICONIMAGE'
			public System.IntPtr exUndoChain;
			public System.IntPtr exRedoChain;
			public RECT		exSelection;

			public ICONIMAGEEX(	BITMAPINFOHEADER oHeader,  System.IntPtr pColors,  System.IntPtr pXOR, System.IntPtr pAND){
				this.iiHeader = oHeader;
				this.iiColors = pColors;
				this.iiXOR = pXOR;
				this.iiAND = pAND;
				this.exUndoChain = System.IntPtr.Zero;
				this.exRedoChain = System.IntPtr.Zero;
				this.exSelection = new RECT(0,0,0,0);
			}
		}//end 'ICONIMAGEEX' definition

}
