/*
 * Drives the running editor with scripted actions and checks the text dumps it answers with, here
 * for the list of image buttons. Append right-clicks button 902 and picks item 92, which the menu
 * test shows to be Append image; the given dialog actions follow and click 1 confirms. Buttons
 * keeps only the image-button lines, 901 being Start, and After reads the lines an action
 * produced.
 */
namespace TalriVik.Tests;

/// <summary>The image buttons' shortcut menu: append (with its dialog), delete, move up and down.</summary>
public class ImageListTests
{
	static string[] Buttons(string[] aShow) => aShow.Where(l => l.StartsWith("button ")).ToArray();

	/// <summary>Appends an image after image 0 with these dialog actions (then OK).</summary>
	static string[] Append(params string[] aDialog) =>
		new[] { "rclick 902", "92" }.Concat(aDialog).Append("click 1").ToArray();

	/// <summary>
	/// Click 105 picks 32 x 32: the new image becomes 903 behind 902, yet 902 stays checked and the
	/// pixel editor keeps its 16 x 16 4-bit image.
	/// </summary>
	[Fact]
	public void AppendInsertsTheChosenSizeAfterTheClickedImage()
	{
		using var oEditor = new Editor().Run(Append("click 105").Append("show").ToArray());
		string[] aShow = oEditor.After("show");

		Assert.Contains("dialog \"Add new image\"", oEditor.After("92"));
		Assert.Equal(new[] { "button 901 \"Start\"", "button 902 \"16 x 16 @ 16\" checked", "button 903 \"32 x 32 @ 16\"" }, Buttons(aShow));
		Assert.StartsWith("pixeledit 300: zoom 1, image 16 x 16 @ 4 bit", aShow.Single(l => l.StartsWith("pixeledit")));
	}

	[Theory]
	[InlineData("click 101", "8 x 8")]
	[InlineData("click 102", "13 x 13")]
	[InlineData("click 104", "24 x 24")]
	[InlineData("click 106", "48 x 48")]
	[InlineData("click 201", "16 x 16")]
	public void AppendTakesTheSizeOfTheCheckedRadioButton(string sClick, string sSize)
	{
		using var oEditor = new Editor().Run(Append(sClick).Append("show").ToArray());

		Assert.Equal($"button 903 \"{sSize} @ 16\"", Buttons(oEditor.After("show"))[2]);
	}

	/// <summary>
	/// Each field falls back to 16 on its own: "ab" as the width gives 16 while the height 12 is
	/// kept.
	/// </summary>
	[Theory]
	[InlineData("20", "12", "20 x 12")]
	[InlineData("ab", "12", "16 x 12")]
	[InlineData("", "", "16 x 16")]
	public void AppendOfACustomSizeFallsBackTo16(string sWidth, string sHeight, string sSize)
	{
		using var oEditor = new Editor().Run(Append("click 107", "type 108 " + sWidth, "type 110 " + sHeight).Append("show").ToArray());

		Assert.Equal($"button 903 \"{sSize} @ 16\"", Buttons(oEditor.After("show"))[2]);
	}

	/// <summary>
	/// Radio button 202 is disabled, so the depth cannot change; the second append is left with
	/// click 2, so the later show still lists three buttons.
	/// </summary>
	[Fact]
	public void DepthIsFixedAndCancelAddsNothing()
	{
		using var oEditor = new Editor().Run(Append("click 202").Append("show").Concat(
			new[] { "rclick 902", "92", "click 105", "click 2", "show" }).ToArray());

		Assert.Equal(new[] { "refused: click 202: disabled" }, oEditor.After("click 202"));
		Assert.Equal("button 903 \"16 x 16 @ 16\"", Buttons(oEditor.After("show"))[2]);
		Assert.Equal(new[] { "dialog \"Add new image\" ended: Cancel" }, oEditor.After("click 2").Where(l => l.StartsWith("dialog")));
		Assert.Equal(3, Buttons(oEditor.After("show", 1)).Length);
	}

	[Fact]
	public void MenuGrayingFollowsThePositionAndTheCount()
	{
		using var oEditor = new Editor().Run(Append("click 105").Concat(new[] {
			"rclick 901", "cancel", "rclick 902", "cancel", "rclick 903", "cancel" }).ToArray());

		// Skipping the echoed action line leaves the four menu items in order.
		string Menu(string sClick, int n) => string.Join("|", oEditor.After(sClick, n).Skip(1).Take(4));
		// Start allows only Append, the middle image cannot move up and the last one cannot move
		// down.
		Assert.Equal("  91 \"Move up\" grayed|  92 \"Append image\"|  93 \"Delete image\" grayed|  94 \"Move down\" grayed", Menu("rclick 901", 0));
		Assert.Equal("  91 \"Move up\" grayed|  92 \"Append image\"|  93 \"Delete image\"|  94 \"Move down\"", Menu("rclick 902", 1));
		Assert.Equal("  91 \"Move up\"|  92 \"Append image\"|  93 \"Delete image\"|  94 \"Move down\" grayed", Menu("rclick 903", 0));
		// Index 0 of rclick 902 is the one inside Append, made while 902 was the only image, so
		// Delete was grayed then.
		Assert.Contains("  93 \"Delete image\" grayed", oEditor.After("rclick 902", 0));
	}

	[Fact]
	public void AppendOnTheStartButtonInsertsFirst()
	{
		using var oEditor = new Editor().Run("rclick 901", "92", "click 101", "click 1", "show");

		Assert.Equal(new[] { "button 901 \"Start\"", "button 902 \"8 x 8 @ 16\"", "button 903 \"16 x 16 @ 16\" checked" },
			Buttons(oEditor.After("show")));
	}

	/// <summary>
	/// Right-clicking 903 makes it active; deleting it checks 902 again, and deleting that sole
	/// image too is refused because Delete is grayed.
	/// </summary>
	[Fact]
	public void DeleteRemovesTheActiveImageAndActivatesThePrevious()
	{
		using var oEditor = new Editor().Run(Append("click 105").Concat(new[] { "rclick 903", "93", "show", "rclick 902", "93" }).ToArray());

		Assert.Equal(new[] { "button 901 \"Start\"", "button 902 \"16 x 16 @ 16\" checked" }, Buttons(oEditor.After("show")));
		Assert.Equal("refused: 93: menu item is grayed", oEditor.After("93", 1)[0]);
	}

	/// <summary>
	/// Moving 903 up makes the 32 x 32 image 902 and active, so the pixel editor follows it; moving
	/// it down again carries the check back to 903.
	/// </summary>
	[Fact]
	public void MoveUpAndDownSwapTheActiveImageWithItsNeighbour()
	{
		using var oEditor = new Editor().Run(Append("click 105").Concat(new[] {
			"rclick 903", "91", "show", "rclick 902", "94", "show" }).ToArray());

		Assert.Equal(new[] { "button 901 \"Start\"", "button 902 \"32 x 32 @ 16\" checked", "button 903 \"16 x 16 @ 16\"" },
			Buttons(oEditor.After("show")));
		Assert.StartsWith("pixeledit 300: zoom 1, image 32 x 32", oEditor.After("show").Single(l => l.StartsWith("pixeledit")));
		Assert.Equal(new[] { "button 901 \"Start\"", "button 902 \"16 x 16 @ 16\"", "button 903 \"32 x 32 @ 16\" checked" },
			Buttons(oEditor.After("show", 1)));
	}

	[Fact]
	public void SavingWritesTheEditedImageList()
	{
		using var oEditor = new Editor();
		string sPath = oEditor.PathOf("list.ico");
		// The 8 x 8 image is appended as 903 and moved up before both file commands take sPath.
		oEditor.Run(Append("click 101").Concat(new[] { "rclick 903", "91", "menu 13", sPath, "menu 12", sPath, "show" }).ToArray());

		// The file read back holds the moved order, both images at 4 bits.
		Assert.Equal(new[] { (8, 8, 4), (16, 16, 4) }, IcoFile.Read(sPath));
		Assert.Equal(new[] { "button 901 \"Start\"", "button 902 \"8 x 8 @ 16\" checked", "button 903 \"16 x 16 @ 16\"" },
			Buttons(oEditor.After("show")));
	}
}
