/*
 * Drives the editor through scripted pointer, menu, tool bar, key and color input on the default
 * 16 x 16 4-bit image. Each test then checks the "show" dump: pixel rows as hex palette indices
 * with "." for transparent cells, the status bar, menu and tool bar states, the selection and the
 * palette. Each test starts a fresh editor process.
 */
namespace TalriVik.Tests;

/// <summary>Pen, eraser, fill, pipette, selection, resize, undo/redo, zoom, palette colors.</summary>
public class DrawingTests
{
	/// <summary>
	/// Pressing at 3,4 and dragging to 5,4 with color 9 paints cells 3, 4 and 5 of row 4.
	/// </summary>
	static readonly string[] aPenStroke = { "color 9", "pixel down 3 4", "pixel move 4 4", "pixel move 5 4", "pixel up" };

	static string[] Rows(string[] aShow) => aShow.Where(l => l.StartsWith("  row ")).ToArray();

	static string Row(int r, string sCells) => $"  row {r}: {sCells}";

	static string Zeros(int n) => string.Join(" ", Enumerable.Repeat("0", n));

	[Theory]
	[InlineData("menu 41")]
	[InlineData("tool 41")]
	public void PenDrawsOpaqueStrokesAndReportsInTheStatusBar(string sPen)
	{
		// The pen is chosen by menu or tool bar before the shared stroke; the status then shows
		// the last pointer position 5,4 and palette color 9 as FF0000.
		using var oEditor = new Editor().Run(new[] { sPen }.Concat(aPenStroke).Append("show").ToArray());
		string[] aShow = oEditor.After("show");

		Assert.Equal(Row(4, "0 0 0 9 9 9 " + Zeros(10)), Rows(aShow)[4]);
		Assert.Contains("status: \"X: 005\" | \"Y: 004\" | \"Color: 009  |  R/G/B: 255/000/000\" | \"Mask: 0\"", aShow);
		Assert.Contains("  22 \"&Undo\\tCtrl · z\"", aShow);
		// " 22 21:disabled " requires Undo to be enabled and Redo disabled after one stroke.
		Assert.Contains(aShow, l => l.StartsWith("toolbar:") && l.Contains(" 22 21:disabled "));
	}

	[Fact]
	public void EraserMakesPixelsTransparent()
	{
		using var oEditor = new Editor().Run("menu 42", "pixel down 0 1", "pixel move 1 1", "pixel up", "show");
		string[] aShow = oEditor.After("show");

		// The eraser turns cells 0 and 1 of row 1 transparent, shown as ".", and the status
		// reports mask 1.
		Assert.Equal(Row(1, ". . " + Zeros(14)), Rows(aShow)[1]);
		Assert.Contains("\"Mask: 1\"", aShow.Single(l => l.StartsWith("status:")));
	}

	[Fact]
	public void FillStopsAtTheBoundaryOfEqualPixels()
	{
		// A vertical pen line in column 2 splits the image; the fill takes only the right part.
		var aLine = Enumerable.Range(0, 16).Select(r => $"pixel move 2 {r}");
		using var oEditor = new Editor().Run(new[] { "menu 41", "color 9", "pixel down 2 0" }.Concat(aLine)
			.Concat(new[] { "pixel up", "menu 43", "color 12", "pixel down 8 8", "pixel up", "show" }).ToArray());

		// A fill from 8,8 with color 12 recolors columns 3 to 15 of every row; the column-2 line
		// and columns 0 and 1 beyond it keep their values.
		Assert.All(Rows(oEditor.After("show")), r => Assert.EndsWith(": 0 0 9 c c c c c c c c c c c c c", r));
	}

	[Fact]
	public void PipetteTakesThePixelsColor()
	{
		using var oEditor = new Editor().Run(new[] { "menu 41" }.Concat(aPenStroke).Concat(new[] {
			"color 2", "menu 44", "pixel down 4 4", "pixel up", "show", "menu 41", "pixel down 0 0", "pixel up", "show" }).ToArray());

		// The pipette at 4,4 makes 9 active in place of the chosen 2, so the next pen click at 0,0
		// paints 9.
		Assert.Contains("colorpicker 1024: 8 x 2 cells, active 9", oEditor.After("show"));
		Assert.StartsWith(Row(0, "9 0"), Rows(oEditor.After("show", 1))[0]);
	}

	[Fact]
	public void SelectionEnablesResizeOnlyWhenItHasAnExtent()
	{
		// A press and release at one point leaves a selection without extent, so menu 46 stays
		// grayed; the drag from 2,2 to 6,5 enables it.
		using var oEditor = new Editor().Run("pixel down 2 2", "pixel up", "show", "pixel down 2 2", "pixel move 6 5", "pixel up", "show");

		Assert.Contains("  46 \"&Resize selection ...\" grayed", oEditor.After("show"));
		Assert.Contains("  46 \"&Resize selection ...\"", oEditor.After("show", 1));
		Assert.Contains("pixeledit 300: zoom 1, image 16 x 16 @ 4 bit, selection 2,2 - 6,5", oEditor.After("show", 1));
	}

	/// <summary>
	/// Paints cells 2 and 3 of row 2, selects the 2 x 2 block from 2,2 to 3,3 and opens the resize
	/// dialog.
	/// </summary>
	static readonly string[] aSquare = { "menu 41", "color 9", "pixel down 2 2", "pixel move 3 2", "pixel up",
		"menu 45", "pixel down 2 2", "pixel move 3 3", "pixel up", "menu 46" };

	[Fact]
	public void ResizeScalesTheSelectedBlock()
	{
		// Typing 200 into edit 101 and clicking button 1 doubles the block to 4 x 4, so rows 2 and
		// 3 hold 9 in columns 2 to 5 and the selection grows to 2,2 - 5,5; Undo restores the
		// original row.
		using var oEditor = new Editor().Run(aSquare.Concat(new[] { "type 101 200", "click 1", "show", "menu 22", "show" }).ToArray());
		string[] aRows = Rows(oEditor.After("show"));

		Assert.Equal(Row(2, "0 0 9 9 9 9 " + Zeros(10)), aRows[2]);
		Assert.Equal(Row(3, "0 0 9 9 9 9 " + Zeros(10)), aRows[3]);
		Assert.Equal(Row(4, Zeros(16)), aRows[4]);
		Assert.Contains("selection 2,2 - 5,5", oEditor.After("show").Single(l => l.StartsWith("pixeledit")));
		Assert.Equal(Row(2, "0 0 9 9 " + Zeros(12)), Rows(oEditor.After("show", 1))[2]);
	}

	[Theory]
	[InlineData("2a0", "\"20\"")]
	[InlineData("1234", "\"123\"")]
	[InlineData("x", "\"1\"")]
	[InlineData("0", "\"1\"")]
	public void ResizeCorrectsTheTypedValue(string sTyped, string sShown)
	{
		// The edit field drops non-digits, keeps at most three digits and raises 0 or an empty
		// value to 1; after click 2, row 3 is still empty and Redo stays grayed.
		using var oEditor = new Editor().Run(aSquare.Concat(new[] { "type 101 " + sTyped, "show", "click 2", "show" }).ToArray());

		Assert.Contains("  edit 101 " + sShown, oEditor.After("show"));
		Assert.Equal(Row(3, Zeros(16)), Rows(oEditor.After("show", 1))[3]);
		Assert.Contains("  21 \"&Redo\\tCtrl · y\" grayed", oEditor.After("show", 1));
	}

	[Fact]
	public void UndoAndRedoStepThroughStrokesFillsAndPaletteChanges()
	{
		// Paints a stroke, fills from 0,0 with color 2 and sets palette entry 9 to 00FF00. Ctrl+Z
		// undoes only the palette change, tool 22 undoes the fill, and menu 21 and Ctrl+Y redo
		// both. A new stroke after another undo grays Redo but keeps the redone fill.
		using var oEditor = new Editor().Run(new[] { "menu 41" }.Concat(aPenStroke).Concat(new[] {
			"menu 43", "color 2", "pixel down 0 0", "pixel up", "color2 9", "#00FF00",
			"key Ctrl+Z", "show", "tool 22", "show", "menu 21", "key Ctrl+Y", "show", "key Ctrl+Z", "menu 41", "pixel down 0 0", "pixel up", "show" }).ToArray());

		Assert.Contains(oEditor.After("show"), l => l.StartsWith("  colors: 000000 800000 008000 808000 000080 800080 008080 C0C0C0 808080 FF0000 "));
		Assert.Equal(Row(4, "2 2 2 9 9 9 " + string.Join(" ", Enumerable.Repeat("2", 10))), Rows(oEditor.After("show"))[4]);
		Assert.Equal(Row(0, Zeros(16)), Rows(oEditor.After("show", 1))[0]);
		string[] aRedone = oEditor.After("show", 2);
		Assert.Contains(aRedone, l => l.StartsWith("  colors: 000000 800000 008000 808000 000080 800080 008080 C0C0C0 808080 00FF00 "));
		Assert.Contains(aRedone, l => l.StartsWith("toolbar:") && l.Contains(" 22 21:disabled "));
		string[] aAfterNewEdit = oEditor.After("show", 3);
		Assert.Contains("  21 \"&Redo\\tCtrl · y\" grayed", aAfterNewEdit);
		Assert.StartsWith(Row(0, "9 2"), Rows(aAfterNewEdit)[0]);
	}

	[Fact]
	public void ZoomStaysBetween1And16()
	{
		// Four zoom-in steps from zoom 1 reach 16 and gray Zoom In, so the fifth menu 31 is
		// refused; four zoom-out steps return to 1, and the last tool 32 is refused.
		using var oEditor = new Editor().Run("menu 31", "tool 31", "key Ctrl++", "menu 31", "show", "menu 31",
			"menu 32", "tool 32", "key Ctrl+-", "menu 32", "show", "tool 32");

		string[] aIn = oEditor.After("show"), aOut = oEditor.After("show", 1);
		Assert.Contains("zoom 16,", aIn.Single(l => l.StartsWith("pixeledit")));
		Assert.Contains("  31 \"Zoom &In\\tCtrl · +\" grayed", aIn);
		Assert.Contains(aIn, l => l.StartsWith("toolbar:") && l.Contains(" 31:disabled 32 "));
		Assert.Equal(new[] { "refused: menu 31: menu item 31 is grayed" }, oEditor.After("menu 31", 2));
		Assert.Contains("zoom 1,", aOut.Single(l => l.StartsWith("pixeledit")));
		Assert.Contains("  32 \"Zoom &Out\\tCtrl · -\" grayed", aOut);
		Assert.Contains(aOut, l => l.StartsWith("toolbar:") && l.Contains(" 31 32:disabled "));
		Assert.Equal("refused: tool 32 is disabled", oEditor.After("tool 32", 1)[0]);
	}

	[Fact]
	public void PaletteColorChangesAreUndoable()
	{
		// The color dialog offers the entry's current value, here 808000 for entry 3. Cancelling,
		// or setting entry 4 to its current 000080, leaves the dump unchanged apart from the color
		// picker line, and one Undo restores entry 3.
		using var oEditor = new Editor().Run("color2 3", "#FF8000", "show", "color2 4", "cancel", "color2 4", "#000080", "show", "menu 22", "show");

		Assert.Equal("color dialog: #808000? (#RRGGBB or cancel)", oEditor.After("color2 3")[0]);
		Assert.Contains("  colors: 000000 800000 008000 FF8000 000080 800080 008080 C0C0C0 808080 FF0000 00FF00 FFFF00 0000FF FF00FF 00FFFF FFFFFF", oEditor.After("show"));
		Assert.Equal(oEditor.After("show").Where(l => !l.StartsWith("colorpicker")), oEditor.After("show", 1).Where(l => !l.StartsWith("colorpicker")));
		Assert.Contains(oEditor.After("show", 2), l => l.StartsWith("  colors: 000000 800000 008000 808000 "));
	}

	[Fact]
	public void SavingKeepsDrawnPixelsMaskAndPalette()
	{
		using var oEditor = new Editor();
		string sPath = oEditor.PathOf("drawn.ico");
		// Draws a stroke, erases 0,0, changes palette entry 3, saves through menu 13 (a new icon
		// asks for a path) and reopens the file, so the checks show that pixels, the mask and the
		// palette survive.
		oEditor.Run(new[] { "menu 41" }.Concat(aPenStroke).Concat(new[] { "menu 42", "pixel down 0 0", "pixel up",
			"color2 3", "#FF8000", "menu 13", sPath, "menu 12", sPath, "show" }).ToArray());
		string[] aShow = oEditor.After("show");

		Assert.StartsWith(Row(0, ". 0"), Rows(aShow)[0]);
		Assert.Equal(Row(4, "0 0 0 9 9 9 " + Zeros(10)), Rows(aShow)[4]);
		Assert.Contains(aShow, l => l.StartsWith("  colors: 000000 800000 008000 FF8000 "));
	}
}
