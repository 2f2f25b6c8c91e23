/*
 * Builds .ico files byte by byte and parses them back with assertions, so tests can give the
 * program exact input and check what it writes. Write encodes every image first, then emits the
 * 6-byte header, one 16-byte directory entry per image with offsets summed from the encoded sizes,
 * and the image bytes in order. Read walks the directory, seeks to each image and asserts that
 * entry, header and byte count agree.
 */
namespace TalriVik.Tests;

/// <summary>
/// Writes and checks .ico files at the byte level, independently of the program: ICONDIR,
/// ICONDIRENTRY and BMP-style images (BITMAPINFOHEADER with doubled height, palette, XOR rows and
/// AND rows, bottom-up).
/// </summary>
public static class IcoFile
{
	/// <summary>One image: pixel[row][col] is a palette index, or 0xRRGGBB for 32 bits.</summary>
	public record Image(int Width, int Height, int Bits, uint[] PaletteRgb, Func<int, int, uint> Pixel,
		Func<int, int, bool> Transparent = null);

	public static void Write(string sPath, params Image[] aImages)
	{
		using var oOut = new BinaryWriter(File.Create(sPath));
		oOut.Write((ushort)0); oOut.Write((ushort)1); oOut.Write((ushort)aImages.Length);
		var aData = aImages.Select(Encode).ToArray();
		int iOffset = 6 + 16 * aImages.Length;
		for (int i = 0; i < aImages.Length; i++)
		{
			var o = aImages[i];
			// Sizes take one byte each, so 256 wraps to 0, which Read turns back into 256.
			oOut.Write((byte)o.Width); oOut.Write((byte)o.Height);
			oOut.Write((byte)(o.Bits == 4 ? 16 : 0)); oOut.Write((byte)0);
			oOut.Write((ushort)1); oOut.Write((ushort)o.Bits);
			oOut.Write(aData[i].Length); oOut.Write(iOffset);
			iOffset += aData[i].Length;
		}
		foreach (var a in aData)
			oOut.Write(a);
	}

	static byte[] Encode(Image o)
	{
		var oStream = new MemoryStream();
		var oOut = new BinaryWriter(oStream);
		int iColors = o.Bits <= 8 ? 1 << o.Bits : 0;
		// Rows are padded to whole 4-byte words: 13 pixels at 4 bits are 52 bits, so (52 + 31) /
		// 32 * 4 = 8 bytes, and their mask row is 4 bytes.
		int iXorRow = (o.Width * o.Bits + 31) / 32 * 4, iAndRow = (o.Width + 31) / 32 * 4;
		oOut.Write(40); oOut.Write(o.Width); oOut.Write(2 * o.Height); oOut.Write((ushort)1);
		oOut.Write((ushort)o.Bits); oOut.Write(0); oOut.Write(iXorRow * o.Height);
		oOut.Write(0); oOut.Write(0); oOut.Write(iColors); oOut.Write(0);
		for (int i = 0; i < iColors; i++)
			oOut.Write(i < o.PaletteRgb.Length ? o.PaletteRgb[i] : 0u);
		for (int y = o.Height - 1; y >= 0; y--)
		{
			var aRow = new byte[iXorRow];
			for (int x = 0; x < o.Width; x++)
			{
				uint v = o.Pixel(y, x);
				// A 32-bit pixel is written B, G, R with alpha forced to 0xFF; at 4 bits two
				// pixels share a byte, the even column in the high nibble.
				if (o.Bits == 32)
					BitConverter.GetBytes(v | 0xFF000000).CopyTo(aRow, 4 * x);
				else if (o.Bits == 8)
					aRow[x] = (byte)v;
				else
					aRow[x / 2] |= (byte)(x % 2 == 0 ? v << 4 : v);
			}
			oOut.Write(aRow);
		}
		for (int y = o.Height - 1; y >= 0; y--)
		{
			var aRow = new byte[iAndRow];
			// A set mask bit marks a transparent pixel, the leftmost in the high bit; without a
			// Transparent function the mask stays all zero.
			for (int x = 0; x < o.Width; x++)
				if (o.Transparent != null && o.Transparent(y, x))
					aRow[x / 8] |= (byte)(0x80 >> (x % 8));
			oOut.Write(aRow);
		}
		return oStream.ToArray();
	}

	/// <summary>(width, height, bit count) of each image, checked as a reader of the format does.</summary>
	public static List<(int, int, int)> Read(string sPath)
	{
		var oIn = new BinaryReader(File.OpenRead(sPath));
		Assert.Equal(0, oIn.ReadUInt16());
		Assert.Equal(1, oIn.ReadUInt16());
		int iCount = oIn.ReadUInt16();
		var aResult = new List<(int, int, int)>();
		var aEntries = Enumerable.Range(0, iCount).Select(_ => oIn.ReadBytes(16)).ToArray();
		foreach (var e in aEntries)
		{
			int iBits = BitConverter.ToUInt16(e, 6), iSize = BitConverter.ToInt32(e, 8);
			oIn.BaseStream.Position = BitConverter.ToInt32(e, 12);
			Assert.Equal(40, oIn.ReadInt32());
			int iWidth = oIn.ReadInt32(), iHeight2 = oIn.ReadInt32();
			Assert.Equal(e[0] == 0 ? 256 : e[0], iWidth);
			Assert.Equal(2 * (e[1] == 0 ? 256 : e[1]), iHeight2);
			Assert.Equal(1, oIn.ReadUInt16());
			Assert.Equal(iBits, oIn.ReadUInt16());
			int iPalette = iBits <= 8 ? 4 << iBits : 0;
			int iXor = (iWidth * iBits + 31) / 32 * 4 * iHeight2 / 2, iAnd = (iWidth + 31) / 32 * 4 * iHeight2 / 2;
			// For example 16 x 16 at 4 bits: 40 + 64 palette bytes + 8 * 16 colour bytes + 4 * 16
			// mask bytes = 296.
			Assert.Equal(40 + iPalette + iXor + iAnd, iSize);
			aResult.Add((iWidth, iHeight2 / 2, iBits));
		}
		return aResult;
	}

	public static readonly uint[] Palette16 = { 0x000000, 0x800000, 0x008000, 0x808000, 0x000080, 0x800080,
		0x008080, 0xC0C0C0, 0x808080, 0xFF0000, 0x00FF00, 0xFFFF00, 0x0000FF, 0xFF00FF, 0x00FFFF, 0xFFFFFF };
}
