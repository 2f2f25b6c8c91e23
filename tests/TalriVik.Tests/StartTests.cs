/*
 * Starts the editor with short scripts and checks its first window dump, the About box, the ways
 * to quit and the refusal of grayed menu items.
 */
namespace TalriVik.Tests;

/// <summary>Start, About, Quit and the refusal of grayed menu items.</summary>
public class StartTests
{
	/// <summary>
	/// At start nothing can be undone or redone, so both are grayed in the menu and disabled on the
	/// toolbar, and Select is the checked tool.
	/// </summary>
	[Fact]
	public void StartShowsTheWindowWithItsBars()
	{
		using var oEditor = new Editor().Run("show");
		string[] aShow = oEditor.After("show");

		Assert.StartsWith("title: WelbeVan Icon Editor ", aShow[0]);
		Assert.Equal(new[] { "menu \"&File\"", "menu \"&Edit\"", "menu \"Vie&w\"", "menu \"&Tool\"", "menu 51 \"&?\"" },
			aShow.Where(l => l.StartsWith("menu ")));
		Assert.Contains("  22 \"&Undo\\tCtrl · z\" grayed", aShow);
		Assert.Contains("  21 \"&Redo\\tCtrl · y\" grayed", aShow);
		Assert.Contains("  45 \"&Select\" checked", aShow);
		Assert.Contains("  46 \"&Resize selection ...\" grayed", aShow);
		Assert.Contains(aShow, l => l.StartsWith("toolbar: 11 12 | 13 14 | 22:disabled 21:disabled") && l.Contains(" 45:checked "));
		Assert.Contains("status: \"Ready.\" | \"\" | \"\" | \"\"", aShow);
	}

	/// <summary>
	/// The menu item and the toolbar button 51 open the same About box.
	/// </summary>
	[Theory]
	[InlineData("menu 51")]
	[InlineData("tool 51")]
	public void AboutShowsVersionsAndTheme(string sAction)
	{
		using var oEditor = new Editor().Run(sAction);
		string sAbout = string.Join("\n", oEditor.After(sAction));

		Assert.Contains("message box \"WelbeVan Icon Editor - version 0.6.0-standin\":", sAbout);
		Assert.Matches(@"This is version 0\.6\.0-standin .*\n.*running on Windows version \d\d\.\d\.", sAbout);
		Assert.Contains("Windows theme is: no active theme", sAbout);
	}

	/// <summary>
	/// The later show must never run: each of the three actions ends the program with exit code 0.
	/// </summary>
	[Theory]
	[InlineData("menu 19")]
	[InlineData("key Ctrl+Q")]
	[InlineData("close")]
	public void QuitEndsTheProgram(string sAction)
	{
		using var oEditor = new Editor().Run(sAction, "show");

		Assert.Equal(0, oEditor.ExitCode);
		Assert.DoesNotContain("> show", oEditor.Output);
		Assert.DoesNotContain("failed", oEditor.Errors);
	}

	/// <summary>
	/// No quit action is given here; running out of input still closes the window with exit code 0.
	/// </summary>
	[Fact]
	public void EndOfInputClosesTheWindow()
	{
		using var oEditor = new Editor().Run("show");

		Assert.Equal(0, oEditor.ExitCode);
		Assert.DoesNotContain("failed", oEditor.Errors);
	}

	[Fact]
	public void GrayedMenuItemIsRefused()
	{
		using var oEditor = new Editor().Run("menu 46", "show");

		Assert.Equal(new[] { "refused: menu 46: menu item 46 is grayed" }, oEditor.After("menu 46"));
		Assert.DoesNotContain("dialog", oEditor.Output);
	}
}
