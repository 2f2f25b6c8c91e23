/*
 * Opens a three-image icon written by WriteIcon, copies one image with the menu, tool bar or keys,
 * and pastes it into another. Each test then reads the editor's "show" dump to check the pixel
 * rows, the image buttons, the palette mapping and undo.
 */
namespace TalriVik.Tests;

/// <summary>Copy and paste of images through the clipboard.</summary>
public class ClipboardTests
{
	/// <summary>
	/// Entry i holds gray i in every channel; for example, 0x7F becomes 0x7F7F7F.
	/// </summary>
	static readonly uint[] aGrays = Enumerable.Range(0, 256).Select(i => (uint)(i * 0x010101)).ToArray();

	/// <summary>12 x 12 @ 4 bit (index = column), 8 x 8 @ 4 bit (all 0), 8 x 8 @ 8 bit gray (rows 00, 7F, BF, FF, …).</summary>
	static string WriteIcon(Editor oEditor)
	{
		string sPath = oEditor.PathOf("clip.ico");
		IcoFile.Write(sPath,
			new IcoFile.Image(12, 12, 4, IcoFile.Palette16, (y, x) => (uint)(x % 16)),
			new IcoFile.Image(8, 8, 4, IcoFile.Palette16, (y, x) => 0),
			new IcoFile.Image(8, 8, 8, aGrays, (y, x) => new uint[] { 0x00, 0x7F, 0xBF, 0xFF }[y % 4]));
		return sPath;
	}

	static string[] Rows(string[] aShow) => aShow.Where(l => l.StartsWith("  row ")).ToArray();

	[Theory]
	[InlineData("menu 23", "menu 24")]
	[InlineData("key Ctrl+C", "key Ctrl+V")]
	public void PasteClipsTheCopiedImageToTheTargetAndUndoes(string sCopy, string sPaste)
	{
		using var oEditor = new Editor();
		// The opened 12 x 12 image is copied and click 903 selects the 8 x 8 4-bit image, so the
		// paste keeps only columns 0 to 7 of rows 0 to 7; menu 22 (Undo) then brings back the
		// zeros.
		oEditor.Run("menu 12", WriteIcon(oEditor), sCopy, "click 903", sPaste, "show", "menu 22", "show");
		string[] aPasted = oEditor.After("show");

		Assert.Equal(Enumerable.Range(0, 8).Select(r => $"  row {r}: 0 1 2 3 4 5 6 7"), Rows(aPasted));
		// Four buttons means the start button plus the three images.
		Assert.Equal(4, aPasted.Count(l => l.StartsWith("button ")));
		Assert.Contains("button 903 \"8 x 8 @ 16\" checked", aPasted);
		Assert.Contains("  22 \"&Undo\\tCtrl · z\"", aPasted);
		Assert.All(Rows(oEditor.After("show", 1)), r => Assert.EndsWith(": 0 0 0 0 0 0 0 0", r));
	}

	[Fact]
	public void PasteIntoASelectionChangesOnlyThatRectangle()
	{
		using var oEditor = new Editor();
		oEditor.Run("menu 12", WriteIcon(oEditor), "tool 23", "click 903", "menu 45", "pixel down 2 1", "pixel move 4 2", "pixel up", "menu 24", "show");
		string[] aRows = Rows(oEditor.After("show"));

		// With the selection dragged from 2,1 to 4,2, only columns 3 and 4 of rows 1 and 2 take
		// pasted values, and rows 0 and 3 stay zero.
		Assert.Equal("  row 0: 0 0 0 0 0 0 0 0", aRows[0]);
		Assert.Equal("  row 1: 0 0 0 1 2 0 0 0", aRows[1]);
		Assert.Equal("  row 2: 0 0 0 1 2 0 0 0", aRows[2]);
		Assert.Equal("  row 3: 0 0 0 0 0 0 0 0", aRows[3]);
	}

	[Fact]
	public void ColorsMapToTheTargetPalette()
	{
		using var oEditor = new Editor();
		oEditor.Run("menu 12", WriteIcon(oEditor), "click 904", "menu 23", "click 903", "menu 24", "show",
			"click 902", "menu 23", "click 904", "menu 24", "show");

		// Grays 00, 7F, BF and FF land on the 16-color entries 0 (000000), 8 (808080), 7 (C0C0C0)
		// and f (FFFFFF); the reverse paste turns 16-color columns into gray indices such as 2b
		// and c0.
		Assert.Equal(new[] { "  row 0: 0 0 0 0 0 0 0 0", "  row 1: 8 8 8 8 8 8 8 8", "  row 2: 7 7 7 7 7 7 7 7", "  row 3: f f f f f f f f" },
			Rows(oEditor.After("show")).Take(4));
		Assert.Equal("  row 0: 0 2b 2b 55 2b 55 55 c0", Rows(oEditor.After("show", 1))[0]);
	}

	[Fact]
	public void PasteWithAnEmptyClipboardDoesNothing()
	{
		// No output follows the paste echo, and the dumps before and after it match.
		using var oEditor = new Editor().Run("show", "menu 24", "show", "close");

		Assert.Empty(oEditor.After("menu 24"));
		Assert.Equal(oEditor.After("show"), oEditor.After("show", 1));
		Assert.Equal("", oEditor.Errors);
	}
}
