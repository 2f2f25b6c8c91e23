// STAND-IN, not the real library: the core of the headless replacement for ogww32.dll and the
// Win32 modules (see core.h). Object registry, windows and messages, handles, the user's input
// lines and what `show` prints.
#include "core.h"

#include <sys/mman.h>
#include <algorithm>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <deque>
#include <map>
#include <set>
#include <sstream>
#include <unordered_map>

// ---------------------------------------------------------------------------------------------
// Objects

static std::unordered_map<const void *, Object *> &registry()
{
	static std::unordered_map<const void *, Object *> oRegistry;
	return oRegistry;
}

Object::Object(Kind k) : kind(k) { registry()[this] = this; }
Object::~Object() { registry().erase(this); }

Object *findObject(const void *p)
{
	auto it = registry().find(p);
	return it == registry().end() ? nullptr : it->second;
}

bool isWindowKind(Kind k)
{
	switch (k)
	{
	case Kind::Frame: case Kind::Button: case Kind::Edit: case Kind::Static: case Kind::Dialog:
	case Kind::PixelEdit: case Kind::ColorPicker: case Kind::ToolBar: case Kind::StatusBar:
	case Kind::ReBar: case Kind::Blank:
		return true;
	default:
		return false;
	}
}

// ---------------------------------------------------------------------------------------------
// Windows

static std::map<uintptr_t, Wnd *> g_windows;
static uintptr_t g_nextWindow = 0x10000;
static std::set<Wnd *> g_destroying;

struct Posted { HANDLE hWnd; uint32_t uiMsg; uint32_t wParam; int32_t lParam; };
static std::deque<Posted> g_posted;
static bool g_quit = false;
static Wnd *g_modal = nullptr;

Wnd::Wnd(Kind k) : Object(k) {}

Wnd::~Wnd()
{
	if (hWnd)
		g_windows.erase((uintptr_t)hWnd);
	if (parent)
	{
		auto &v = parent->children;
		v.erase(std::remove(v.begin(), v.end(), this), v.end());
	}
	for (Wnd *c : children)
		c->parent = nullptr;
	if (g_modal == this)
		g_modal = nullptr;
}

int32_t Wnd::classProc(uint32_t uiMsg, uint32_t wParam, int32_t lParam)
{
	if (uiMsg == WM_CLOSE)
		destroyWindow(hWnd);
	return 0;
}

void Wnd::describe(std::vector<std::string> &lines) {}

bool Wnd::input(const std::string &verb, const std::vector<std::string> &args) { return false; }

void Wnd::place(const RECT &rc)
{
	rect = rc;
	if (hWnd)
		sendMessage(hWnd, WM_SIZE, 0,
			(int32_t)(((uint32_t)(rc.bottom - rc.top) << 16) | (uint16_t)(rc.right - rc.left)));
}

HANDLE createWindow(Wnd *w, Wnd *parent, uint32_t id, uint32_t style, const std::u16string &text,
	const RECT &rc)
{
	w->hWnd = (HANDLE)g_nextWindow;
	g_nextWindow += 4;
	g_windows[(uintptr_t)w->hWnd] = w;
	w->parent = parent;
	if (parent)
		parent->children.push_back(w);
	w->id = id;
	w->style = style;
	w->text = text;
	w->rect = rc;
	HANDLE h = w->hWnd;
	sendMessage(h, WM_NCCREATE, 0, 0);
	sendMessage(h, WM_CREATE, 0, 0);
	return h;
}

bool destroyWindow(HANDLE hWnd)
{
	Wnd *w = wndFromHandle(hWnd);
	if (!w || g_destroying.count(w))
		return false;
	g_destroying.insert(w);
	sendMessage(hWnd, WM_DESTROY, 0, 0);
	for (;;)
	{
		Wnd *child = nullptr;
		for (Wnd *c : w->children)
			if (c->hWnd && !g_destroying.count(c))
			{
				child = c;
				break;
			}
		if (!child)
			break;
		destroyWindow(child->hWnd);
	}
	sendMessage(hWnd, WM_NCDESTROY, 0, 0);
	g_destroying.erase(w);
	g_windows.erase((uintptr_t)hWnd);
	w->hWnd = nullptr;
	w->dirty = false;
	if (w->parent)
	{
		auto &v = w->parent->children;
		v.erase(std::remove(v.begin(), v.end(), w), v.end());
		w->parent = nullptr;
	}
	if (w->deleteWithWindow)
		delete w;
	return true;
}

bool destructWnd(Wnd *w)
{
	if (!w)
		return false;
	bool deletedWithWindow = w->hWnd && w->deleteWithWindow;
	if (w->hWnd)
		destroyWindow(w->hWnd);
	if (!deletedWithWindow)
		delete w;
	return true;
}

Wnd *wndFromHandle(HANDLE hWnd)
{
	auto it = g_windows.find((uintptr_t)hWnd);
	return it == g_windows.end() ? nullptr : it->second;
}

static int32_t ownProc(Wnd *w, uint32_t uiMsg, uint32_t wParam, int32_t lParam)
{
	HANDLE h = w->hWnd;
	if (w->prepended)
	{
		w->prepended(h, uiMsg, wParam, lParam);
		w = wndFromHandle(h);
		if (!w)
			return 0;
	}
	return w->classProc(uiMsg, wParam, lParam);
}

int32_t sendMessage(HANDLE hWnd, uint32_t uiMsg, uint32_t wParam, int32_t lParam)
{
	Wnd *w = wndFromHandle(hWnd);
	if (!w)
		return 0;
	if (w->subclass)
		return w->subclass(hWnd, uiMsg, wParam, lParam);
	return ownProc(w, uiMsg, wParam, lParam);
}

void postMessage(HANDLE hWnd, uint32_t uiMsg, uint32_t wParam, int32_t lParam)
{
	g_posted.push_back({hWnd, uiMsg, wParam, lParam});
}

int32_t notifyParent(Wnd *w, uint32_t code)
{
	if (!w->parent || !w->parent->hWnd)
		return 0;
	NMHDR *p = (NMHDR *)lowAlloc(sizeof(NMHDR));
	*p = {w->hWnd, w->id, code};
	return sendMessage(w->parent->hWnd, WM_NOTIFY, w->id, (int32_t)(intptr_t)p);
}

int32_t notifyParentPixel(Wnd *w, uint32_t code, int32_t col, int32_t row)
{
	if (!w->parent || !w->parent->hWnd)
		return 0;
	NOTIFYFROMPIXELEDIT *p = (NOTIFYFROMPIXELEDIT *)lowAlloc(sizeof(NOTIFYFROMPIXELEDIT));
	*p = {{w->hWnd, w->id, code}, col, row};
	return sendMessage(w->parent->hWnd, WM_NOTIFY, w->id, (int32_t)(intptr_t)p);
}

int32_t commandToParent(Wnd *w, uint32_t notifyCode)
{
	if (!w->parent || !w->parent->hWnd)
		return 0;
	return sendMessage(w->parent->hWnd, WM_COMMAND, (notifyCode << 16) | (w->id & 0xFFFF),
		(int32_t)(intptr_t)w->hWnd);
}

void invalidate(HANDLE hWnd)
{
	if (Wnd *w = wndFromHandle(hWnd))
		w->dirty = true;
}

bool pumpMessages()
{
	for (;;)
	{
		if (!g_posted.empty())
		{
			Posted m = g_posted.front();
			g_posted.pop_front();
			sendMessage(m.hWnd, m.uiMsg, m.wParam, m.lParam);
			continue;
		}
		Wnd *dirty = nullptr;
		for (auto &e : g_windows)
			if (e.second->dirty)
			{
				dirty = e.second;
				break;
			}
		if (!dirty)
			break;
		dirty->dirty = false;
		sendMessage(dirty->hWnd, WM_PAINT, 0, 0);
	}
	return !g_quit;
}

void postQuit(bool on) { g_quit = on; }

static void collect(Wnd *scope, std::vector<Wnd *> &all)
{
	for (Wnd *c : scope->children)
	{
		if (!c->hWnd || (c->kind == Kind::Dialog && scope->kind != Kind::Dialog))
			continue;
		all.push_back(c);
		collect(c, all);
	}
}

Wnd *findById(Wnd *scope, uint32_t id)
{
	std::vector<Wnd *> all;
	collect(scope, all);
	Wnd *found = nullptr;
	for (Wnd *w : all)
		if (w->id == id)
		{
			if (w->clickable())
				return w;
			if (!found)
				found = w;
		}
	return found;
}

Wnd *findFirstOfKind(Wnd *scope, Kind k)
{
	std::vector<Wnd *> all;
	collect(scope, all);
	for (Wnd *w : all)
		if (w->kind == k)
			return w;
	return nullptr;
}

Wnd *modalScope() { return g_modal; }
void setModalScope(Wnd *dialog) { g_modal = dialog; }

// ---------------------------------------------------------------------------------------------
// Output, input and strings

void out(const std::string &line)
{
	fputs(line.c_str(), stdout);
	fputc('\n', stdout);
	fflush(stdout);
}

bool readInput(std::string &line)
{
	line.clear();
	int c;
	while ((c = fgetc(stdin)) != EOF && c != '\n')
		line += (char)c;
	if (c == EOF && line.empty())
		return false;
	if (!line.empty() && line.back() == '\r')
		line.pop_back();
	out("> " + line);
	return true;
}

std::string utf8(const std::u16string &s)
{
	std::string r;
	for (size_t i = 0; i < s.size(); i++)
	{
		uint32_t c = s[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < s.size())
			c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
		if (c < 0x80)
			r += (char)c;
		else if (c < 0x800)
			r += (char)(0xC0 | (c >> 6)), r += (char)(0x80 | (c & 0x3F));
		else if (c < 0x10000)
			r += (char)(0xE0 | (c >> 12)), r += (char)(0x80 | ((c >> 6) & 0x3F)),
				r += (char)(0x80 | (c & 0x3F));
		else
			r += (char)(0xF0 | (c >> 18)), r += (char)(0x80 | ((c >> 12) & 0x3F)),
				r += (char)(0x80 | ((c >> 6) & 0x3F)), r += (char)(0x80 | (c & 0x3F));
	}
	return r;
}

std::string utf8(const char16_t *s) { return utf8(str16(s)); }

std::u16string utf16(const std::string &s)
{
	std::u16string r;
	for (size_t i = 0; i < s.size();)
	{
		uint32_t c = (uint8_t)s[i];
		int n = c < 0x80 ? 0 : c < 0xE0 ? 1 : c < 0xF0 ? 2 : 3;
		if (n)
			c &= 0x3F >> n;
		for (int k = 1; k <= n && i + k < s.size(); k++)
			c = (c << 6) | ((uint8_t)s[i + k] & 0x3F);
		i += n + 1;
		if (c >= 0x10000)
			r += (char16_t)(0xD800 + ((c - 0x10000) >> 10)), r += (char16_t)(0xDC00 + (c & 0x3FF));
		else
			r += (char16_t)c;
	}
	return r;
}

std::u16string str16(const char16_t *s) { return s ? std::u16string(s) : std::u16string(); }

char16_t *coString(const std::u16string &s)
{
	char16_t *p = (char16_t *)malloc((s.size() + 1) * sizeof(char16_t));
	memcpy(p, s.c_str(), (s.size() + 1) * sizeof(char16_t));
	return p;
}

char *coString8(const std::string &s) { return strdup(s.c_str()); }

void *lowAlloc(size_t n)
{
	static uint8_t *pool = nullptr;
	static size_t used = 0;
	const size_t size = 1 << 20;
	if (!pool)
	{
		pool = (uint8_t *)mmap(nullptr, size, PROT_READ | PROT_WRITE,
			MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
		if (pool == MAP_FAILED)
			abort();
	}
	n = (n + 63) & ~(size_t)63;
	if (used + n > size)
		used = 0;
	void *p = pool + used;
	used += n;
	memset(p, 0, n);
	return p;
}

std::string hex6(uint32_t rgb)
{
	char b[8];
	snprintf(b, sizeof b, "%06X", rgb & 0xFFFFFF);
	return b;
}

std::string quoted(const std::u16string &s)
{
	std::string r = "\"";
	for (char c : utf8(s))
		r += c == '\t' ? "\\t" : c == '\n' ? "\\n" : c == '"' ? "\\\"" : std::string(1, c);
	return r + "\"";
}

// ---------------------------------------------------------------------------------------------
// GDI and USER handles

static std::map<uintptr_t, GdiObj *> g_gdi;
static uintptr_t g_nextGdi = 0x400000;

HANDLE gdiAdd(GdiObj *o)
{
	HANDLE h = (HANDLE)g_nextGdi;
	g_nextGdi += 4;
	g_gdi[(uintptr_t)h] = o;
	return h;
}

GdiObj *gdiGet(HANDLE h)
{
	auto it = g_gdi.find((uintptr_t)h);
	return it == g_gdi.end() ? nullptr : it->second;
}

bool gdiDelete(HANDLE h, GdiKind k)
{
	auto it = g_gdi.find((uintptr_t)h);
	if (it == g_gdi.end() || it->second->kind != k)
		return false;
	delete it->second;
	g_gdi.erase(it);
	return true;
}

// ---------------------------------------------------------------------------------------------
// The user's action lines

// frame.cpp: the menu bar, tool bar and accelerators of the main frame.
void frameDescribe(Wnd *frame, std::vector<std::string> &lines);
bool frameMenuCommand(Wnd *frame, uint32_t id, bool fromKey, const std::string &what);
bool frameToolCommand(Wnd *frame, uint32_t id);
bool frameKey(Wnd *frame, const std::string &chord);

void showScope(Wnd *scope)
{
	std::vector<std::string> lines;
	if (scope->kind == Kind::Frame)
	{
		frameDescribe(scope, lines);
		std::vector<Wnd *> all;
		collect(scope, all);
		std::stable_sort(all.begin(), all.end(),
			[](Wnd *a, Wnd *b) { return a->showOrder() < b->showOrder(); });
		for (Wnd *w : all)
			w->describe(lines);
	}
	else
		scope->describe(lines);
	for (auto &l : lines)
		out(l);
}

static uint32_t number(const std::string &s, bool &ok)
{
	char *end = nullptr;
	unsigned long v = strtoul(s.c_str(), &end, 10);
	ok = !s.empty() && *end == 0;
	return (uint32_t)v;
}

LineResult handleLine(const std::string &line, Wnd *scope)
{
	std::istringstream in(line);
	std::string verb;
	in >> verb;
	if (verb.empty() || verb[0] == '#')
		return LineResult::Handled;
	std::vector<std::string> args;
	for (std::string a; in >> a;)
		args.push_back(a);
	bool ok = !args.empty();
	uint32_t id = ok ? number(args[0], ok) : 0;
	bool modal = scope->kind != Kind::Frame;

	if (verb == "close")
	{
		if (!modal)
			sendMessage(scope->hWnd, WM_CLOSE, 0, 0);
		return LineResult::Close;
	}
	if (verb == "show")
		showScope(scope);
	else if ((verb == "menu" || verb == "tool" || verb == "key") && modal)
		out("refused: " + line + ": a dialog is open");
	else if (verb == "menu" && ok)
	{
		if (frameMenuCommand(scope, id, false, line))
			postMessage(scope->hWnd, WM_COMMAND, id, 0);
	}
	else if (verb == "tool" && ok)
		frameToolCommand(scope, id);
	else if (verb == "key" && args.size() == 1)
		frameKey(scope, args[0]);
	else if ((verb == "click" || verb == "rclick" || verb == "type") && ok)
	{
		Wnd *w = findById(scope, id);
		if (verb == "type")
		{
			size_t at = line.find(args[0], line.find("type") + 4) + args[0].size();
			args.resize(1);
			args.push_back(at < line.size() ? line.substr(at + 1) : std::string());
		}
		if (!w)
			out("refused: " + line + ": no such window");
		else if (!w->input(verb, args))
			out("refused: " + line);
	}
	else if (verb == "pixel" || verb == "color" || verb == "color2")
	{
		Wnd *w = findFirstOfKind(scope, verb == "pixel" ? Kind::PixelEdit : Kind::ColorPicker);
		if (!w || !w->input(verb, args))
			out("refused: " + line);
	}
	else if (verb == "menu" || verb == "tool" || verb == "key" || verb == "click" || verb == "rclick" || verb == "type")
		out("refused: " + line + ": bad arguments");
	else
		out("refused: " + line + ": unknown action");
	return LineResult::Handled;
}
