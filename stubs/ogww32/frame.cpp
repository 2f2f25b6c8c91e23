// STAND-IN, not the real library: the main frame, application, menus, tool bar, status bar,
// rebar, the CWnd_* exports with the common dialogs, and the user32/gdi32/kernel32/comctl32
// basics of the headless replacement (see core.h).
#include "core.h"

#include <sys/utsname.h>
#include <unistd.h>
#include <algorithm>
#include <utility>
#include <cstdio>
#include <cstdlib>
#include <cstring>

void postQuit(bool on = true);

static const uint32_t TPM_RETURNCMD = 0x0100;

// ---------------------------------------------------------------------------------------------
// Menus: an HMENU is a handle of a MenuData.

struct MenuItem
{
	uint32_t id = 0;
	std::u16string text;
	bool separator = false;
	HANDLE popup = nullptr;
	uint32_t state = 0;            // MF_GRAYED, MF_DISABLED, MF_CHECKED, MF_OWNERDRAW
	HANDLE hIcon = nullptr, hDisabledIcon = nullptr, hBmpUnchecked = nullptr, hBmpChecked = nullptr;
};

struct MenuData : GdiObj
{
	MenuData() : GdiObj(GdiKind::Menu) {}
	std::vector<MenuItem> items;
};

static HANDLE newMenu() { return gdiAdd(new MenuData()); }
static MenuData *menuData(HANDLE h) { return gdiAs<MenuData>(h, GdiKind::Menu); }

// The command item with that ID in the menu or its popups.
static MenuItem *menuItem(HANDLE hMenu, uint32_t id)
{
	MenuData *m = menuData(hMenu);
	if (!m)
		return nullptr;
	for (auto &it : m->items)
	{
		if (it.popup)
		{
			if (MenuItem *sub = menuItem(it.popup, id))
				return sub;
		}
		else if (!it.separator && it.id == id)
			return &it;
	}
	return nullptr;
}

static void menuFree(HANDLE hMenu)
{
	if (MenuData *m = menuData(hMenu))
	{
		for (auto &it : m->items)
			if (it.popup)
				menuFree(it.popup);
		gdiDelete(hMenu, GdiKind::Menu);
	}
}

static BOOL menuAppend(HANDLE hMenu, uint32_t id, const char16_t *text, HANDLE popup, bool separator)
{
	MenuData *m = menuData(hMenu);
	if (!m || (popup && !menuData(popup)))
		return false;
	MenuItem it;
	it.id = id;
	it.text = str16(text);
	it.popup = popup;
	it.separator = separator;
	m->items.push_back(it);
	return true;
}

static int32_t menuEnable(HANDLE hMenu, uint32_t id, uint32_t flags)
{
	MenuItem *it = menuItem(hMenu, id);
	if (!it)
		return -1;
	int32_t old = it->state & (MF_GRAYED | MF_DISABLED);
	it->state = (it->state & ~(MF_GRAYED | MF_DISABLED)) | (flags & (MF_GRAYED | MF_DISABLED));
	return old;
}

static BOOL menuCheck(HANDLE hMenu, uint32_t id, BOOL bChecked)
{
	MenuItem *it = menuItem(hMenu, id);
	if (!it)
		return false;
	it->state = bChecked ? (it->state | MF_CHECKED) : (it->state & ~MF_CHECKED);
	return true;
}

static std::string itemLine(const MenuItem &it)
{
	if (it.separator)
		return "---";
	std::string s = std::to_string(it.id) + " " + quoted(it.text);
	if (it.state & MF_GRAYED)
		s += " grayed";
	if (it.state & MF_DISABLED)
		s += " disabled";
	if (it.state & MF_CHECKED)
		s += " checked";
	return s;
}

static void menuDescribe(HANDLE hMenu, const std::string &indent, std::vector<std::string> &lines)
{
	MenuData *m = menuData(hMenu);
	if (!m)
		return;
	for (auto &it : m->items)
		if (it.popup)
		{
			lines.push_back(indent + "menu " + quoted(it.text));
			menuDescribe(it.popup, indent + "  ", lines);
		}
		else
			lines.push_back(indent + (indent.empty() ? "menu " : "") + itemLine(it));
}

// ---------------------------------------------------------------------------------------------
// Frame, tool bar, status bar, rebar

struct ToolButton
{
	uint32_t id;
	uint8_t state;
	uint16_t style;
	std::u16string text, tip;
	HANDLE hImage, hMask;
};

static HANDLE copyPicture(HANDLE h)
{
	Picture *p = gdiAs<Picture>(h, GdiKind::Bitmap);
	return p ? gdiAdd(new Picture(*p)) : nullptr;
}

struct ToolBar : Wnd
{
	ToolBar() : Wnd(Kind::ToolBar) {}
	~ToolBar() override
	{
		for (auto &b : buttons)
			gdiDelete(b.hImage, GdiKind::Bitmap), gdiDelete(b.hMask, GdiKind::Bitmap);
	}
	std::vector<ToolButton> buttons;
	uint32_t bitmapSize = 16;
	int showOrder() const override { return 10; }
	ToolButton *button(uint32_t id)
	{
		for (auto &b : buttons)
			if (!(b.style & 1) && b.id == id)
				return &b;
		return nullptr;
	}
	int32_t classProc(uint32_t uiMsg, uint32_t wParam, int32_t lParam) override
	{
		if (uiMsg == TB_ENABLEBUTTON || uiMsg == TB_CHECKBUTTON)
		{
			ToolButton *b = button(wParam);
			if (!b)
				return false;
			uint8_t bit = uiMsg == TB_ENABLEBUTTON ? 0x04 : 0x01;
			b->state = lParam ? (b->state | bit) : (b->state & ~bit);
			return true;
		}
		return Wnd::classProc(uiMsg, wParam, lParam);
	}
	void describe(std::vector<std::string> &lines) override
	{
		std::string s = "toolbar:";
		for (auto &b : buttons)
		{
			if (b.style & 1)
			{
				s += " |";
				continue;
			}
			s += " " + std::to_string(b.id);
			if (!(b.state & 0x04))
				s += ":disabled";
			if (b.state & 0x01)
				s += ":checked";
		}
		lines.push_back(s);
	}
};

struct StatusBar : Wnd
{
	StatusBar() : Wnd(Kind::StatusBar) {}
	std::vector<std::u16string> parts;
	std::vector<float> widths;
	int showOrder() const override { return 20; }
	void describe(std::vector<std::string> &lines) override
	{
		std::string s = "status:";
		for (size_t i = 0; i < parts.size(); i++)
			s += (i ? " | " : " ") + quoted(parts[i]);
		lines.push_back(s);
	}
};

struct ReBar : Wnd
{
	ReBar() : Wnd(Kind::ReBar) {}
	ToolBar *toolBar = nullptr;
	int showOrder() const override { return 5; }
};

struct AccelTable : GdiObj
{
	AccelTable() : GdiObj(GdiKind::Accel) {}
	struct Entry { uint8_t fVirt, pad; uint16_t key, cmd; };
	std::vector<Entry> entries;
};

struct MenuBar;

struct Frame : Wnd
{
	Frame() : Wnd(Kind::Frame) { deleteWithWindow = false; }
	~Frame() override;
	uint32_t bgColor = 0;
	std::u16string baseTitle;
	MenuBar *menuBar = nullptr;
	HANDLE hMenuBar = nullptr;
	bool menuApplied = false;
	ToolBar *toolBar = nullptr;
	StatusBar *statusBar = nullptr;
	ReBar *reBar = nullptr;
	Object *layouter = nullptr;
	Wnd *mainContent = nullptr;
	HANDLE hAccel = nullptr, hIconSmall = nullptr, hIconBig = nullptr;
	int32_t classProc(uint32_t uiMsg, uint32_t wParam, int32_t lParam) override;
};

// A menu object handed to C#: a menu, the menu bar or a shortcut menu, each with its HMENU.
struct MenuHolder : Object
{
	using Object::Object;
	HANDLE hMenu = newMenu();
};

struct MenuBar : MenuHolder
{
	MenuBar() : MenuHolder(Kind::MenuBar) {}
};

struct ShortcutMenu : MenuHolder
{
	ShortcutMenu() : MenuHolder(Kind::ShortcutMenu) {}
	~ShortcutMenu() override { menuFree(hMenu); }
	Object *receiver = nullptr;
};

static HANDLE hMenuOf(void *p, Kind k)
{
	MenuHolder *m = objectAs<MenuHolder>(p, k);
	return m ? m->hMenu : nullptr;
}

Frame::~Frame()
{
	if (hWnd)
		destroyWindow(hWnd);
	delete (MenuBar *)findObject(menuBar);
	menuFree(hMenuBar);
	gdiDelete(hAccel, GdiKind::Accel);
}

static int32_t g_exitCode = 0;

int32_t Frame::classProc(uint32_t uiMsg, uint32_t wParam, int32_t lParam)
{
	if (uiMsg == WM_SIZE)
	{
		RECT area {0, 0, (int32_t)(lParam & 0xFFFF), (int32_t)((uint32_t)lParam >> 16)};
		if (toolBar && findObject(toolBar))
			toolBar->place({0, 0, area.right, 26}), area.top = 26;
		if (reBar && findObject(reBar))
			reBar->place({0, 0, area.right, 30}), area.top = 30;
		if (statusBar && findObject(statusBar))
			statusBar->place({0, area.bottom - 22, area.right, area.bottom}), area.bottom -= 22;
		if (area.bottom < area.top)
			area.bottom = area.top;
		if (layouter && findObject(layouter))
			layoutPlace(layouter, area);
		if (mainContent && findObject(mainContent))
			mainContent->place(area);
		return 0;
	}
	if (uiMsg == WM_DESTROY)
	{
		g_exitCode = 0;
		postQuit();
		return 0;
	}
	return Wnd::classProc(uiMsg, wParam, lParam);
}

static Frame *frameOf(void *p) { return objectAs<Frame>(p, Kind::Frame); }

static ToolBar *frameToolBar(Frame *f)
{
	if (f->toolBar && findObject(f->toolBar))
		return f->toolBar;
	if (f->reBar && findObject(f->reBar) && findObject(f->reBar->toolBar))
		return f->reBar->toolBar;
	return nullptr;
}

void frameDescribe(Wnd *w, std::vector<std::string> &lines)
{
	Frame *f = (Frame *)w;
	lines.push_back("title: " + utf8(f->text));
	if (f->menuApplied)
		menuDescribe(f->hMenuBar, "", lines);
}

bool frameMenuCommand(Wnd *w, uint32_t id, bool fromKey, const std::string &what)
{
	Frame *f = (Frame *)w;
	MenuItem *it = f->menuApplied ? menuItem(f->hMenuBar, id) : nullptr;
	if (!it)
	{
		if (fromKey)
			return true;
		out("refused: " + what + ": no such menu item");
		return false;
	}
	if (it->state & (MF_GRAYED | MF_DISABLED))
	{
		out("refused: " + what + ": menu item " + std::to_string(id) +
			((it->state & MF_GRAYED) ? " is grayed" : " is disabled"));
		return false;
	}
	return true;
}

bool frameToolCommand(Wnd *w, uint32_t id)
{
	ToolBar *tb = frameToolBar((Frame *)w);
	ToolButton *b = tb ? tb->button(id) : nullptr;
	if (!b)
		out("refused: tool " + std::to_string(id) + ": no such button");
	else if (!(b->state & 0x04))
		out("refused: tool " + std::to_string(id) + " is disabled");
	else
	{
		postMessage(w->hWnd, WM_COMMAND, id, (int32_t)(intptr_t)tb->hWnd);
		return true;
	}
	return false;
}

bool frameKey(Wnd *w, const std::string &chord)
{
	Frame *f = (Frame *)w;
	uint8_t mods = 0x01;   // FVIRTKEY
	std::string key = chord;
	for (;;)
	{
		size_t plus = key.find('+', 1);
		if (plus == std::string::npos)
			break;
		std::string mod = key.substr(0, plus);
		mods |= mod == "Ctrl" ? 0x08 : mod == "Shift" ? 0x04 : mod == "Alt" ? 0x10 : 0;
		key = key.substr(plus + 1);
	}
	uint16_t vk = key == "+" ? 0xBB : key == "-" ? 0xBD : 0;
	if (key.size() == 1 && isalnum((unsigned char)key[0]))
		vk = (uint16_t)toupper((unsigned char)key[0]);
	AccelTable *t = gdiAs<AccelTable>(f->hAccel, GdiKind::Accel);
	if (t && vk)
		for (auto &e : t->entries)
			if (e.key == vk && (e.fVirt & 0x1D) == mods)
			{
				if (frameMenuCommand(f, e.cmd, true, "key " + chord))
					postMessage(f->hWnd, WM_COMMAND, 0x10000 | e.cmd, 0);
				return true;
			}
	out("refused: key " + chord + ": no accelerator");
	return false;
}

// ---------------------------------------------------------------------------------------------
// CApp, CSystemInfo, CLoggingHelper

struct App : Object
{
	App() : Object(Kind::App) {}
	HANDLE hInstance = nullptr;
};

OG_API void *CApp_Construct(HANDLE hInstance)
{
	App *a = new App();
	a->hInstance = hInstance;
	return a;
}
OG_API BOOL CApp_CheckType(void *p) { return objectAs<App>(p, Kind::App) != nullptr; }
OG_API BOOL CApp_Destruct(void *p)
{
	App *a = objectAs<App>(p, Kind::App);
	delete a;
	return a != nullptr;
}
OG_API HANDLE CApp_GetHInstance(void *p)
{
	App *a = objectAs<App>(p, Kind::App);
	return a ? a->hInstance : nullptr;
}

OG_API char16_t *CSystemInfo_GetCoVersion() { return coString(u"0.6.0-standin"); }

OG_API float CSystemInfo_GetOsVersion()
{
	struct utsname u;
	int major = 0, minor = 0;
	if (uname(&u) == 0)
		sscanf(u.release, "%d.%d", &major, &minor);
	return (float)major + (float)minor / (minor < 10 ? 10.0f : minor < 100 ? 100.0f : 1000.0f);
}

static const char *const kDebugLevels[] = {"none", "error", "warning", "info", "debug"};
static int32_t g_debugLevel = 1;

OG_API BOOL CLoggingHelper_SetDebugLevel(int32_t nLevel)
{
	if (nLevel < 0 || nLevel > 4)
		return false;
	g_debugLevel = nLevel;
	return true;
}
OG_API int32_t CLoggingHelper_GetDebugLevel() { return g_debugLevel; }
OG_API char *CLoggingHelper_GetCoDebugLevelName() { return coString8(kDebugLevels[g_debugLevel]); }

// ---------------------------------------------------------------------------------------------
// CMainFrame

OG_API void *CMainFrame_Construct(uint32_t crBgColor)
{
	Frame *f = new Frame();
	f->bgColor = crBgColor;
	return f;
}
OG_API BOOL CMainFrame_CheckType(void *p) { return frameOf(p) != nullptr; }
OG_API BOOL CMainFrame_Destruct(void *p)
{
	Frame *f = frameOf(p);
	delete f;
	return f != nullptr;
}

OG_API HANDLE CMainFrame_Show(void *p, const char16_t *wszClass, const char16_t *wszTitle,
	SIZE size, HANDLE hIconSmall, HANDLE hIconBig, int32_t nCmdShow)
{
	Frame *f = frameOf(p);
	if (!f || f->hWnd)
		return nullptr;
	f->baseTitle = str16(wszTitle);
	f->hIconSmall = hIconSmall;
	f->hIconBig = hIconBig;
	HANDLE h = createWindow(f, nullptr, 0, WS_VISIBLE, f->baseTitle, {0, 0, size.cx, size.cy});
	if (wndFromHandle(h))
		f->place({0, 0, size.cx, size.cy});
	return wndFromHandle(h) ? h : nullptr;
}

OG_API int32_t CMainFrame_Run(void *p, WNDPROCFN lpfnIdle)
{
	Frame *f = frameOf(p);
	if (!f || !f->hWnd)
		return -1;
	postQuit(false);   // a quit posted while no loop ran (a frame destroyed before) ends no new loop
	std::string line;
	bool eof = false;
	while (pumpMessages() && f->hWnd && !eof)
	{
		if (lpfnIdle)
		{
			lpfnIdle(f->hWnd, 0, 0, 0);
			if (!pumpMessages() || !f->hWnd)
				break;
		}
		if (!readInput(line))
		{
			eof = true;
			sendMessage(f->hWnd, WM_CLOSE, 0, 0);
		}
		else
			handleLine(line, f);
	}
	pumpMessages();
	return g_exitCode;
}

OG_API void CMainFrame_PostQuitMessage(int32_t iExitCode)
{
	g_exitCode = iExitCode;
	postQuit();
}

OG_API void CMainFrame_Sleep(uint32_t dwMilliseconds) { usleep(dwMilliseconds * 1000); }

static void setFileTitle(Frame *f, const char16_t *wszPath)
{
	std::u16string path = str16(wszPath);
	size_t sep = path.find_last_of(u"/\\");
	f->text = f->baseTitle + u" - " + (sep == std::u16string::npos ? path : path.substr(sep + 1));
}

OG_API void CMainFrame_SetFileNameToWindowTitle(void *p, const char16_t *wszPath)
{
	if (Frame *f = frameOf(p))
		setFileTitle(f, wszPath);
}
OG_API void CMainFrame_SetFileNameToWindowTitleForHWnd(HANDLE hWnd, const char16_t *wszPath)
{
	Wnd *w = wndFromHandle(hWnd);
	if (w && w->kind == Kind::Frame)
		setFileTitle((Frame *)w, wszPath);
}

OG_API void CMainFrame_SetIcon(void *p, HANDLE hIconSmall, HANDLE hIconBig)
{
	if (Frame *f = frameOf(p))
		f->hIconSmall = hIconSmall, f->hIconBig = hIconBig;
}
OG_API void CMainFrame_SetIconForHwnd(HANDLE hWnd, HANDLE hIconSmall, HANDLE hIconBig)
{
	Wnd *w = wndFromHandle(hWnd);
	if (w && w->kind == Kind::Frame)
		CMainFrame_SetIcon(w, hIconSmall, hIconBig);
}

OG_API void *CMainFrame_MenuBarCreateAndRegister(void *p)
{
	Frame *f = frameOf(p);
	if (!f || f->menuBar)
		return nullptr;
	f->menuBar = new MenuBar();
	f->hMenuBar = f->menuBar->hMenu;
	return f->menuBar;
}
OG_API void *CMainFrame_GetMenuBar(void *p)
{
	Frame *f = frameOf(p);
	return f && findObject(f->menuBar) ? f->menuBar : nullptr;
}
OG_API BOOL CMainFrame_MenuBarApplyForHwnd(void *p, HANDLE hWnd)
{
	Frame *f = frameOf(p);
	if (!f || !f->hMenuBar || wndFromHandle(hWnd) != f)
		return false;
	f->menuApplied = true;
	return true;
}

OG_API void *CMainFrame_StatusBarCreateRegisterAndApply(void *p, HANDLE hWndParent, int32_t iId,
	int32_t nParts, float *pfWidths)
{
	Frame *f = frameOf(p);
	Wnd *parent = wndFromHandle(hWndParent);
	if (!f || !parent || nParts <= 0)
		return nullptr;
	StatusBar *s = new StatusBar();
	s->parts.resize(nParts);
	s->widths.assign(pfWidths, pfWidths + (pfWidths ? nParts : 0));
	createWindow(s, parent, iId, WS_CHILD | WS_VISIBLE, u"", {0, 0, 0, 0});
	return f->statusBar = s;
}

static ToolBar *newToolBar(Wnd *parent, uint32_t id, uint32_t bitmapSize)
{
	ToolBar *t = new ToolBar();
	t->bitmapSize = bitmapSize;
	createWindow(t, parent, id, WS_CHILD, u"", {0, 0, 0, 0});
	return t;
}

OG_API void *CMainFrame_ToolBarCreateRegisterAndApply(void *p, HANDLE hWndParent, uint32_t id,
	uint32_t bitmapSize, uint16_t wCount)
{
	Frame *f = frameOf(p);
	Wnd *parent = wndFromHandle(hWndParent);
	if (!f || !parent)
		return nullptr;
	return f->toolBar = newToolBar(parent, id, bitmapSize);
}

OG_API void *CMainFrame_ReBarCreateRegisterAndApply(void *p, HANDLE hWndParent, uint32_t id,
	uint32_t bitmapSize, uint16_t wCount)
{
	Frame *f = frameOf(p);
	Wnd *parent = wndFromHandle(hWndParent);
	if (!f || !parent)
		return nullptr;
	ReBar *r = new ReBar();
	createWindow(r, parent, 0, WS_CHILD, u"", {0, 0, 0, 0});
	r->toolBar = newToolBar(r, id, bitmapSize);
	return f->reBar = r;
}

OG_API void *CMainFrame_GetStatusBar(void *p)
{
	Frame *f = frameOf(p);
	return f && findObject(f->statusBar) ? f->statusBar : nullptr;
}
OG_API void *CMainFrame_GetToolBar(void *p)
{
	Frame *f = frameOf(p);
	return f && findObject(f->toolBar) ? f->toolBar : nullptr;
}
OG_API void *CMainFrame_GetReBar(void *p)
{
	Frame *f = frameOf(p);
	return f && findObject(f->reBar) ? f->reBar : nullptr;
}
OG_API HANDLE CMainFrame_HToolBar(void *p)
{
	Frame *f = frameOf(p);
	ToolBar *t = f ? frameToolBar(f) : nullptr;
	return t ? t->hWnd : nullptr;
}

OG_API HANDLE CMainFrame_CreateAcceleratorTable(void *p, const uint8_t *pAccel, int32_t nCount)
{
	if (!frameOf(p) || !pAccel || nCount <= 0)
		return nullptr;
	AccelTable *t = new AccelTable();
	t->entries.resize(nCount);
	memcpy(t->entries.data(), pAccel, nCount * sizeof(AccelTable::Entry));
	return gdiAdd(t);
}
OG_API HANDLE CMainFrame_SetAcceleratorTable(void *p, HANDLE hAccel)
{
	Frame *f = frameOf(p);
	if (!f)
		return nullptr;
	return std::exchange(f->hAccel, hAccel);
}
OG_API HANDLE CMainFrame_GetAcceleratorTable(void *p)
{
	Frame *f = frameOf(p);
	return f ? f->hAccel : nullptr;
}

OG_API BOOL CMainFrame_LayouterRegister(void *p, void *pLayouter)
{
	Frame *f = frameOf(p);
	if (!f || !findObject(pLayouter))
		return false;
	f->layouter = findObject(pLayouter);
	return true;
}
OG_API void *CMainFrame_LayouterUnregister(void *p)
{
	Frame *f = frameOf(p);
	if (!f)
		return nullptr;
	void *old = f->layouter;
	f->layouter = nullptr;
	return old;
}
OG_API BOOL CMainFrame_MainContentRegister(void *p, void *pContent)
{
	Frame *f = frameOf(p);
	Object *o = findObject(pContent);
	if (!f || !o || !isWindowKind(o->kind))
		return false;
	f->mainContent = (Wnd *)o;
	if (f->hWnd)
		f->place(f->rect);
	return true;
}
OG_API void *CMainFrame_MainContentUnregister(void *p)
{
	Frame *f = frameOf(p);
	if (!f)
		return nullptr;
	void *old = f->mainContent;
	f->mainContent = nullptr;
	return old;
}

OG_API HANDLE CMainFrame_PrepareMenuItemBitmapFromIcon(void *p, HANDLE hIcon, int32_t nPadX,
	int32_t nPadY, uint32_t crTransparent)
{
	Picture *icon = gdiAs<Picture>(hIcon, GdiKind::Icon);
	if (!frameOf(p) || !icon || nPadX < 0 || nPadY < 0)
		return nullptr;
	Picture *bmp = new Picture(GdiKind::Bitmap);
	bmp->width = icon->width + 2 * nPadX;
	bmp->height = icon->height + 2 * nPadY;
	uint32_t clear = 0xFF000000 | swapRB(crTransparent);
	bmp->pixels.assign((size_t)bmp->width * bmp->height, clear);
	for (int32_t y = 0; y < icon->height; y++)
		for (int32_t x = 0; x < icon->width; x++)
		{
			size_t i = (size_t)y * icon->width + x;
			if (icon->mask.empty() || !icon->mask[i])
				bmp->pixels[(size_t)(y + nPadY) * bmp->width + x + nPadX] = icon->pixels[i] | 0xFF000000;
		}
	return gdiAdd(bmp);
}

// ---------------------------------------------------------------------------------------------
// CMenu, CMenuBar, CShortcutMenu

OG_API void *CMenu_Construct(void *pFrame)
{
	return frameOf(pFrame) ? new MenuHolder(Kind::Menu) : nullptr;
}
OG_API BOOL CMenu_CheckType(void *p) { return hMenuOf(p, Kind::Menu) != nullptr; }
OG_API BOOL CMenu_DestructWeak(void *p)
{
	MenuHolder *m = objectAs<MenuHolder>(p, Kind::Menu);
	delete m;
	return m != nullptr;
}
OG_API HANDLE CMenu_GetHMenu(void *p) { return hMenuOf(p, Kind::Menu); }
OG_API BOOL CMenu_AppendMenuEntry(void *p, uint32_t id, const char16_t *text)
{
	return menuAppend(hMenuOf(p, Kind::Menu), id, text, nullptr, false);
}
OG_API BOOL CMenu_AppendMenuPopup(void *p, HANDLE hMenu, const char16_t *text)
{
	return hMenu != hMenuOf(p, Kind::Menu) && menuAppend(hMenuOf(p, Kind::Menu), 0, text, hMenu, false);
}
OG_API BOOL CMenu_AppendMenuSeparator(void *p) { return menuAppend(hMenuOf(p, Kind::Menu), 0, nullptr, nullptr, true); }
OG_API BOOL CMenu_CheckMenuItem(void *p, uint32_t id, BOOL bChecked) { return menuCheck(hMenuOf(p, Kind::Menu), id, bChecked); }
OG_API int32_t CMenu_EnableMenuItem(void *p, uint32_t id, uint32_t flags) { return menuEnable(hMenuOf(p, Kind::Menu), id, flags); }
OG_API BOOL CMenu_SetMenuItemIcon(void *p, uint32_t id, HANDLE hIcon, HANDLE hDisabledIcon)
{
	MenuItem *it = menuItem(hMenuOf(p, Kind::Menu), id);
	if (it)
		it->hIcon = hIcon, it->hDisabledIcon = hDisabledIcon;
	return it != nullptr;
}
OG_API BOOL CMenu_SetMenuItemBitmaps(void *p, uint32_t id, HANDLE hUnchecked, HANDLE hChecked)
{
	MenuItem *it = menuItem(hMenuOf(p, Kind::Menu), id);
	if (it)
		it->hBmpUnchecked = hUnchecked, it->hBmpChecked = hChecked;
	return it != nullptr;
}
OG_API BOOL CMenu_ModifyMenuEntryToOwnerdraw(void *p, uint32_t id)
{
	MenuItem *it = menuItem(hMenuOf(p, Kind::Menu), id);
	if (it)
		it->state |= MF_OWNERDRAW;
	return it != nullptr;
}

OG_API BOOL CMenuBar_CheckType(void *p) { return hMenuOf(p, Kind::MenuBar) != nullptr; }
OG_API BOOL CMenuBar_DestructWeak(void *p) { return hMenuOf(p, Kind::MenuBar) != nullptr; }
OG_API HANDLE CMenuBar_GetHMenuBar(void *p) { return hMenuOf(p, Kind::MenuBar); }
OG_API BOOL CMenuBar_AppendEntry(void *p, uint32_t id, const char16_t *text)
{
	return menuAppend(hMenuOf(p, Kind::MenuBar), id, text, nullptr, false);
}
OG_API BOOL CMenuBar_AppendMenu(void *p, HANDLE hMenu, const char16_t *text)
{
	return menuAppend(hMenuOf(p, Kind::MenuBar), 0, text, hMenu, false);
}
OG_API int32_t CMenuBar_EnableMenuItem(void *p, uint32_t id, uint32_t flags) { return menuEnable(hMenuOf(p, Kind::MenuBar), id, flags); }

OG_API void *CShortcutMenu_CreateShortcutMenu(void *pReceiver)
{
	Object *o = findObject(pReceiver);
	if (!o || !isWindowKind(o->kind))
		return nullptr;
	ShortcutMenu *m = new ShortcutMenu();
	m->receiver = o;
	return m;
}
OG_API BOOL CShortcutMenu_CheckType(void *p) { return hMenuOf(p, Kind::ShortcutMenu) != nullptr; }
OG_API BOOL CShortcutMenu_Destruct(void *p)
{
	ShortcutMenu *m = objectAs<ShortcutMenu>(p, Kind::ShortcutMenu);
	delete m;
	return m != nullptr;
}
OG_API HANDLE CShortcutMenu_GetHShortcutMenu(void *p) { return hMenuOf(p, Kind::ShortcutMenu); }
OG_API BOOL CShortcutMenu_AppendMenuEntry(void *p, uint32_t id, const char16_t *text)
{
	return menuAppend(hMenuOf(p, Kind::ShortcutMenu), id, text, nullptr, false);
}
OG_API BOOL CShortcutMenu_AppendMenuPopup(void *p, HANDLE hMenu, const char16_t *text)
{
	return menuAppend(hMenuOf(p, Kind::ShortcutMenu), 0, text, hMenu, false);
}
OG_API BOOL CShortcutMenu_AppendMenuSeparator(void *p) { return menuAppend(hMenuOf(p, Kind::ShortcutMenu), 0, nullptr, nullptr, true); }
OG_API BOOL CShortcutMenu_CheckMenuItem(void *p, uint32_t id, BOOL bChecked) { return menuCheck(hMenuOf(p, Kind::ShortcutMenu), id, bChecked); }
OG_API int32_t CShortcutMenu_EnableMenuItem(void *p, uint32_t id, uint32_t flags) { return menuEnable(hMenuOf(p, Kind::ShortcutMenu), id, flags); }

// Prints the menu and reads the chosen item ID (or `cancel`) from the next line.
OG_API uint32_t CShortcutMenu_Track(void *p, uint32_t uiFlags, POINT pt)
{
	ShortcutMenu *m = objectAs<ShortcutMenu>(p, Kind::ShortcutMenu);
	if (!m)
		return 0;
	std::vector<std::string> lines;
	menuDescribe(m->hMenu, "  ", lines);
	out("shortcut menu:");
	for (auto &l : lines)
		out(l);
	std::string line;
	if (!readInput(line) || line == "cancel")
		return 0;
	char *end = nullptr;
	uint32_t id = (uint32_t)strtoul(line.c_str(), &end, 10);
	MenuItem *it = *end ? nullptr : menuItem(m->hMenu, id);
	if (!it || (it->state & (MF_GRAYED | MF_DISABLED)))
	{
		out("refused: " + line + (it ? ": menu item is grayed" : ": no such menu item"));
		return 0;
	}
	Wnd *receiver = findObject(m->receiver) ? (Wnd *)m->receiver : nullptr;
	if (!(uiFlags & TPM_RETURNCMD) && receiver && receiver->hWnd)
		postMessage(receiver->hWnd, WM_COMMAND, id, 0);
	return (uiFlags & TPM_RETURNCMD) ? id : 1;
}

// ---------------------------------------------------------------------------------------------
// CToolBar, CStatusBar, CReBar

static ToolBar *toolBarOf(void *p) { return objectAs<ToolBar>(p, Kind::ToolBar); }
OG_API BOOL CToolBar_CheckType(void *p) { return toolBarOf(p) != nullptr; }
OG_API BOOL CToolBar_DestructWeak(void *p) { return toolBarOf(p) != nullptr; }
OG_API uint32_t CToolBar_AddButton(void *p, HANDLE hImage, HANDLE hMask, uint32_t id, uint8_t byState,
	uint16_t wStyle, const char16_t *wszText, BOOL bPrependSeparator, BOOL bAlreadyShown)
{
	ToolBar *t = toolBarOf(p);
	if (!t)
		return 0;
	if (bPrependSeparator)
		t->buttons.push_back({0, 0x04, 1, u"", u"", nullptr, nullptr});
	t->buttons.push_back({id, byState, wStyle, str16(wszText), u"", copyPicture(hImage), copyPicture(hMask)});
	return (uint32_t)t->buttons.size() - 1;
}
OG_API void CToolBar_CheckButton(void *p, uint32_t id, BOOL bChecked)
{
	if (ToolBar *t = toolBarOf(p))
		sendMessage(t->hWnd, TB_CHECKBUTTON, id, bChecked);
}
OG_API void CToolBar_EnableButton(void *p, uint32_t id, BOOL bEnabled)
{
	if (ToolBar *t = toolBarOf(p))
		sendMessage(t->hWnd, TB_ENABLEBUTTON, id, bEnabled);
}
OG_API void CToolBar_SetButtonToolTip(void *p, uint32_t id, const char16_t *wszText)
{
	ToolButton *b = toolBarOf(p) ? toolBarOf(p)->button(id) : nullptr;
	if (b)
		b->tip = str16(wszText);
}
OG_API HANDLE CToolBar_Show(void *p)
{
	ToolBar *t = toolBarOf(p);
	if (!t)
		return nullptr;
	t->style |= WS_VISIBLE;
	return t->hWnd;
}

static StatusBar *statusBarOf(void *p) { return objectAs<StatusBar>(p, Kind::StatusBar); }
OG_API BOOL CStatusBar_CheckType(void *p) { return statusBarOf(p) != nullptr; }
OG_API BOOL CStatusBar_DestructWeak(void *p) { return statusBarOf(p) != nullptr; }
OG_API void CStatusBar_SetText(void *p, int32_t iPart, const char16_t *wszText)
{
	StatusBar *s = statusBarOf(p);
	if (s && iPart >= 0 && iPart < (int32_t)s->parts.size())
		s->parts[iPart] = str16(wszText);
}
OG_API char16_t *CStatusBar_GetCoText(void *p, int32_t iPart)
{
	StatusBar *s = statusBarOf(p);
	if (!s || iPart < 0 || iPart >= (int32_t)s->parts.size())
		return nullptr;
	return coString(s->parts[iPart]);
}

static ReBar *reBarOf(void *p) { return objectAs<ReBar>(p, Kind::ReBar); }
OG_API BOOL CReBar_CheckType(void *p) { return reBarOf(p) != nullptr; }
OG_API void *CReBar_GetFistToolBar(void *p)
{
	ReBar *r = reBarOf(p);
	return r && findObject(r->toolBar) ? r->toolBar : nullptr;
}
OG_API HANDLE CReBar_Show(void *p)
{
	ReBar *r = reBarOf(p);
	if (!r)
		return nullptr;
	r->style |= WS_VISIBLE;
	return r->hWnd;
}

// ---------------------------------------------------------------------------------------------
// CWnd

static Wnd *wndOf(void *p)
{
	Object *o = findObject(p);
	return o && isWindowKind(o->kind) ? (Wnd *)o : nullptr;
}

OG_API BOOL CWnd_CheckType(void *p) { return wndOf(p) != nullptr; }
OG_API BOOL CWnd_AddStyleFlag(void *p, int32_t lFlag)
{
	Wnd *w = wndOf(p);
	if (w)
		w->style |= (uint32_t)lFlag;
	return w != nullptr;
}
OG_API BOOL CWnd_RemoveStyleFlag(void *p, int32_t lFlag)
{
	Wnd *w = wndOf(p);
	if (w)
		w->style &= ~(uint32_t)lFlag;
	return w != nullptr;
}
OG_API BOOL CWnd_DestroyWindow(HANDLE hWnd) { return destroyWindow(hWnd); }
OG_API BOOL CWnd_Destruct(void *p)
{
	return destructWnd(wndOf(p));
}
OG_API RECT CWnd_GetClientRect(void *p)
{
	Wnd *w = wndOf(p);
	return w ? RECT {0, 0, w->rect.right - w->rect.left, w->rect.bottom - w->rect.top} : RECT {0, 0, 0, 0};
}
OG_API HANDLE CWnd_GetHWnd(void *p) { return wndOf(p) ? wndOf(p)->hWnd : nullptr; }
OG_API SIZE CWnd_GetMinSize(void *p) { return wndOf(p) ? wndOf(p)->minSize : SIZE {0, 0}; }
OG_API void CWnd_SetMinSize(void *p, SIZE size)
{
	if (Wnd *w = wndOf(p))
		w->minSize = size;
}
OG_API HANDLE CWnd_GetParentHWnd(void *p)
{
	Wnd *w = wndOf(p);
	return w && w->parent ? w->parent->hWnd : nullptr;
}
OG_API char16_t *CWnd_GetCoText(void *p) { return wndOf(p) ? coString(wndOf(p)->text) : nullptr; }
OG_API void CWnd_SetText(void *p, const char16_t *wszText)
{
	if (Wnd *w = wndOf(p))
	{
		w->text = str16(wszText);
		w->textChanged();
		w->dirty = w->hWnd != nullptr;
	}
}
OG_API BOOL CWnd_SetFont(void *p, const char16_t *wszFace, int32_t nSize, int32_t lWeight)
{
	Wnd *w = wndOf(p);
	if (!w || !wszFace || nSize <= 0)
		return false;
	w->fontFace = wszFace;
	w->fontSize = nSize;
	w->fontWeight = lWeight;
	return true;
}
OG_API BOOL CWnd_HasWindowProcPrependet(void *p) { return wndOf(p) && wndOf(p)->prepended; }
OG_API void CWnd_RegisterWindowProcPrependet(void *p, WNDPROCFN lpfnProc)
{
	if (Wnd *w = wndOf(p))
		w->prepended = lpfnProc;
}

// The default system colors (GetSysColor) of the classic scheme, as COLORREF.
OG_API BOOL CWnd_IsSysColor(void *p, uint32_t cr)
{
	static const uint32_t kSysColors[] = {0xC8D0D4, 0xA56E3A, 0x6A240A, 0x808080, 0xC8D0D4,
		0xFFFFFF, 0x000000, 0x000000, 0x000000, 0xFFFFFF, 0xC8D0D4, 0xC8D0D4, 0x808080,
		0x6A240A, 0xFFFFFF, 0xC8D0D4, 0x808080, 0x808080, 0x000000, 0xC8D0D4, 0xFFFFFF,
		0x404040, 0xC8D0D4, 0x000000, 0xE1FFFF};
	if (!wndOf(p))
		return false;
	for (uint32_t c : kSysColors)
		if (c == (cr & 0xFFFFFF))
			return true;
	return false;
}

// Message boxes, file and color dialogs: printed, answered from the next input line.

OG_API int32_t CWnd_MessageBox(HANDLE hWnd, const char16_t *wszMessage, const char16_t *wszTitle, uint32_t uiFlags)
{
	out("message box " + quoted(str16(wszTitle)) + ":");
	std::string text = utf8(str16(wszMessage));
	for (size_t at = 0; at <= text.size();)
	{
		size_t nl = text.find('\n', at);
		out("  " + text.substr(at, nl == std::string::npos ? std::string::npos : nl - at));
		if (nl == std::string::npos)
			break;
		at = nl + 1;
	}
	uint32_t type = uiFlags & 0xF;
	if (type == 0)
		return IDOK;
	static const char *const kNames[] = {"ok", "cancel", "abort", "retry", "ignore", "yes", "no"};
	static const uint32_t kAllowed[] = {0x01, 0x03, 0x1C, 0x62, 0x60, 0x0A, 0x02};
	uint32_t allowed = type < 7 ? kAllowed[type] : 0x03;
	std::string line;
	while (readInput(line))
	{
		for (int32_t id = IDOK; id <= IDNO; id++)
			if (line == kNames[id - 1] && (allowed & (1u << (id - 1))))
				return id;
		out("refused: " + line + ": not an answer of this message box");
	}
	return (allowed & (1u << (IDCANCEL - 1))) ? IDCANCEL : IDNO;
}

static char16_t *askPath(const std::string &prompt)
{
	out(prompt);
	std::string line;
	if (!readInput(line) || line.empty())
		return nullptr;
	return coString(utf16(line));
}

OG_API char16_t *CWnd_CoFileOpenDialog(HANDLE hWnd, const char16_t *wszTitle, const char16_t *wszInitialPath,
	const char16_t *wszFilter, uint32_t dwFilterIndex, uint32_t dwFlags)
{
	return askPath("file open dialog " + quoted(str16(wszTitle)) + ": path? (empty line = cancel)");
}

OG_API char16_t *CWnd_CoFileSaveAsDialog(HANDLE hWnd, const char16_t *wszTitle, const char16_t *wszInitialPath,
	const char16_t *wszInitialName, const char16_t *wszFilter, uint32_t dwFilterIndex, uint32_t dwFlags)
{
	return askPath("file save dialog " + quoted(str16(wszTitle)) + " (" + quoted(str16(wszInitialName)) +
		"): path? (empty line = cancel)");
}

OG_API uint32_t CWnd_ColorDialog(HANDLE hWnd, uint32_t crInitial)
{
	out("color dialog: #" + hex6(swapRB(crInitial)) + "? (#RRGGBB or cancel)");
	std::string line;
	while (readInput(line) && line != "cancel")
	{
		char *end = nullptr;
		unsigned long v = line.size() == 7 && line[0] == '#' ? strtoul(line.c_str() + 1, &end, 16) : 0;
		if (end && !*end)
			return swapRB((uint32_t)v);
		out("refused: " + line + ": not a color");
	}
	return 0xFF000000;
}

// ---------------------------------------------------------------------------------------------
// user32, gdi32, kernel32, comctl32

// SendMessageW takes pointer-wide parameters: SendMessageOO hands in two pointers for EM_GETSEL,
// which the stand-in fills from the packed result; other messages use the low 32 bits.
OG_API int32_t SendMessageW(HANDLE hWnd, uint32_t uiMsg, uintptr_t wParam, uintptr_t lParam)
{
	if (uiMsg != EM_GETSEL)
		return sendMessage(hWnd, uiMsg, (uint32_t)wParam, (int32_t)lParam);
	int32_t r = sendMessage(hWnd, uiMsg, 0, 0);
	if (wParam)
		*(uint32_t *)wParam = r & 0xFFFF;
	if (lParam)
		*(int32_t *)lParam = (uint32_t)r >> 16;
	return r;
}

OG_API BOOL PostMessageW(HANDLE hWnd, uint32_t uiMsg, uint32_t wParam, int32_t lParam)
{
	if (!wndFromHandle(hWnd))
		return false;
	postMessage(hWnd, uiMsg, wParam, lParam);
	return true;
}

OG_API int32_t DefWindowProcW(HANDLE hWnd, uint32_t uiMsg, uint32_t wParam, int32_t lParam)
{
	Wnd *w = wndFromHandle(hWnd);
	return w ? w->Wnd::classProc(uiMsg, wParam, lParam) : 0;
}

struct ProcToken { HANDLE hWnd; WNDPROCFN lpfnProc; };
static std::vector<ProcToken> g_procTokens;

OG_API int32_t SetWindowLongW(HANDLE hWnd, int32_t nIndex, intptr_t lNewLong)
{
	Wnd *w = wndFromHandle(hWnd);
	if (!w)
		return 0;
	if (nIndex == -16)
	{
		uint32_t old = w->style;
		w->style = (uint32_t)lNewLong;
		return (int32_t)old;
	}
	if (nIndex != -4 || !lNewLong)
		return 0;
	g_procTokens.push_back({hWnd, w->subclass});
	w->subclass = (WNDPROCFN)lNewLong;
	return (int32_t)(0x7F000000 + g_procTokens.size());
}

OG_API int32_t CallWindowProcW(void *lpPrevWndFunc, HANDLE hWnd, uint32_t uiMsg, uint32_t wParam, int32_t lParam)
{
	uintptr_t token = (uintptr_t)lpPrevWndFunc;
	if (token > 0x7F000000 && token <= 0x7F000000 + g_procTokens.size())
	{
		ProcToken &t = g_procTokens[token - 0x7F000001];
		Wnd *w = wndFromHandle(hWnd);
		if (!w)
			return 0;
		if (t.lpfnProc)
			return t.lpfnProc(hWnd, uiMsg, wParam, lParam);
		WNDPROCFN sub = w->subclass;
		w->subclass = nullptr;
		int32_t r = sendMessage(hWnd, uiMsg, wParam, lParam);
		if ((w = wndFromHandle(hWnd)))
			w->subclass = sub;
		return r;
	}
	return lpPrevWndFunc ? ((WNDPROCFN)lpPrevWndFunc)(hWnd, uiMsg, wParam, lParam) : 0;
}

OG_API BOOL InvalidateRect(HANDLE hWnd, const RECT *lpRect, BOOL bErase)
{
	if (!wndFromHandle(hWnd))
		return false;
	invalidate(hWnd);
	return true;
}

OG_API BOOL GetWindowRect(HANDLE hWnd, RECT *lpRect)
{
	Wnd *w = wndFromHandle(hWnd);
	if (!w || !lpRect)
		return false;
	RECT r = w->rect;
	for (Wnd *p = w->parent; p; p = p->parent)
		r.left += p->rect.left, r.right += p->rect.left, r.top += p->rect.top, r.bottom += p->rect.top;
	*lpRect = r;
	return true;
}

OG_API BOOL GetClientRect(HANDLE hWnd, RECT *lpRect)
{
	Wnd *w = wndFromHandle(hWnd);
	if (!w || !lpRect)
		return false;
	*lpRect = {0, 0, w->rect.right - w->rect.left, w->rect.bottom - w->rect.top};
	return true;
}

static HANDLE g_focus = nullptr;
OG_API HANDLE SetFocus(HANDLE hWnd)
{
	HANDLE old = wndFromHandle(g_focus) ? g_focus : nullptr;
	if (wndFromHandle(hWnd))
		g_focus = hWnd, sendMessage(hWnd, WM_SETFOCUS, 0, 0);
	return old;
}

OG_API BOOL GetCursorPos(POINT *lpPoint)
{
	if (!lpPoint)
		return false;
	*lpPoint = {0, 0};
	return true;
}

OG_API int32_t GetWindowTextW(HANDLE hWnd, char16_t *lpString, int32_t nMax)
{
	Wnd *w = wndFromHandle(hWnd);
	if (!w || !lpString || nMax <= 0)
		return 0;
	int32_t n = std::min<int32_t>((int32_t)w->text.size(), nMax - 1);
	memcpy(lpString, w->text.data(), n * sizeof(char16_t));
	lpString[n] = 0;
	return n;
}

OG_API BOOL SetWindowTextW(HANDLE hWnd, const char16_t *lpString)
{
	Wnd *w = wndFromHandle(hWnd);
	if (!w)
		return false;
	CWnd_SetText(w, lpString);
	return true;
}

OG_API HANDLE GetDlgItem(HANDLE hDlg, int32_t nId)
{
	Wnd *w = wndFromHandle(hDlg);
	if (w)
		for (Wnd *c : w->children)
			if (c->hWnd && c->id == (uint32_t)nId)
				return c->hWnd;
	return nullptr;
}

OG_API BOOL IsWindow(HANDLE hWnd) { return wndFromHandle(hWnd) != nullptr; }

OG_API HANDLE GetParent(HANDLE hWnd)
{
	Wnd *w = wndFromHandle(hWnd);
	return w && w->parent ? w->parent->hWnd : nullptr;
}

OG_API HANDLE GetModuleHandleW(const char16_t *lpModuleName) { return lpModuleName ? nullptr : (HANDLE)0x400000; }

OG_API void InitCommonControls() {}

OG_API BOOL DestroyIcon(HANDLE hIcon) { return gdiDelete(hIcon, GdiKind::Icon); }

OG_API BOOL DestroyAcceleratorTable(HANDLE hAccel) { return gdiDelete(hAccel, GdiKind::Accel); }

// GDI drawing: nothing is drawn, but device contexts, pens and the current position are real.
struct Pen : GdiObj
{
	Pen() : GdiObj(GdiKind::Pen) {}
	int32_t style = 0, width = 1;
	uint32_t color = 0;
};

struct DC : GdiObj
{
	DC() : GdiObj(GdiKind::DC) {}
	HANDLE hWnd = nullptr, hPen = nullptr;
	POINT pos {0, 0};
	uint32_t lines = 0;
};

OG_API BOOL DeleteObject(HANDLE h)
{
	GdiObj *o = gdiGet(h);
	if (!o || (o->kind != GdiKind::Bitmap && o->kind != GdiKind::Pen && o->kind != GdiKind::Brush))
		return false;
	return gdiDelete(h, o->kind);
}

OG_API HANDLE GetDC(HANDLE hWnd)
{
	if (!wndFromHandle(hWnd))
		return nullptr;
	static HANDLE hBlackPen = gdiAdd(new Pen());
	DC *dc = new DC();
	dc->hWnd = hWnd;
	dc->hPen = hBlackPen;
	return gdiAdd(dc);
}

OG_API int32_t ReleaseDC(HANDLE hWnd, HANDLE hDC)
{
	DC *dc = gdiAs<DC>(hDC, GdiKind::DC);
	return dc && dc->hWnd == hWnd && gdiDelete(hDC, GdiKind::DC);
}

OG_API HANDLE CreatePen(int32_t iStyle, int32_t cWidth, uint32_t crColor)
{
	if (iStyle < 0 || iStyle > 6)
		return nullptr;
	Pen *p = new Pen();
	p->style = iStyle;
	p->width = cWidth;
	p->color = crColor;
	return gdiAdd(p);
}

OG_API HANDLE SelectObject(HANDLE hDC, HANDLE hObject)
{
	DC *dc = gdiAs<DC>(hDC, GdiKind::DC);
	if (!dc || !gdiAs<Pen>(hObject, GdiKind::Pen))
		return nullptr;
	return std::exchange(dc->hPen, hObject);
}

OG_API BOOL MoveToEx(HANDLE hDC, int32_t x, int32_t y, POINT *lpPoint)
{
	DC *dc = gdiAs<DC>(hDC, GdiKind::DC);
	if (!dc)
		return false;
	if (lpPoint)
		*lpPoint = dc->pos;
	dc->pos = {x, y};
	return true;
}

OG_API BOOL LineTo(HANDLE hDC, int32_t x, int32_t y)
{
	DC *dc = gdiAs<DC>(hDC, GdiKind::DC);
	if (!dc || !gdiAs<Pen>(dc->hPen, GdiKind::Pen))
		return false;
	dc->pos = {x, y};
	dc->lines++;
	return true;
}
