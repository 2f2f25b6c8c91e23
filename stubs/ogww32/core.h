// STAND-IN, not the real library: a headless replacement for the native GUI library ogww32.dll
// and for the Win32 modules user32, gdi32, kernel32 and comctl32, for running the icon editor on
// Linux. It draws nothing: the user's actions are lines on standard input and what a screen would
// show is printed on standard output, while windows, messages, menus, icons, pixels, undo,
// palettes and the clipboard are real state. Written from the C# callers (see ../../README.md).
//
// core.h: the parts that every file of the stand-in shares.
#pragma once

#include <cstdint>
#include <string>
#include <vector>

#define OG_API extern "C" __attribute__((visibility("default")))

typedef int32_t BOOL;
typedef void *HANDLE;

// Structures by value, exactly as the C# side declares them.
struct POINT { int32_t x, y; };
struct POINTS { int16_t x, y; };
struct SIZE { int32_t cx, cy; };
struct SIZES { int16_t cx, cy; };
struct RECT { int32_t left, top, right, bottom; };

// Window procedure as C# declares it: lParam is 32 bits, so pointers in lParam lie below 2 GiB.
typedef int32_t (*WNDPROCFN)(HANDLE hWnd, uint32_t uiMsg, uint32_t wParam, int32_t lParam);

struct NMHDR { HANDLE hwndFrom; uintptr_t idFrom; uint32_t code; };
struct NOTIFYFROMPIXELEDIT { NMHDR aNMHDR; int32_t nCol; int32_t nRow; };

struct BITMAPINFOHEADER
{
	uint32_t biSize;
	int32_t biWidth;
	int32_t biHeight;          // in memory the image height; only the .ico file doubles it
	uint16_t biPlanes;
	uint16_t biBitCount;
	uint32_t biCompression;
	uint32_t biSizeImage;
	int32_t biXPelsPerMeter;
	int32_t biYPelsPerMeter;
	uint32_t biClrUsed;
	uint32_t biClrImportant;
};
struct RGBQUAD { uint8_t rgbBlue, rgbGreen, rgbRed, rgbReserved; };

// One icon image as the icon keeps it and the pixel editor edits it in place. iiXOR holds the
// pixel rows bottom-up, each padded to 4 bytes (palette indexes for 1, 4 and 8 bits, B G R for
// 24 bits, B G R A for 32 bits); iiAND holds the mask rows bottom-up, 1 bit a pixel, each padded
// to 4 bytes, bit set = transparent. iiColors is null for 24 and 32 bits.
struct ICONIMAGEEX
{
	BITMAPINFOHEADER iiHeader;
	RGBQUAD *iiColors;
	uint8_t *iiXOR;
	uint8_t *iiAND;
	void *exUndoChain;
	void *exRedoChain;
	RECT exSelection;           // left/top = selection origin, right/bottom = terminus
};
static_assert(sizeof(BITMAPINFOHEADER) == 40, "BITMAPINFOHEADER layout");
static_assert(sizeof(ICONIMAGEEX) == 96, "ICONIMAGEEX layout");

// Messages and styles the stand-in itself uses.
enum : uint32_t
{
	WM_CREATE = 0x0001, WM_DESTROY = 0x0002, WM_SIZE = 0x0005, WM_SETFOCUS = 0x0007,
	WM_SETTEXT = 0x000C, WM_GETTEXT = 0x000D, WM_PAINT = 0x000F, WM_CLOSE = 0x0010,
	WM_NOTIFY = 0x004E, WM_NCCREATE = 0x0081, WM_NCDESTROY = 0x0082,
	EM_GETSEL = 0x00B0, EM_SETSEL = 0x00B1,
	BM_GETCHECK = 0x00F0, BM_SETCHECK = 0x00F1, BM_GETSTATE = 0x00F2, BM_SETSTATE = 0x00F3,
	BM_CLICK = 0x00F5,
	WM_KEYDOWN = 0x0100, WM_KEYUP = 0x0101, WM_CHAR = 0x0102,
	WM_INITDIALOG = 0x0110, WM_COMMAND = 0x0111,
	WM_LBUTTONDOWN = 0x0201, WM_LBUTTONUP = 0x0202, WM_RBUTTONUP = 0x0205,
	WM_USER = 0x0400,
	TB_ENABLEBUTTON = 0x0401, TB_CHECKBUTTON = 0x0402,
};
enum : uint32_t
{
	WS_TABSTOP = 0x00010000, WS_GROUP = 0x00020000, WS_BORDER = 0x00800000,
	WS_DISABLED = 0x08000000, WS_VISIBLE = 0x10000000, WS_CHILD = 0x40000000,
};
enum : uint32_t
{
	MF_ENABLED = 0, MF_GRAYED = 1, MF_DISABLED = 2, MF_CHECKED = 8, MF_POPUP = 0x10,
	MF_OWNERDRAW = 0x100, MF_SEPARATOR = 0x800,
};
enum : int32_t { IDOK = 1, IDCANCEL = 2, IDABORT = 3, IDRETRY = 4, IDIGNORE = 5, IDYES = 6, IDNO = 7 };

// ---------------------------------------------------------------------------------------------
// Objects handed to C# ("imp" pointers). Every exported function checks a pointer against the
// registry before it uses it, so a stale or foreign pointer gives false/zero instead of a crash.

enum class Kind
{
	App, Frame, Button, Edit, Static, Dialog, PixelEdit, ColorPicker, ToolBar, StatusBar, ReBar,
	Blank, ShortcutMenu, Menu, MenuBar, Icon, ColLayouter, RowLayouter, LayouterCol, LayouterRow,
	LayouterCell,
};

struct Object
{
	explicit Object(Kind k);
	virtual ~Object();
	Kind kind;
};

// The object when p is a live object of kind k (or of any window kind for isWindowKind), else null.
Object *findObject(const void *p);
template <class T> T *objectAs(const void *p, Kind k)
{
	Object *o = findObject(p);
	return (o && o->kind == k) ? static_cast<T *>(o) : nullptr;
}
bool isWindowKind(Kind k);

// A window object: the implementation object of a control, a dialog or the main frame, and the
// window it creates. hWnd stays null until the window exists.
struct Wnd : Object
{
	explicit Wnd(Kind k);
	~Wnd() override;

	HANDLE hWnd = nullptr;
	Wnd *parent = nullptr;
	std::vector<Wnd *> children;     // in creation order
	uint32_t id = 0;
	uint32_t style = 0;
	uint32_t exStyle = 0;
	std::u16string text;
	RECT rect {0, 0, 0, 0};          // in the parent's client coordinates
	SIZE minSize {0, 0};
	std::u16string fontFace;
	int32_t fontSize = 0, fontWeight = 0;
	WNDPROCFN prepended = nullptr;   // C# procedure that runs before the own handling
	WNDPROCFN subclass = nullptr;    // procedure installed with SetWindowLongW(GWL_WNDPROC)
	bool dirty = false;              // invalidated, WM_PAINT pending
	bool deleteWithWindow = true;    // controls die with their window; frames and dialogs do not

	// The window's own handling (what its class does); the base gives DefWindowProc behaviour.
	virtual int32_t classProc(uint32_t uiMsg, uint32_t wParam, int32_t lParam);
	// Lines that `show` prints for this window (nothing by default).
	virtual void describe(std::vector<std::string> &lines);
	// A user action aimed at this window: verb is `click`, `rclick`, `type`, `pixel`, `color`,
	// `color2`; args are the words after the verb (for `type`, args[1] is the whole text).
	// Returns false when the window does not take that action.
	virtual bool input(const std::string &verb, const std::vector<std::string> &args);
	// Whether `click ID` may pick this window when several share the ID (group boxes do not).
	virtual bool clickable() const { return true; }
	// Called after the text was set from outside (SetWindowTextW, CWnd_SetText).
	virtual void textChanged() {}
	// Order of this window in `show` (lower first).
	virtual int showOrder() const { return 100; }
	// Moves and sizes the window (the layouters call this); sends WM_SIZE.
	void place(const RECT &rc);
	bool enabled() const { return (style & WS_DISABLED) == 0; }
};

// Creates the window of w as a child of parent (null for a top-level window): gives it a handle,
// links it and sends WM_NCCREATE and WM_CREATE. Returns the handle.
HANDLE createWindow(Wnd *w, Wnd *parent, uint32_t id, uint32_t style, const std::u16string &text,
	const RECT &rc);
// Destroys the window and its children (WM_DESTROY, children, WM_NCDESTROY); objects with
// deleteWithWindow are deleted. False when hWnd is not a window.
bool destroyWindow(HANDLE hWnd);
// Destroys w's window (if any) and deletes w; false when w is null. For the Destruct exports.
bool destructWnd(Wnd *w);
Wnd *wndFromHandle(HANDLE hWnd);

int32_t sendMessage(HANDLE hWnd, uint32_t uiMsg, uint32_t wParam, int32_t lParam);
void postMessage(HANDLE hWnd, uint32_t uiMsg, uint32_t wParam, int32_t lParam);
// Send WM_NOTIFY to w's parent: wParam = w's ID, lParam = an NMHDR (or a NOTIFYFROMPIXELEDIT
// with col and row) below 2 GiB, filled with w's handle, ID and the code.
int32_t notifyParent(Wnd *w, uint32_t code);
int32_t notifyParentPixel(Wnd *w, uint32_t code, int32_t col, int32_t row);
// Sends WM_COMMAND (MAKEWPARAM(id, notifyCode), hWnd of w) to w's parent.
int32_t commandToParent(Wnd *w, uint32_t notifyCode = 0);
void invalidate(HANDLE hWnd);
// Delivers posted messages and pending WM_PAINTs; false once a quit was posted.
bool pumpMessages();

// Finds the first window with that ID below scope (scope itself excluded); prefers clickable ones.
Wnd *findById(Wnd *scope, uint32_t id);
Wnd *findFirstOfKind(Wnd *scope, Kind k);          // first window of that kind below scope
Wnd *modalScope();                                   // the dialog that reads input now, or null
void setModalScope(Wnd *dialog);                     // a modal dialog sets itself, then null

// ---------------------------------------------------------------------------------------------
// Standard output and input.

void out(const std::string &line);                  // one line, flushed
bool readInput(std::string &line);                   // next input line; false at end of input
enum class LineResult { Handled, Close };
// Handles one action line. scope is the main frame or the modal dialog that reads it; actions
// outside it are refused with a printed line.
LineResult handleLine(const std::string &line, Wnd *scope);
void showScope(Wnd *scope);                          // what `show` prints

std::string utf8(const std::u16string &s);
std::string utf8(const char16_t *s);
std::u16string utf16(const std::string &s);
std::u16string str16(const char16_t *s);             // null gives ""
char16_t *coString(const std::u16string &s);         // malloc'ed copy for a returned string
char *coString8(const std::string &s);
void *lowAlloc(size_t n);                            // zeroed memory below 2 GiB (for lParam)
std::string hex6(uint32_t rgb);                      // 0xRRGGBB as "RRGGBB"
// A COLORREF (0x00BBGGRR) as 0x00RRGGBB and back: red and blue trade places.
inline uint32_t swapRB(uint32_t c) { return (c & 0xFF) << 16 | (c & 0xFF00) | (c >> 16 & 0xFF); }
std::string quoted(const std::u16string &s);         // "text" with \t, \n, \" escaped

// ---------------------------------------------------------------------------------------------
// Handles of GDI and USER objects that are not windows: icons, bitmaps, pens, DCs, brushes,
// accelerator tables, menus. Handles are small numbers.

enum class GdiKind { Icon, Bitmap, Pen, DC, Brush, Accel, Menu, GLContext };
struct GdiObj
{
	explicit GdiObj(GdiKind k) : kind(k) {}
	virtual ~GdiObj() {}
	GdiKind kind;
};
HANDLE gdiAdd(GdiObj *o);
GdiObj *gdiGet(HANDLE h);
template <class T> T *gdiAs(HANDLE h, GdiKind k)
{
	GdiObj *o = gdiGet(h);
	return (o && o->kind == k) ? static_cast<T *>(o) : nullptr;
}
bool gdiDelete(HANDLE h, GdiKind k);

// An icon (GdiKind::Icon) or a bitmap (GdiKind::Bitmap): pixels 0xAARRGGBB, rows top-down.
struct Picture : GdiObj
{
	explicit Picture(GdiKind k) : GdiObj(k) {}
	int32_t width = 0, height = 0;
	uint16_t bitCount = 32;
	std::vector<uint32_t> pixels;
	std::vector<uint8_t> mask;       // 1 = transparent, one byte a pixel; empty = all opaque
};

// ---------------------------------------------------------------------------------------------
// Icon images (image.cpp): pixel access on an ICONIMAGEEX. Rows and columns count from the top
// left. value is a palette index for palette images and 0x00RRGGBB for 24 and 32 bits.

int imageColorCount(const ICONIMAGEEX *img);         // 2, 16, 256, or 0 for full color
uint32_t imageRowBytes(int32_t width, uint16_t bitCount);
bool imageGetPixel(const ICONIMAGEEX *img, int32_t col, int32_t row, uint32_t &value, bool &mask);
bool imageSetPixel(ICONIMAGEEX *img, int32_t col, int32_t row, uint32_t value, bool mask);
uint32_t imagePaletteRGB(const ICONIMAGEEX *img, uint32_t index);   // 0x00RRGGBB
int imageNearestIndex(const ICONIMAGEEX *img, uint32_t rgb);        // palette index nearest rgb
// A new image of that size and color count (16, 256, 0 = 32 bit): all index 0 / black, opaque,
// with the standard palette. Free it with imageFree.
ICONIMAGEEX *imageCreate(int32_t width, int32_t height, int colors);
ICONIMAGEEX *imageCopy(const ICONIMAGEEX *img);
void imageFree(ICONIMAGEEX *img);                    // also frees its undo and redo chains
void undoChainFree(void *chain);                     // pixeledit.cpp: frees an undo/redo chain

// Layouters (layout.cpp): places the windows of a layouter registered with a frame within area.
void layoutPlace(Object *layouter, const RECT &area);
