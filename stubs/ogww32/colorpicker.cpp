// STAND-IN, not the real library: the headless color picker of ogww32.dll (see core.h).
// Written from the C# callers only; nothing is drawn, cells, colors and messages are real.
#include "core.h"

#include <utility>
#include <algorithm>
#include <cstdlib>

enum : uint32_t { NCF_COLOR_DOUBLE_CLICKED = 515, MAX_COLORS = 256 };


struct ColorPicker : Wnd
{
	ColorPicker() : Wnd(Kind::ColorPicker) {}
	~ColorPicker() override { gdiDelete(brush, GdiKind::Brush); }
	SIZE cells {0, 0};
	uint32_t colors[MAX_COLORS] = {};  // COLORREF 0x00BBGGRR
	uint32_t active = 0, frameEdge = 0, frameFlags = 0;
	BOOL quadratic = false;
	HANDLE brush = nullptr;

	int showOrder() const override { return 50; }
	uint32_t cellCount() const
	{
		int64_t n = (int64_t)std::max(cells.cx, 0) * std::max(cells.cy, 0);
		return (uint32_t)std::min<int64_t>(n, MAX_COLORS);
	}

	bool input(const std::string &verb, const std::vector<std::string> &args) override
	{
		if ((verb != "color" && verb != "color2") || args.size() != 1) return false;
		char *end;
		unsigned long n = strtoul(args[0].c_str(), &end, 10);
		if (args[0].empty() || *end) return false;
		if (n >= cellCount())
		{
			out("refused: " + verb + " " + args[0] + ": no such cell");
			return true;
		}
		active = (uint32_t)n;
		invalidate(hWnd);
		if (verb == "color")
			commandToParent(this);
		else
			notifyParent(this, NCF_COLOR_DOUBLE_CLICKED);
		return true;
	}

	void describe(std::vector<std::string> &lines) override
	{
		lines.push_back("colorpicker " + std::to_string(id) + ": " + std::to_string(cells.cx) + " x " +
			std::to_string(cells.cy) + " cells, active " + std::to_string(active));
		std::string l = "  colors:";
		for (uint32_t i = 0; i < cellCount(); i++)
			l += " " + hex6(swapRB(colors[i]));
		lines.push_back(l);
	}
};

static ColorPicker *cp(void *p) { return objectAs<ColorPicker>(p, Kind::ColorPicker); }

OG_API void *CColorPicker_Construct(HANDLE hWndParent, uint32_t id, POINT pos, SIZE size, uint32_t uiColumns,
	uint32_t uiRows, uint32_t crBgColor, uint32_t dwFlags)
{
	Wnd *parent = wndFromHandle(hWndParent);
	if (!parent) return nullptr;
	ColorPicker *c = new ColorPicker;
	c->cells = SIZE {(int32_t)uiColumns, (int32_t)uiRows};
	c->frameFlags = dwFlags;
	c->brush = gdiAdd(new GdiObj(GdiKind::Brush));
	createWindow(c, parent, id, WS_CHILD | WS_VISIBLE, u"", RECT {pos.x, pos.y, pos.x + size.cx, pos.y + size.cy});
	return c;
}

OG_API BOOL CColorPicker_CheckType(void *p) { return cp(p) != nullptr; }

OG_API BOOL CColorPicker_Destruct(void *p)
{
	return destructWnd(cp(p));
}

OG_API uint32_t CColorPicker_GetActiveColorIndex(void *p)
{
	ColorPicker *c = cp(p);
	return c ? c->active : 0;
}

OG_API uint32_t CColorPicker_SetActiveColorIndex(void *p, uint32_t index)
{
	ColorPicker *c = cp(p);
	if (!c) return 0;
	invalidate(c->hWnd);
	return std::exchange(c->active, index);
}

OG_API HANDLE CColorPicker_GetBackGroundBrush(void *p)
{
	ColorPicker *c = cp(p);
	return c ? c->brush : nullptr;
}

OG_API SIZE CColorPicker_GetCellCount(void *p)
{
	ColorPicker *c = cp(p);
	return c ? c->cells : SIZE {0, 0};
}

OG_API SIZE CColorPicker_SetCellCount(void *p, SIZE cells)
{
	ColorPicker *c = cp(p);
	if (!c) return SIZE {0, 0};
	invalidate(c->hWnd);
	return std::exchange(c->cells, cells);
}

OG_API uint32_t CColorPicker_GetColor(void *p, uint32_t index)
{
	ColorPicker *c = cp(p);
	return c && index < MAX_COLORS ? c->colors[index] : 0;
}

OG_API uint32_t CColorPicker_SetColor(void *p, uint32_t index, uint32_t cr)
{
	ColorPicker *c = cp(p);
	if (!c || index >= MAX_COLORS) return 0;
	invalidate(c->hWnd);
	return std::exchange(c->colors[index], cr);
}

OG_API uint32_t CColorPicker_GetFrameEdge(void *p)
{
	ColorPicker *c = cp(p);
	return c ? c->frameEdge : 0;
}

OG_API uint32_t CColorPicker_SetFrameEdge(void *p, uint32_t edge)
{
	ColorPicker *c = cp(p);
	if (!c) return 0;
	return std::exchange(c->frameEdge, edge);
}

OG_API uint32_t CColorPicker_GetFrameFlags(void *p)
{
	ColorPicker *c = cp(p);
	return c ? c->frameFlags : 0;
}

OG_API uint32_t CColorPicker_SetFrameFlags(void *p, uint32_t flags)
{
	ColorPicker *c = cp(p);
	if (!c) return 0;
	return std::exchange(c->frameFlags, flags);
}

OG_API BOOL CColorPicker_GetQuatraticCell(void *p)
{
	ColorPicker *c = cp(p);
	return c ? c->quadratic : false;
}

OG_API BOOL CColorPicker_SetQuatraticCell(void *p, BOOL quadratic)
{
	ColorPicker *c = cp(p);
	if (!c) return false;
	return std::exchange(c->quadratic, quadratic != 0);
}
