/*
 * Calls the wrapper library's classes directly inside the test process. xUnit builds a new class
 * instance per test, so every test shows its own frame F and disposes it at the end. Most checks
 * concern ownership: disposing a Unique wrapper destroys its window, a Weak one leaves the window
 * to the caller, and a handle set as shared stays the caller's to free. Small helpers send window
 * messages, read screen rectangles and copy bitmap pixels back through a pixel editor.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using OgwwWrapper;
using static Xunit.Assert;

namespace TalriVik.Tests;

/// <summary>
/// DisableParallelization keeps this collection from running at the same time as any other
/// collection.
/// </summary>
[CollectionDefinition("ogww32 in-process", DisableParallelization = true)]
public class InProcess { }

/// <summary>In-process callers of wrapper calls the editor does not use, one test per group of
/// issue 7. The stand-in is one set of windows per process and not thread-safe: this is the only
/// in-process class. Each test gets a fresh 300 x 200 main frame F (window H).</summary>
[Collection("ogww32 in-process")]
public class WrapperTests : IDisposable
{
	readonly MainFrame F = MainFrame.ConstructUniqueMainFrame(0xFFFFFF);
	readonly IntPtr H;
	static readonly POINT P = new(0, 0);
	static readonly SIZE S = new(10, 10);

	public WrapperTests() => H = F.Show("T", "Tests", new SIZE(300, 200), 0, 0, 1);
	public void Dispose() => F.Dispose();

	/// <summary>
	/// Rows only reaches ConstructUniqueRowLayouter from a derived class; the others wrap an
	/// existing object pointer so WindowBasics can try each type's check on objects of every type.
	/// </summary>
	class Rows : RowLayouter { public static RowLayouter New() => ConstructUniqueRowLayouter(); }
	class St(IntPtr p) : Static(p, false);
	class Bu(IntPtr p) : Button(p, false);
	class Bl(IntPtr p) : Blank(p, false);
	class Ed(IntPtr p) : Edit(p, false);
	class CP(IntPtr p) : ColorPicker(p, false);
	class PE(IntPtr p) : PixelEdit(p, false);
	class Dl(IntPtr p) : Dialog(p, false);

	/// <summary>
	/// WM_SIZE carries the height in the high word of lParam and the width in the low word: 200 x
	/// 100 gives 100 &lt;&lt; 16 | 200.
	/// </summary>
	static void Resize(IntPtr h, int cx, int cy) => Win32.SendMessage(h, WindowMessages.WM_SIZE, 0, cy << 16 | cx);
	static (int, int, int, int) Rect(IntPtr h) { Win32.GetWindowRect(h, out RECT r); return (r.left, r.top, r.right, r.bottom); }
	static bool Alive(IntPtr h) => Win32.IsWindow(h) != 0;
	/// <summary>
	/// BM_CLICK makes the button act as if clicked, which sends WM_COMMAND with its id to the
	/// parent.
	/// </summary>
	static void Click(IntPtr h) => Win32.SendMessage(h, WindowMessages.BM_CLICK, 0, 0);
	static IntPtr HIcon(Icon ico, ushort i = 0) => Icon.CreateDDBIconFromImage(ico.GetImage(i), false);
	IntPtr Bmp(IntPtr hIcon) => F.PrepareMenuItemBitmapFromIcon(hIcon, 0, 0, 0xFFFFFF);  // transparent: white

	// Runs f on a pixel editor that edits image 0 of ico in place.
	void OnPixels(Icon ico, Action<PixelEdit> f)
	{
		// The editor is weak, so its window must be destroyed by handle once f is done.
		var pe = PixelEdit.ConstructWeakIconEditor(H, 90, P, S, new RECT());
		pe.SetIconImage(ico.GetImage(0));
		f(pe);
		Wnd.DestroyWindowFromHwnd(pe.GetHWnd());
	}

	// A 32-bit 2 x 2 icon: red, green / transparent, transparent (rows top-down).
	Icon Source()
	{
		var ico = Icon.ConstructUniqueIcon(0, 2, 2, "");
		OnPixels(ico, pe => { pe.SetPixel(0, 0, 0xFF0000, false, false); pe.SetPixel(1, 0, 0x00FF00, false, false);
			pe.SetPixel(0, 1, 0, true, false); pe.SetPixel(1, 1, 0, true, false); });
		return ico;
	}

	// The pixels (0xRRGGBB, rows top-down) of a w x h bitmap, as the pixel editor copies them.
	uint[] Pixels(IntPtr hBmp, int w, int h)
	{
		var a = new uint[w * h];
		using var ico = Icon.ConstructUniqueIcon(0, w, h, "");
		// The rectangle ends at w - 1, h - 1, the last pixel; index i reads column i % w of row i
		// / w, so with w = 4 index 5 is (1, 1).
		OnPixels(ico, pe => { True(pe.ReplaceRegion(hBmp, new RECT(0, 0, w - 1, h - 1), false));
			for (int i = 0; i < a.Length; i++) pe.GetPixel(i % w, i / w, out a[i], out _); });
		return a;
	}

	[Fact]
	public void StaticControls()
	{
		using var src = Source();
		IntPtr hIcon = HIcon(src), hBmp = Bmp(hIcon);
		var label = Static.ConstructUniqueLabel(H, 11, P, S, false);
		IntPtr h = label.GetHWnd();
		label.SetText("Hi");
		Equal(2, Win32.GetWindowTextW(h, new ushort[8], 8));
		label.Dispose();
		False(Alive(h));
		var icon = Static.ConstructUniqueIcon(H, 12, P, S, true);
		True(!icon.SetIcon(1, false) && icon.SetIcon(hIcon, false));
		icon.Dispose();
		Equal(0, Win32.DestroyIcon(hIcon));  // not shared: the static freed it
		var bitmap = Static.ConstructWeakBitmap(H, 13, P, S, false);
		h = bitmap.GetHWnd();
		True(bitmap.SetBitmap(hBmp, true));
		bitmap.Dispose();
		True(Alive(h) && Wnd.DestroyWindowFromHwnd(h));  // weak: the window stays
		Equal(1, Win32.DeleteObject(hBmp));  // shared: still the caller's
	}

	[Fact]
	public void EditControls()
	{
		var edit = Edit.ConstructUniqueEditor(H, 50, P, new SIZE(80, 20));
		IntPtr h = edit.GetHWnd();
		True(edit.Edit_CheckType());
		foreach (char c in "412")
			Win32.SendMessage(h, (WindowMessages)0x0102, c, 0);  // WM_CHAR
		// After typing 412, selecting from character 1 to 2 covers the 1, and the backspace leaves
		// 42, which reading the dialog item as a number confirms.
		Win32.SendMessage(h, WindowMessages.EM_SETSEL, 1, 2);
		Win32.SendMessage(h, (WindowMessages)0x0102, 8, 0);  // backspace deletes the selection
		int ok = 0;
		Equal(("42", 42u), (edit.GetText(), Win32.GetDlgItemInt(H, 50, ref ok, 0)));
		edit.Dispose();
		False(Alive(h));  // unique: the window goes with the wrapper
	}

	[Fact]
	public void BlankPanes()
	{
		using var canvas = Blank.ConstructUniqueCanvas(H, 40, new POINT(10, 10), new SIZE(100, 60));
		IntPtr h = canvas.GetHWnd(), hDC = 0, hRC = 0;
		Equal(h, canvas.Show());
		// Each setter returns the value it replaces, zero on a fresh canvas; the getters then
		// return the new ones.
		Equal((0u, 0u, IntPtr.Zero), (canvas.SetFrameEdge(5), canvas.SetFrameFlags(3), canvas.SetBackBrush(77)));
		Equal((5u, 3u, (IntPtr)77), (canvas.GetFrameEdge(), canvas.GetFrameFlags(), canvas.GetBackBrush()));
		var label = Static.ConstructWeakLabel(h, 41, P, S, false);
		using var cols = ColLayouter.ConstructUniqueColLayouter();
		// A 30-pixel fixed column holds the label in a variable cell, so after the resize it spans
		// 30 wide from the canvas corner at (10, 10) and the full 60 high.
		cols.AddColFixedWidth(30).AddCellVariableDimension("label", label.GetWeakImp(), 1, 0);
		Equal(0, canvas.SetLayouter(cols.GetWeakImp()));
		Equal(cols.GetWeakImp(), canvas.GetLayouter());
		Resize(h, 100, 60);
		Equal((10, 10, 40, 70), Rect(label.GetHWnd()));

		Blank.CBlank_EnableOpenGL(h, ref hDC, ref hRC, 32, 24);
		NotEqual(0, hRC);
		Equal((1, 1), (Win32.MoveToEx(hDC, 1, 1, 0), Win32.LineTo(hDC, 2, 2)));  // a DC to draw on
		Blank.CBlank_DisableOpenGL(h, hDC, hRC);
		Equal(0, Win32.MoveToEx(hDC, 1, 1, 0));  // released

		Blank.ConstructWeakPlane(H, 42, P, S, true).Dispose();
		True(Alive(Win32.GetDlgItem(H, 42)));
		canvas.Dispose();
		False(Alive(h));
	}

	[Fact]
	public void RowLayouts()
	{
		var st = Enumerable.Range(0, 3).Select(i => Static.ConstructWeakLabel(H, (uint)(20 + i), P, S, false)).ToArray();
		IntPtr h2 = st[2].GetHWnd(), p0 = st[0].GetWeakImp();
		using var rows = Rows.New();
		// Row 1 is fixed at 30 high with a 50-wide cell a and a variable cell b; row 2 takes the
		// rest of the height.
		LayouterRow r1 = rows.AddRowFixedHeight(30), r2 = rows.AddRowVariableHeight(1, 10);
		LayouterCell a = r1.AddCellFixedDimension("a", st[0], 50), b = r1.AddCellVariableDimension("b", st[1], 1, 0),
			c = r2.AddCellVariableDimension("c", st[2], 1, 0);
		True(F.RegisterLayouter(rows.GetWeakImp()));
		Resize(H, 200, 100);
		// At 200 x 100, a gets 50 x 30, b the remaining 150 of row 1, and c the 70 rows below.
		Equal(new[] { (0, 0, 50, 30), (50, 0, 200, 30), (0, 30, 200, 100) }, st.Select(s => Rect(s.GetHWnd())));

		Equal((r2.GetWeakImp(), b.GetWeakImp()), (rows.Next(rows.First()).GetWeakImp(), r1.Next(r1.First()).GetWeakImp()));
		// Next past the last row, and a window index past the one registered in a, both give null.
		Null(rows.Next(r2) ?? (object)a.TryGetRegisteredWindow(1));
		Equal((1, p0, p0), (a.CountRegisteredWindows(), a.TryGetRegisteredWindow(0).GetWeakImp(), a.FirstWindow().GetWeakImp()));
		// Clear(false) only unregisters the window, while Clear(true) also destroys it.
		True(a.Clear(false) && a.CountRegisteredWindows() == 0 && a.FirstWindow() == null);
		True(c.Clear(true) && !Alive(h2));

		// PopLast returns the element it removes, after which a and r1 have no successor.
		Equal((b.GetWeakImp(), r2.GetWeakImp()), (r1.PopLast().GetWeakImp(), rows.PopLast().GetWeakImp()));
		Null(r1.Next(a) ?? (object)rows.Next(r1));
		Equal(rows.GetWeakImp(), F.UnregisterLayouter());
	}

	[Fact]
	public void ReBarHoldsTheFirstToolBar()
	{
		// The frame registers the rebar, and its first tool bar becomes the frame's tool bar
		// handle, parented to the rebar.
		ReBar rebar = F.CreateRegisterAndApplyReBar(F.GetWeakImp(), H, 77, 16, 2);
		Equal(rebar.GetWeakImp(), F.GetReBarImp());
		var tools = new ToolBar(rebar.GetFistToolBar());
		IntPtr hBar = rebar.Show(), hTools = tools.Show();
		Equal((H, hBar, hTools), (Win32.GetParent(hBar), Win32.GetParent(hTools), F.GetHToolBar()));
		Resize(H, 200, 100);
		Equal((0, 0, 200, 30), Rect(hBar));
		Throws<ArgumentException>(() => new ReBar(tools.GetWeakImp()));
	}

	[Fact]
	public void Buttons()
	{
		uint cmd = 0;
		// 0x0111 is WM_COMMAND; a button click arrives with notification code 0 in the high word,
		// so wParam equals the button id.
		F.RegisterWindowProcPrependet((h, m, w, l) => { if (m == 0x0111) cmd = w; return 0; });
		Click(Button.ConstructWeakPushButton(H, 60, P, S, false, true).GetHWnd());
		Equal(60u, cmd);

		using var src = Source();
		IntPtr hIcon = HIcon(src), hBmp = Bmp(hIcon);
		var bitmap = Button.ConstructWeakBitmapButton(H, 61, P, S, true);
		var icon = Button.ConstructWeakIconButton(H, 62, P, S, true);
		// Handle 1 is not a bitmap and is refused; the bitmap is then handed over unshared and the
		// icon shared.
		True(!bitmap.SetBitmap(1, false) && bitmap.SetBitmap(hBmp, false) && icon.SetIcon(hIcon, true));
		Wnd.DestroyWindowFromHwnd(bitmap.GetHWnd());
		Wnd.DestroyWindowFromHwnd(icon.GetHWnd());
		Equal((0, 1), (Win32.DeleteObject(hBmp), Win32.DestroyIcon(hIcon)));  // owned / shared

		var od = Button.ConstructWeakOwnerdrawButton(H, 63, P, S, true, Win32.BS_AUTORADIOBUTTON);
		od.SetFocusRect(true); od.SetOwnerdrawOrder(true); od.SetOwnerdrawOrientation(true);
		od.SetStateSensitivityLButtonUp(true); od.SetOwnerdrawFocusPenColor(0xFF);
		True(od.GetFocusRect() && od.GetOwnerdrawOrder() && od.GetOwnerdrawOrientation() && od.GetStateSensitivityLButtonUp());
		True(!od.SetOwnerdrawFocusPenStyle(9) && od.SetOwnerdrawFocusPenStyle(1));
		Equal((0xFFu, 1), (od.GetOwnerdrawFocusPenColor(), od.GetOwnerdrawFocusPenStyle()));
		od.SetOwnerdrawBgColor(0x123456);
		Equal(0x123456u, od.GetOwnerdrawBgColor());
		// The static helper finds the button by window handle and fails for the frame, which is no
		// owner-draw button.
		True(Button.CButton_SetOwnerdrawBgColorForHWnd(od.GetHWnd(), 0x654321) && !Button.CButton_SetOwnerdrawBgColorForHWnd(H, 0));
		Equal(0x654321u, od.GetOwnerdrawBgColor());
	}

	[Fact]
	public void MainFrameExtras()
	{
		var weak = MainFrame.ConstructWeakMainFrame(0);
		IntPtr p = weak.GetWeakImp();
		weak.Dispose();
		Wnd.ConstructUniqueWindow(p).Dispose();  // the weak wrapper left the frame, a unique one destructs it
		// Once the object is destroyed, even a weak wrapper on its pointer is refused.
		Throws<ArgumentException>(() => Wnd.ConstructWeakWindow(p));

		var tools = F.CreateRegisterAndApplyToolBar(H, 80, 16, 1);
		var status = F.CreateRegisterAndApplyStatusBar(H, 81, 1, new[] { 1f });
		Equal((tools.GetWeakImp(), status.GetWeakImp()), (F.GetToolBarImp(), F.GetStatusBarImp()));
		var content = Blank.ConstructWeakCanvas(H, 82, P, S);
		IntPtr h = content.GetHWnd();
		True(F.RegisterMainContent(content.GetWeakImp()));
		Equal((0, 26, 300, 178), Rect(h));  // fills the client area at once
		Resize(H, 250, 120);
		// The content follows the frame's size, its bottom staying 22 short of the given height
		// both times.
		Equal((0, 26, 250, 98), Rect(h));
		Equal(content.GetWeakImp(), F.UnregisterMainContent());
		Resize(H, 100, 100);
		Equal((0, 26, 250, 98), Rect(h));

		// fVirt 9 combines FVIRTKEY and FCONTROL, so the entry maps Ctrl+S to command 5.
		IntPtr hAccel = F.CreateAcceleratorTable(new[] { new ACCEL { fVirt = 9, key = 'S', cmd = 5 } }, 1);
		Equal((0, hAccel), (F.SetAcceleratorTable(hAccel), F.GetAcceleratorTable()));
		using var src = Source();
		IntPtr hIcon = HIcon(src);
		F.SetIcon(hIcon, hIcon);
		MainFrame.SetIconForHwnd(H, hIcon, hIcon);
		// The COLORREF 0x102030 fills both outer pixels and reads back as 0x302010 in RRGGBB,
		// around the red and green of the icon's top row.
		Equal(new uint[] { 0x302010, 0xFF0000, 0x00FF00, 0x302010 }, Pixels(F.PrepareMenuItemBitmapFromIcon(hIcon, 1, 0, 0x102030), 4, 1));
		var watch = Stopwatch.StartNew();
		MainFrame.CMainFrame_Sleep(30);
		True(watch.ElapsedMilliseconds >= 25);

		using var idle = MainFrame.ConstructUniqueMainFrame(0);
		idle.Show("T", "Idle", new SIZE(100, 100), 0, 0, 1);
		int calls = 0;
		// Run returns the code passed to PostQuitMessage; the quit ends the loop after the first
		// message reached the procedure.
		Equal(7, idle.Run((h, m, w, l) => { calls++; MainFrame.PostQuitMessage(7); return 0; }));
		Equal(1, calls);
	}

	[Fact]
	public void MenusBeyondEntries()
	{
		using Menu menu = Menu.ConstructWeakMenu(F), sub = Menu.ConstructWeakMenu(F);
		sub.AppendMenuEntry(11, "Inner");
		True(menu.AppendMenuPopup(sub.GetHandle(), "Popup") && !menu.AppendMenuPopup(menu.GetHandle(), "Itself"));
		True(menu.CheckMenuItem(11, true));  // found inside the popup
		// EnableMenuItem returns the previous state, 0 enabled and 1 grayed, so both calls reached
		// the one item 11; 2 further down is MF_DISABLED.
		Equal((0, 1), (menu.EnableMenuItem(11, Win32.MF_GRAYED), sub.EnableMenuItem(11, Win32.MF_ENABLED)));  // one item
		using var src = Source();
		IntPtr hBmp = Bmp(HIcon(src));
		True(menu.SetMenuItemBitmaps(11, hBmp, hBmp) && menu.ModifyMenuEntryToOwnerdraw(11));
		False(menu.SetMenuItemBitmaps(12, hBmp, hBmp) || menu.ModifyMenuEntryToOwnerdraw(12));

		var bar = MenuBar.Attach(F.CreateAndRegisterMenuBar());
		bar.AppendEntry(21, "Bar item");
		True(menu.AppendMenuPopup(bar.GetHMenuBar(), "Bar"));
		Equal((0, 1), (menu.EnableMenuItem(21, Win32.MF_GRAYED), bar.EnableMenuItem(21, Win32.MF_ENABLED)));
		using var shortcut = ShortcutMenu.ConstructUniqueShortcutMenu(F);
		shortcut.AppendMenuEntry(31, "Shortcut item");
		True(menu.AppendMenuPopup(shortcut.GetHShortcutMenu(), "Shortcut"));
		Equal((0, 2), (menu.EnableMenuItem(31, Win32.MF_DISABLED), shortcut.EnableMenuItem(31, Win32.MF_ENABLED)));
	}

	[Fact]
	public unsafe void ImageHelpers()
	{
		using var src = Source();
		using var ico = Icon.ConstructUniqueIcon(16, 2, 2, "");
		// The icon now holds two images, the source's at index 1.
		True(ico.InsertImage(1, 0, src.GetImage(0)));
		IntPtr hIcon = HIcon(ico, 1);
		// Red gives 0x4C (76) and green 0x95 (149), the usual luma weights; the transparent pixels
		// come back white through Bmp.
		Equal(new uint[] { 0x4C4C4C, 0x959595, 0xFFFFFF, 0xFFFFFF }, Pixels(Bitmap.CreateGrayscaleBitmap(Bmp(hIcon)), 2, 2));
		var palette = Enumerable.Repeat(0x808080u, 16).ToArray();
		palette[0] = 0x0000C0; palette[1] = 0xC00000;  // COLORREFs: dark red, dark blue
		Equal(new uint[] { 0xC00000, 0x808080, 0x808080, 0x808080 }, Pixels(Bitmap.CreateColorscaleBitmap(Bmp(hIcon), palette), 2, 2));
		// The icon variant keeps the transparent bottom row, which Bmp renders white.
		Equal(new uint[] { 0xC00000, 0x808080, 0xFFFFFF, 0xFFFFFF }, Pixels(Bmp(Icon.CreateColorscaleIcon(hIcon, palette)), 2, 2));
		// The top row is unchanged; only the bottom-right pixel comes back black, the bottom-left
		// still white.
		Equal(new uint[] { 0xFF0000, 0x00FF00, 0xFFFFFF, 0x000000 }, Pixels(Bmp(Icon.CreateCastShadowIcon(hIcon)), 2, 2));

		var header = new BITMAPINFOHEADER(2, 3);
		Equal((40u, 2, 3), (header.biSize, header.biWidth, header.biHeight));
		// COLORREF 0x0000FF is pure red, found at index 9 of image 0's table.
		Equal(9, ico.GetImageColorTableColorIndex(0, 0x0000FF));
		True(ico.SetImageColorTableColorRef(0, 9, 0x123456) && !ico.SetImageColorTableColorRef(1, 0, 0));
		// Image 1, taken from the source, refuses table writes and its lookups give -1.
		Equal((9, -1), (ico.GetImageColorTableColorIndex(0, 0x123456), ico.GetImageColorTableColorIndex(1, 0)));
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ico");
		try
		{
			True(ico.SaveAs(path));
			using (var loaded = Icon.ConstructUniqueIcon(path))
				Equal((2, 0x123456u), (loaded.GetImageCount(), loaded.GetImageColorTableColorRef(0, 9)));
			byte[] bytes = File.ReadAllBytes(path);
			IntPtr color = 0, mask = 0;
			fixed (byte* pb = bytes)
				True(Icon.LoadIconBitmapsBytesFromBytes((IntPtr)pb, (ushort)bytes.Length, 2, 2, ref color, ref mask));
			Equal((0xFFFF0000u, 0x00, 0xC0), (*(uint*)color, ((byte*)mask)[0], ((byte*)mask)[4]));  // B G R A of red; mask rows
			NativeMemory.Free((void*)color);
			NativeMemory.Free((void*)mask);
		}
		finally { File.Delete(path); }
	}

	[Fact]
	public void WindowBasics()
	{
		var radio = Button.ConstructWeakOwnerdrawButton(H, 70, P, S, false, Win32.BS_AUTORADIOBUTTON);
		IntPtr h = radio.GetHWnd(), p = radio.GetWeakImp();
		True(radio.AddStyleFlag(0x08000000));  // WS_DISABLED: clicks do nothing
		Click(h);
		False(radio.GetChecked());
		True(radio.RemoveStyleFlag(0x08000000));
		Click(h);
		True(radio.GetChecked());
		radio.SetMinSize(new SIZE(4, 5));
		radio.SetText("R");
		// A fresh weak wrapper on the same pointer reads the text set through the button.
		Equal((4, 5, H, "R"), (radio.GetMinSize().cx, radio.GetMinSize().cy, radio.GetParentHWnd(), Wnd.ConstructWeakWindow(p).GetText()));
		True(radio.IsSysColor(0xFFFFFF) && !radio.IsSysColor(0x123456));
		var unique = Wnd.ConstructUniqueWindow(p);
		// SetImpToWeak returns the pointer and stops the wrapper owning it, so its Dispose leaves
		// the window alive.
		Equal(p, unique.SetImpToWeak());
		unique.Dispose();
		True(Alive(h));
		Wnd.ConstructUniqueWindow(p).Dispose();
		False(Alive(h));

		using var picker = ColorPicker.ConstructUniqueColorPicker(H, 71, P, S, 4, 2, 0, 0x30);
		// Setters return the old values: 0x30 is the last constructor argument, and edge and
		// square cells start at 0 and false.
		Equal((0x30u, 0u, false), (picker.SetFrameFlags(1), picker.SetFrameEdge(2), picker.SetQuatraticCell(true)));
		Equal((1u, 2u, true), (picker.GetFrameFlags(), picker.GetFrameEdge(), picker.GetQuatraticCell()));
		NotEqual(0, picker.GetBackGroundBrush());
		// The previous width in cells is 4, from the constructor.
		Equal((4, 8), (picker.SetCellCount(new SIZE(8, 1)).cx, picker.GetCellCount().cx));
		using var dialog = Dialog.ConstructUniqueDialog(H, "Dlg", new SIZES(120, 80), 0);
		True(dialog.PrepareFont("Arial", 9, 700));
		Equal(("Arial", 9, (short)120), (dialog.GetFontFace(), dialog.GetFontSize(), dialog.GetInitialSize().cx));
		var weak = Dialog.ConstructWeakDialog(H, "Weak", new SIZES(1, 1), 0);
		p = weak.GetWeakImp();
		weak.Dispose();
		Wnd.ConstructUniqueWindow(p).Dispose();  // left by the weak wrapper
		var editor = PixelEdit.__ConstructUniqueIconEditor(H, 72, P, S, new RECT());
		h = editor.GetHWnd();
		editor.Dispose();
		False(Alive(h));

		using var label = Static.ConstructUniqueLabel(H, 73, P, S, false);
		using var blank = Blank.ConstructUniqueCanvas(H, 75, P, S);
		// Eight objects face seven checks; the last object, the frame, has no check in the list
		// and is tested on its own below.
		IntPtr[] imps = { label.GetWeakImp(), Button.ConstructWeakPushButton(H, 74, P, S, false, false).GetWeakImp(),
			blank.GetWeakImp(), Edit.ConstructUniqueEditor(H, 76, P, S).GetWeakImp(), picker.GetWeakImp(),
			PixelEdit.ConstructWeakIconEditor(H, 77, P, S, new RECT()).GetWeakImp(), dialog.GetWeakImp(), F.GetWeakImp() };
		Func<IntPtr, bool>[] checks = { p => new St(p).CStatic_CheckType(), p => new Bu(p).Button_CheckType(),
			p => new Bl(p).CBlank_CheckType(), p => new Ed(p).Edit_CheckType(), p => new CP(p).CColorPicker_CheckType(),
			p => new PE(p).PixelEdit_CheckType(), p => new Dl(p).Dialog_CheckType() };
		for (int i = 0; i < checks.Length; i++)
			for (int j = 0; j < imps.Length; j++)
				True((i == j) == checks[i](imps[j]), $"check {i} on object {j}");
		True(F.MainFrame_CheckType());
	}

	// Native code keeps only function pointers: the wrappers must keep the delegates alive.
	[Fact]
	public void WindowProceduresSurviveAGarbageCollection()
	{
		int[] aCalls = new int[2];
		IntPtr hEdit = Register(aCalls);
		// Several collections with finalizers in between give the collector every chance to
		// reclaim delegates that nothing managed holds.
		for (int i = 0; i < 3; i++) { GC.Collect(); GC.WaitForPendingFinalizers(); }
		Win32.SendMessage(H, WindowMessages.WM_USER, 0, 0);
		Win32.SendMessage(hEdit, WindowMessages.WM_USER, 0, 0);
		Equal(new[] { 1, 1 }, aCalls);
	}

	/// <summary>
	/// NoInlining keeps the lambdas out of the test method's frame, so no local there can keep them
	/// alive.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	IntPtr Register(int[] aCalls)
	{
		F.RegisterWindowProcPrependet((h, m, w, l) => { if (m == (uint)WindowMessages.WM_USER) aCalls[0]++; return 1; });
		IntPtr hEdit = Edit.ConstructUniqueEditor(H, 70, P, S).GetHWnd();
		// -4 is GWL_WNDPROC: the edit window's procedure is replaced by the lambda.
		Win32.SetWindowLongByProc(hEdit, -4, (h, m, w, l) => { if (m == (uint)WindowMessages.WM_USER) aCalls[1]++; return 0; });
		return hEdit;
	}

	[Fact]
	public void LoggingLevel()
	{
		// The level is process-wide, so the old one is saved here and restored in finally.
		int old = CLoggingHelper.GetDebugLevel();
		try
		{
			// Levels 3 and 4 are accepted and named info and debug; 99 is refused.
			True(CLoggingHelper.SetDebugLevel(3) && !CLoggingHelper.SetDebugLevel(99));
			Equal((3, "info"), (CLoggingHelper.GetDebugLevel(), CLoggingHelper.GetCoDebugLevelName()));
			True(CLoggingHelper.SetDebugLevel(4));
			Equal("debug", CLoggingHelper.GetCoDebugLevelName());
		}
		finally { CLoggingHelper.SetDebugLevel(old); }
	}
}
