/*
 * Runs the editor on its built-in start icon and on icons written with IcoFile. The tests check
 * the window title, the image buttons, the pixel editor line, the pixel rows and the palette in
 * the "show" dump, and the files the editor writes and reads back. An empty line given to a file
 * dialog leaves the icon and the folder unchanged.
 */
namespace TalriVik.Tests;

/// <summary>The initial icon, New, Open, image selection, Save and Save As.</summary>
public class FileTests
{
	/// <summary>
	/// Reversed, so entry 0 is FFFFFF and entry 255 is 000000, which the palette check reads at
	/// both ends.
	/// </summary>
	static readonly uint[] aGrays = Enumerable.Range(0, 256).Select(i => (uint)(i * 0x010101)).Reverse().ToArray();

	/// <summary>Three images: 16 x 16 @ 4 bit, 32 x 32 @ 8 bit (gray palette), 24 x 24 @ 32 bit.</summary>
	static string WriteMultiIcon(Editor oEditor, string sName = "multi.ico")
	{
		string sPath = oEditor.PathOf(sName);
		// The 32-bit image has no palette; its last lambda marks the diagonal cells, which the
		// dump shows as ".", and the color at column 3 of row 2 is 0x030207.
		IcoFile.Write(sPath,
			new IcoFile.Image(16, 16, 4, IcoFile.Palette16, (y, x) => (uint)((x + y) % 16)),
			new IcoFile.Image(32, 32, 8, aGrays, (y, x) => (uint)((8 * x + y) % 256)),
			new IcoFile.Image(24, 24, 32, null, (y, x) => (uint)(0x10000 * x + 0x100 * y + 7), (y, x) => x == y));
		return sPath;
	}

	static string[] Rows(string[] aShow) => aShow.Where(l => l.StartsWith("  row ")).ToArray();

	static string PixelEdit(string[] aShow) => aShow.Single(l => l.StartsWith("pixeledit "));

	[Fact]
	public void StartShowsTheInitialIconAndTakesShortcuts()
	{
		// Ctrl+Q ends the editor with exit code 0 before the last "show", so that line is never
		// echoed, and the cancelled dialogs leave the folder empty.
		using var oEditor = new Editor().Run("show", "key Ctrl+O", "", "key Ctrl+S", "", "key Ctrl+Q", "show");
		string[] aShow = oEditor.After("show");

		Assert.EndsWith(" - sample.ico", aShow[0]);
		// Button 901 is the start entry, and each image of the icon gets the next id.
		Assert.Equal(new[] { "button 901 \"Start\"", "button 902 \"16 x 16 @ 16\" checked" }, aShow.Where(l => l.StartsWith("button ")));
		Assert.Equal("pixeledit 300: zoom 1, image 16 x 16 @ 4 bit, selection 0,0 - 0,0", PixelEdit(aShow));
		Assert.Equal(Enumerable.Range(0, 16).Select(r => $"  row {r}: " + string.Join(" ", Enumerable.Repeat("0", 16))), Rows(aShow));
		Assert.Contains("colorpicker 1024: 8 x 2 cells, active 0", aShow);
		Assert.Contains("  colors: " + string.Join(" ", IcoFile.Palette16.Select(c => c.ToString("X6"))), aShow);
		Assert.StartsWith("file open dialog", oEditor.After("key Ctrl+O")[0]);
		Assert.StartsWith("file save dialog \"Save an icon\" (\"sample.ico\")", oEditor.After("key Ctrl+S")[0]);
		Assert.Equal(0, oEditor.ExitCode);
		Assert.DoesNotContain("> show", oEditor.After("key Ctrl+Q"));
		Assert.Empty(Directory.GetFiles(oEditor.Folder));
	}

	[Theory]
	[InlineData("menu 12")]
	[InlineData("tool 12")]
	[InlineData("key Ctrl+O")]
	public void OpenLoadsEveryImage(string sOpen)
	{
		using var oEditor = new Editor();
		string sPath = WriteMultiIcon(oEditor);
		// The path answers the open dialog that sOpen brings up.
		oEditor.Run(sOpen, sPath, "show");
		string[] aShow = oEditor.After("show");

		Assert.EndsWith(" - multi.ico", aShow[0]);
		// A label's count is 2 to the bit depth for palette images (16 for 4 bit, 256 for 8 bit)
		// and 0 for the 32-bit image.
		Assert.Equal(new[] { "button 901 \"Start\"", "button 902 \"16 x 16 @ 16\" checked", "button 903 \"32 x 32 @ 256\"",
			"button 904 \"24 x 24 @ 0\"" }, aShow.Where(l => l.StartsWith("button ")));
		Assert.Equal("pixeledit 300: zoom 1, image 16 x 16 @ 4 bit, selection 0,0 - 0,0", PixelEdit(aShow));
		// Row 3 holds (x + 3) % 16 in lower-case hex for x from 0 to 15.
		Assert.Equal("  row 3: 3 4 5 6 7 8 9 a b c d e f 0 1 2", Rows(aShow)[3]);
		Assert.Contains("  44 \"Pipett&e\" checked", aShow);
		Assert.Contains(aShow, l => l.StartsWith("toolbar:") && l.Contains(" 44:checked | 45 "));
	}

	[Fact]
	public void SelectingAnImageShowsItsPixelsAndPalette()
	{
		using var oEditor = new Editor();
		oEditor.Run("menu 12", WriteMultiIcon(oEditor), "click 903", "show", "click 901", "show", "click 904", "show");
		string[] aShow = oEditor.After("show");

		Assert.Equal("pixeledit 300: zoom 1, image 32 x 32 @ 8 bit, selection 0,0 - 0,0", PixelEdit(aShow));
		Assert.Equal("  row 1: " + string.Join(" ", Enumerable.Range(0, 32).Select(x => ((8 * x + 1) % 256).ToString("x"))), Rows(aShow)[1]);
		Assert.Contains("colorpicker 1024: 16 x 16 cells, active 0", aShow);
		Assert.Contains(aShow, l => l.StartsWith("  colors: FFFFFF FEFEFE FDFDFD ") && l.EndsWith(" 010101 000000"));
		Assert.Contains("button 903 \"32 x 32 @ 256\" checked", aShow);
		// Clicking 901 changes nothing in the dump except button 901's own line.
		Assert.Equal(aShow.Where(l => !l.StartsWith("button 901")), oEditor.After("show", 1).Where(l => !l.StartsWith("button 901")));
		string[] aTrueColor = oEditor.After("show", 2);
		Assert.Equal("pixeledit 300: zoom 1, image 24 x 24 @ 32 bit, selection 0,0 - 0,0", PixelEdit(aTrueColor));
		// In row 2, x = 0 gives 000207 and x = 1 gives 010207, and the diagonal cell at x = 2 is
		// transparent.
		Assert.StartsWith("  row 2: 000207 010207 . 030207 ", Rows(aTrueColor)[2]);
	}

	[Theory]
	[InlineData("menu 11")]
	[InlineData("tool 11")]
	public void NewReplacesTheIcon(string sNew)
	{
		using var oEditor = new Editor();
		oEditor.Run("menu 12", WriteMultiIcon(oEditor), "click 903", sNew, "show");
		string[] aShow = oEditor.After("show");

		Assert.EndsWith(" - sample.ico", aShow[0]);
		Assert.Equal(new[] { "button 901 \"Start\"", "button 902 \"16 x 16 @ 16\" checked" }, aShow.Where(l => l.StartsWith("button ")));
		Assert.Equal("pixeledit 300: zoom 1, image 16 x 16 @ 4 bit, selection 0,0 - 0,0", PixelEdit(aShow));
		Assert.Contains("colorpicker 1024: 8 x 2 cells, active 0", aShow);
	}

	[Fact]
	public void OpenRefusesWhatIsNoIcon()
	{
		using var oEditor = new Editor();
		// Neither byte file holds a usable icon image, and multi.icon is a valid icon under
		// another extension; none of the three replaces the start icon.
		File.WriteAllBytes(oEditor.PathOf("broken.ico"), new byte[] { 0, 0, 1, 0, 3, 0, 1, 2, 3 });
		File.WriteAllBytes(oEditor.PathOf("empty.ico"), new byte[] { 0, 0, 1, 0, 0, 0 });
		string sOther = WriteMultiIcon(oEditor, "multi.icon");
		oEditor.Run("menu 12", sOther, "menu 12", oEditor.PathOf("broken.ico"), "menu 12", oEditor.PathOf("empty.ico"), "show");

		string[] aShow = oEditor.After("show");
		Assert.EndsWith(" - sample.ico", aShow[0]);
		Assert.Equal(2, aShow.Count(l => l.StartsWith("button ")));
		// The failure reaches standard error, while the message about the empty file follows the
		// echo of its path.
		Assert.Contains("Processing the WM_COMMAND message failed", oEditor.Errors);
		Assert.Contains($"  The icon file '{oEditor.PathOf("empty.ico")}' does not contain any icon image.", oEditor.After(oEditor.PathOf("empty.ico")));
	}

	[Fact]
	public void SaveOfANewIconAsksForAPath()
	{
		using var oEditor = new Editor();
		string sSaved = oEditor.PathOf("saved.ico");
		// The first menu 13 is cancelled with an empty path, so only the second writes saved.ico,
		// which holds one 16 x 16 4-bit image.
		oEditor.Run("menu 13", "", "menu 13", sSaved);

		Assert.StartsWith("file save dialog", oEditor.After("menu 13")[0]);
		Assert.Equal(new[] { (16, 16, 4) }, IcoFile.Read(sSaved));
		Assert.Single(Directory.GetFiles(oEditor.Folder));
	}

	[Fact]
	public void SaveOverAnExistingFileWritesOnlyOnYes()
	{
		using var oEditor = new Editor();
		string sPath = WriteMultiIcon(oEditor);
		// The old timestamp shows whether any write happened: "no" keeps the file, and the "yes"
		// after Ctrl+S writes it again.
		File.SetLastWriteTimeUtc(sPath, new DateTime(2000, 1, 1));
		oEditor.Run("menu 12", sPath, "menu 13", "no", "key Ctrl+S", "yes");

		Assert.Equal(new[] { "message box \"File already exists\":", "  Do you want to override the existing file?" }, oEditor.After("menu 13"));
		Assert.NotEqual(2000, File.GetLastWriteTimeUtc(sPath).Year);
	}

	[Fact]
	public void SaveAsWritesAFileThatReopensTheSame()
	{
		using var oEditor = new Editor();
		string sPath = WriteMultiIcon(oEditor), sCopy = oEditor.PathOf("copy.ico");
		// The copy reads back as the same images and, after reopening and selecting image 903,
		// shows the same dump apart from the title.
		oEditor.Run("menu 12", sPath, "click 903", "show", "menu 14", sCopy, "menu 12", sCopy, "click 903", "show", "close");

		Assert.Equal(IcoFile.Read(sPath), IcoFile.Read(sCopy));
		string[] aBefore = oEditor.After("show"), aAfter = oEditor.After("show", 1);
		Assert.EndsWith(" - copy.ico", aAfter[0]);
		Assert.Equal(aBefore.Skip(1), aAfter.Skip(1));
	}
}
