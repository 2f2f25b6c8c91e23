// STAND-IN, not the real library: headless blank panes (see core.h). Written from the C# callers
// only; nothing is drawn, OpenGL is a pair of handles, a pane places its layouter's windows.
#include "core.h"

namespace
{

struct Blank : Wnd
{
	Blank() : Wnd(Kind::Blank) {}
	HANDLE backBrush = nullptr;
	uint32_t frameEdge = 0, frameFlags = 0;
	void *layouter = nullptr;

	int showOrder() const override { return 60; }
	int32_t classProc(uint32_t uiMsg, uint32_t wParam, int32_t lParam) override
	{
		if (uiMsg == WM_SIZE && layouter)
			layoutPlace((Object *)layouter, {0, 0, lParam & 0xFFFF, (int32_t)((uint32_t)lParam >> 16)});
		return Wnd::classProc(uiMsg, wParam, lParam);
	}
	void describe(std::vector<std::string> &lines) override
	{
		lines.push_back("blank " + std::to_string(id) + ": " + std::to_string(rect.right - rect.left) + " x " +
			std::to_string(rect.bottom - rect.top));
	}
};

struct GLContext : GdiObj
{
	GLContext(uint8_t c, uint8_t d) : GdiObj(GdiKind::GLContext), colorBits(c), depthBits(d) {}
	uint8_t colorBits, depthBits;
};

}

static Blank *blank(void *p) { return objectAs<Blank>(p, Kind::Blank); }

static Blank *construct(HANDLE hWndParent, uint32_t id, POINT pt, SIZE sz)
{
	Wnd *parent = wndFromHandle(hWndParent);
	if (!parent) return nullptr;
	Blank *b = new Blank;
	createWindow(b, parent, id, WS_CHILD, u"", {pt.x, pt.y, pt.x + sz.cx, pt.y + sz.cy});
	return b;
}

OG_API void *CBlank_ConstructCanvas(HANDLE hWndParent, uint32_t id, POINT pt, SIZE sz)
{
	return construct(hWndParent, id, pt, sz);
}

OG_API void *CBlank_ConstructPlane(HANDLE hWndParent, uint32_t id, POINT pt, SIZE sz, BOOL bIsOwnerDrawn)
{
	return construct(hWndParent, id, pt, sz);
}

OG_API BOOL CBlank_CheckType(void *p) { return blank(p) != nullptr; }

OG_API BOOL CBlank_Destruct(void *p)
{
	return destructWnd(blank(p));
}

OG_API HANDLE CBlank_GetBackBrush(void *p) { Blank *b = blank(p); return b ? b->backBrush : nullptr; }
OG_API uint32_t CBlank_GetFrameEdge(void *p) { Blank *b = blank(p); return b ? b->frameEdge : 0; }
OG_API uint32_t CBlank_GetFrameFlags(void *p) { Blank *b = blank(p); return b ? b->frameFlags : 0; }
OG_API void *CBlank_GetLayouter(void *p) { Blank *b = blank(p); return b ? b->layouter : nullptr; }

template <class T> static T exchange(void *p, T Blank::*member, T value)
{
	Blank *b = blank(p);
	if (!b) return T();
	T old = b->*member;
	b->*member = value;
	return old;
}

OG_API HANDLE CBlank_SetBackBrush(void *p, HANDLE h) { return exchange(p, &Blank::backBrush, h); }
OG_API uint32_t CBlank_SetFrameEdge(void *p, uint32_t v) { return exchange(p, &Blank::frameEdge, v); }
OG_API uint32_t CBlank_SetFrameFlags(void *p, uint32_t v) { return exchange(p, &Blank::frameFlags, v); }
OG_API void *CBlank_SetLayouter(void *p, void *layouter) { return exchange(p, &Blank::layouter, layouter); }

OG_API HANDLE CBlank_Show(void *p)
{
	Blank *b = blank(p);
	if (!b) return nullptr;
	b->style |= WS_VISIBLE;
	return b->hWnd;
}

OG_API HANDLE GetDC(HANDLE hWnd);      // frame.cpp: a device context the pane can draw on

OG_API void CBlank_EnableOpenGL(HANDLE hwnd, HANDLE *hDC, HANDLE *hRC, uint8_t colorBits, uint8_t depthBits)
{
	if (!wndFromHandle(hwnd) || !hDC || !hRC) return;
	*hDC = GetDC(hwnd);
	*hRC = gdiAdd(new GLContext(colorBits, depthBits));
}

OG_API void CBlank_DisableOpenGL(HANDLE hwnd, HANDLE hDC, HANDLE hRC)
{
	gdiDelete(hRC, GdiKind::GLContext);
	gdiDelete(hDC, GdiKind::DC);
}
