// STAND-IN, not the real library: the headless pixel editor of ogww32.dll (see core.h).
// Written from the C# callers only; nothing is drawn, pixels, selection and undo are real.
#include "core.h"
#include <algorithm>
#include <cstdio>
#include <cstdlib>
#include <deque>

enum : uint32_t { NCF_MOUSEMOVE = 512, NCF_LBUTTONDOWN = 513 };

// The editable state of an image; an undo/redo step is the state before (or after) the change.
struct Snapshot
{
	std::vector<uint8_t> xorBits, andBits, colors;
	RECT sel;
	bool withSel = false;              // the step changed the selection, so undo and redo restore it
};
struct UndoChain { std::deque<Snapshot> steps; };

void undoChainFree(void *chain) { delete static_cast<UndoChain *>(chain); }

static size_t xorSize(const ICONIMAGEEX *img)
{
	return (size_t)imageRowBytes(img->iiHeader.biWidth, img->iiHeader.biBitCount) * img->iiHeader.biHeight;
}
static size_t andSize(const ICONIMAGEEX *img)
{
	return (size_t)imageRowBytes(img->iiHeader.biWidth, 1) * img->iiHeader.biHeight;
}
static size_t colorCount(const ICONIMAGEEX *img) { return img->iiColors ? imageColorCount(img) : 0; }

static Snapshot snap(const ICONIMAGEEX *img)
{
	Snapshot s;
	s.xorBits.assign(img->iiXOR, img->iiXOR + xorSize(img));
	s.andBits.assign(img->iiAND, img->iiAND + andSize(img));
	const uint8_t *c = (const uint8_t *)img->iiColors;
	s.colors.assign(c, c + colorCount(img) * sizeof(RGBQUAD));
	s.sel = img->exSelection;
	return s;
}
static void restore(ICONIMAGEEX *img, const Snapshot &s)
{
	std::copy(s.xorBits.begin(), s.xorBits.end(), img->iiXOR);
	std::copy(s.andBits.begin(), s.andBits.end(), img->iiAND);
	std::copy(s.colors.begin(), s.colors.end(), (uint8_t *)img->iiColors);
	if (s.withSel) img->exSelection = s.sel;
}
static bool sameRect(const RECT &a, const RECT &b)
{
	return a.left == b.left && a.top == b.top && a.right == b.right && a.bottom == b.bottom;
}

static UndoChain &chain(void *&slot)
{
	if (!slot) slot = new UndoChain;
	return *static_cast<UndoChain *>(slot);
}
static size_t count(void *slot) { return slot ? static_cast<UndoChain *>(slot)->steps.size() : 0; }

struct PixelEdit : Wnd
{
	PixelEdit() : Wnd(Kind::PixelEdit) {}
	ICONIMAGEEX *img = nullptr;
	int32_t zoom = 1;
	int32_t stackSize = 64;            // default: 64 undo steps (and as many redo steps) per image
	bool buttonDown = false;
	bool continuable = false;          // the last undo step may take more pixels of the same stroke

	int showOrder() const override { return 40; }

	void trim(void *slot)
	{
		if (!slot) return;
		auto &st = static_cast<UndoChain *>(slot)->steps;
		while (st.size() > (size_t)std::max(stackSize, 0)) st.pop_front();
	}
	void push(void *&slot, Snapshot &&s)
	{
		chain(slot).steps.push_back(std::move(s));
		trim(slot);
	}
	void newStep(Snapshot &&before)
	{
		push(img->exUndoChain, std::move(before));
		if (img->exRedoChain) chain(img->exRedoChain).steps.clear();
	}
	// Ends an operation that began with the snapshot before: one undo step when anything changed.
	bool commit(Snapshot &&before)
	{
		continuable = false;
		Snapshot now = snap(img);
		before.withSel = !sameRect(before.sel, now.sel);
		if (!before.withSel && before.xorBits == now.xorBits && before.andBits == now.andBits &&
			before.colors == now.colors)
			return false;
		newStep(std::move(before));
		return true;
	}
	bool undoRedo(void *&from, void *&to)
	{
		continuable = false;
		if (!img || !count(from)) return false;
		auto &st = chain(from).steps;
		Snapshot now = snap(img);
		now.withSel = st.back().withSel;
		push(to, std::move(now));
		restore(img, st.back());
		st.pop_back();
		return true;
	}
	bool inImage(int32_t c, int32_t r) const
	{
		return img && c >= 0 && r >= 0 && c < img->iiHeader.biWidth && r < img->iiHeader.biHeight;
	}

	bool input(const std::string &verb, const std::vector<std::string> &args) override
	{
		std::string line = verb;
		for (auto &a : args) line += " " + a;
		auto refuse = [&](const char *why) { out("refused: " + line + ": " + why); return true; };
		if (verb != "pixel" || args.empty()) return false;
		if (!img) return refuse("no image");
		if (args[0] == "up" && args.size() == 1)
		{
			buttonDown = false;
			return true;
		}
		if ((args[0] != "down" && args[0] != "move") || args.size() != 3) return false;
		char *e1, *e2;
		long c = strtol(args[1].c_str(), &e1, 10), r = strtol(args[2].c_str(), &e2, 10);
		if (*e1 || *e2 || args[1].empty() || args[2].empty()) return false;
		if (!inImage(c, r)) return refuse("outside the image");
		if (args[0] == "move" && !buttonDown) return refuse("the button is not down");
		buttonDown = true;
		notifyParentPixel(this, args[0] == "down" ? NCF_LBUTTONDOWN : NCF_MOUSEMOVE, c, r);
		return true;
	}

	void describe(std::vector<std::string> &lines) override
	{
		std::string head = "pixeledit " + std::to_string(id) + ": zoom " + std::to_string(zoom);
		if (!img)
		{
			lines.push_back(head + ", no image");
			return;
		}
		const BITMAPINFOHEADER &h = img->iiHeader;
		const RECT &s = img->exSelection;
		lines.push_back(head + ", image " + std::to_string(h.biWidth) + " x " + std::to_string(h.biHeight) +
			" @ " + std::to_string(h.biBitCount) + " bit, selection " + std::to_string(s.left) + "," +
			std::to_string(s.top) + " - " + std::to_string(s.right) + "," + std::to_string(s.bottom));
		for (int32_t r = 0; r < h.biHeight; r++)
		{
			std::string l = "  row " + std::to_string(r) + ":";
			for (int32_t c = 0; c < h.biWidth; c++)
			{
				uint32_t v = 0;
				bool m = false;
				imageGetPixel(img, c, r, v, m);
				char b[12];
				snprintf(b, sizeof b, "%x", v);
				l += " " + (m ? std::string(".") : imageColorCount(img) ? std::string(b) : hex6(v));
			}
			lines.push_back(l);
		}
	}
};

static PixelEdit *pe(void *p) { return objectAs<PixelEdit>(p, Kind::PixelEdit); }
static PixelEdit *peImg(void *p)
{
	PixelEdit *e = pe(p);
	return e && e->img ? e : nullptr;
}

OG_API void *CPixelEdit_ConstructIconEditor(HANDLE hWndParent, uint32_t id, POINT pos, SIZE size, RECT padding)
{
	Wnd *parent = wndFromHandle(hWndParent);
	if (!parent) return nullptr;
	PixelEdit *e = new PixelEdit;
	createWindow(e, parent, id, WS_CHILD | WS_VISIBLE, u"", RECT {pos.x, pos.y, pos.x + size.cx, pos.y + size.cy});
	return e;
}

OG_API BOOL CPixelEdit_CheckType(void *p) { return pe(p) != nullptr; }

OG_API BOOL CPixelEdit_Destruct(void *p)
{
	return destructWnd(pe(p));
}

OG_API BOOL CPixelEdit_SetIconImage(void *p, ICONIMAGEEX *img)
{
	PixelEdit *e = pe(p);
	if (!e || !img) return false;
	e->img = img;
	e->buttonDown = e->continuable = false;
	invalidate(e->hWnd);
	return true;
}

OG_API ICONIMAGEEX *CPixelEdit_GetIconImage(void *p)
{
	PixelEdit *e = pe(p);
	return e ? e->img : nullptr;
}

OG_API BOOL CPixelEdit_SetPixel(void *p, int32_t col, int32_t row, uint32_t color, BOOL bMask, BOOL bContinues)
{
	PixelEdit *e = peImg(p);
	if (!e) return false;
	bool continues = bContinues && e->continuable && count(e->img->exUndoChain);
	if (!bContinues) e->continuable = false;
	uint32_t v;
	bool m;
	if (!imageGetPixel(e->img, col, row, v, m)) return false;
	if (!colorCount(e->img))
		color &= 0xFFFFFF;
	else if (color >= colorCount(e->img))
		return false;
	if (v == color && m == (bool)bMask) return false;
	if (continues && e->img->exRedoChain)
		chain(e->img->exRedoChain).steps.clear();
	else if (!continues)
		e->newStep(snap(e->img));
	e->continuable = true;
	return imageSetPixel(e->img, col, row, color, bMask);
}

OG_API BOOL CPixelEdit_GetPixel(void *p, int32_t col, int32_t row, uint32_t *color, BOOL *mask)
{
	PixelEdit *e = peImg(p);
	uint32_t v = 0;
	bool m = false;
	bool ok = e && imageGetPixel(e->img, col, row, v, m);
	if (color) *color = v;
	if (mask) *mask = m;
	return ok;
}

OG_API BOOL CPixelEdit_Fill(void *p, int32_t col, int32_t row, uint32_t color)
{
	PixelEdit *e = peImg(p);
	uint32_t v;
	bool m;
	if (!e || !imageGetPixel(e->img, col, row, v, m)) return false;
	ICONIMAGEEX *img = e->img;
	if (!colorCount(img))
		color &= 0xFFFFFF;
	else if (color >= colorCount(img))
		return false;
	Snapshot before = snap(img);
	int32_t w = img->iiHeader.biWidth, h = img->iiHeader.biHeight;
	std::vector<uint8_t> seen((size_t)w * h);
	std::vector<POINT> todo {{col, row}};
	seen[(size_t)row * w + col] = 1;
	while (!todo.empty())
	{
		POINT pt = todo.back();
		todo.pop_back();
		imageSetPixel(img, pt.x, pt.y, color, false);
		const POINT next[4] = {{pt.x - 1, pt.y}, {pt.x + 1, pt.y}, {pt.x, pt.y - 1}, {pt.x, pt.y + 1}};
		for (const POINT &n : next)
		{
			uint32_t nv;
			bool nm;
			if (!e->inImage(n.x, n.y) || seen[(size_t)n.y * w + n.x]) continue;
			if (!imageGetPixel(img, n.x, n.y, nv, nm) || nv != v || nm != m) continue;
			seen[(size_t)n.y * w + n.x] = 1;
			todo.push_back(n);
		}
	}
	return e->commit(std::move(before));
}

OG_API BOOL CPixelEdit_Undo(void *p)
{
	PixelEdit *e = peImg(p);
	return e && e->undoRedo(e->img->exUndoChain, e->img->exRedoChain);
}

OG_API BOOL CPixelEdit_Redo(void *p)
{
	PixelEdit *e = peImg(p);
	return e && e->undoRedo(e->img->exRedoChain, e->img->exUndoChain);
}

OG_API uint32_t CPixelEdit_CountUndoChain(void *p)
{
	PixelEdit *e = peImg(p);
	return e ? (uint32_t)count(e->img->exUndoChain) : 0;
}

OG_API uint32_t CPixelEdit_CountRedoChain(void *p)
{
	PixelEdit *e = peImg(p);
	return e ? (uint32_t)count(e->img->exRedoChain) : 0;
}

OG_API void CPixelEdit_ClearUndoChain(void *p)
{
	PixelEdit *e = peImg(p);
	if (e && e->img->exUndoChain) chain(e->img->exUndoChain).steps.clear();
	if (e) e->continuable = false;
}

OG_API void CPixelEdit_ClearRedoChain(void *p)
{
	PixelEdit *e = peImg(p);
	if (e && e->img->exRedoChain) chain(e->img->exRedoChain).steps.clear();
}

OG_API int32_t CPixelEdit_GetPreferredUndoRedoStackSize(void *p)
{
	PixelEdit *e = pe(p);
	return e ? e->stackSize : 0;
}

OG_API void CPixelEdit_SetPreferredUndoRedoStackSize(void *p, int32_t n)
{
	PixelEdit *e = pe(p);
	if (!e) return;
	e->stackSize = n;
	if (e->img)
	{
		e->trim(e->img->exUndoChain);
		e->trim(e->img->exRedoChain);
	}
}

OG_API BOOL CPixelEdit_SetColorTableColor(void *p, uint32_t index, uint32_t cr)
{
	PixelEdit *e = peImg(p);
	if (!e || index >= colorCount(e->img)) return false;
	Snapshot before = snap(e->img);
	RGBQUAD &q = e->img->iiColors[index];
	q.rgbRed = (uint8_t)cr;
	q.rgbGreen = (uint8_t)(cr >> 8);
	q.rgbBlue = (uint8_t)(cr >> 16);
	return e->commit(std::move(before));
}

OG_API BOOL CPixelEdit_GetColorTableColor(void *p, uint32_t index, uint32_t *cr)
{
	PixelEdit *e = peImg(p);
	if (!e || !cr || index >= colorCount(e->img)) return false;
	const RGBQUAD &q = e->img->iiColors[index];
	*cr = q.rgbRed | q.rgbGreen << 8 | q.rgbBlue << 16;
	return true;
}

OG_API uint32_t CPixelEdit_GetColorTableAARRGGBB(void *p, int32_t index)
{
	PixelEdit *e = peImg(p);
	if (!e || index < 0 || (size_t)index >= colorCount(e->img)) return 0;
	const RGBQUAD &q = e->img->iiColors[index];
	return (uint32_t)q.rgbReserved << 24 | q.rgbRed << 16 | q.rgbGreen << 8 | q.rgbBlue;
}

OG_API BOOL CPixelEdit_SetSelectionOrigin(void *p, int32_t col, int32_t row)
{
	PixelEdit *e = pe(p);
	if (!e || !e->inImage(col, row)) return false;
	e->img->exSelection = RECT {col, row, col, row};
	return true;
}

OG_API BOOL CPixelEdit_SetSelectionTerminus(void *p, int32_t col, int32_t row)
{
	PixelEdit *e = pe(p);
	if (!e || !e->inImage(col, row)) return false;
	e->img->exSelection.right = col;
	e->img->exSelection.bottom = row;
	return true;
}

OG_API POINT CPixelEdit_GetSelectionOrigin(void *p)
{
	PixelEdit *e = peImg(p);
	return e ? POINT {e->img->exSelection.left, e->img->exSelection.top} : POINT {0, 0};
}

OG_API POINT CPixelEdit_GetSelectionTerminus(void *p)
{
	PixelEdit *e = peImg(p);
	return e ? POINT {e->img->exSelection.right, e->img->exSelection.bottom} : POINT {0, 0};
}

OG_API BOOL CPixelEdit_ScaleSelection(void *p, uint16_t percent)
{
	PixelEdit *e = peImg(p);
	if (!e || !percent) return false;
	ICONIMAGEEX *img = e->img;
	RECT s = img->exSelection;
	if (s.left == s.right || s.top == s.bottom) return false;
	int32_t w = std::abs(s.right - s.left) + 1, h = std::abs(s.bottom - s.top) + 1;
	int32_t nw = std::max(1, (int32_t)((int64_t)w * percent / 100)), nh = std::max(1, (int32_t)((int64_t)h * percent / 100));
	int32_t dx = s.right < s.left ? -1 : 1, dy = s.bottom < s.top ? -1 : 1;
	Snapshot before = snap(img);
	std::vector<uint32_t> val((size_t)w * h);
	std::vector<uint8_t> msk((size_t)w * h);
	for (int32_t y = 0; y < h; y++)
		for (int32_t x = 0; x < w; x++)
		{
			bool m = true;
			uint32_t v = 0;
			imageGetPixel(img, s.left + dx * x, s.top + dy * y, v, m);
			val[(size_t)y * w + x] = v;
			msk[(size_t)y * w + x] = m;
			if (x >= nw || y >= nh) imageSetPixel(img, s.left + dx * x, s.top + dy * y, 0, true);
		}
	int32_t ex = 0, ey = 0;
	for (int32_t y = 0; y < nh; y++)
		for (int32_t x = 0; x < nw; x++)
		{
			size_t i = (size_t)((int64_t)y * h / nh) * w + (size_t)((int64_t)x * w / nw);
			if (imageSetPixel(img, s.left + dx * x, s.top + dy * y, val[i], msk[i]))
				ex = std::max(ex, x), ey = std::max(ey, y);
		}
	img->exSelection.right = s.left + dx * ex;
	img->exSelection.bottom = s.top + dy * ey;
	e->commit(std::move(before));
	return true;
}

OG_API BOOL CPixelEdit_ReplaceRegion(void *p, HANDLE hBitmap, RECT rc, BOOL bMirror)
{
	PixelEdit *e = peImg(p);
	Picture *pic = gdiAs<Picture>(hBitmap, GdiKind::Bitmap);
	if (!e || !pic || pic->pixels.size() < (size_t)pic->width * pic->height) return false;
	ICONIMAGEEX *img = e->img;
	int32_t x0 = std::max(0, std::min(rc.left, rc.right)), y0 = std::max(0, std::min(rc.top, rc.bottom));
	int32_t x1 = std::min({std::max(rc.left, rc.right), img->iiHeader.biWidth - 1, x0 + pic->width - 1});
	int32_t y1 = std::min({std::max(rc.top, rc.bottom), img->iiHeader.biHeight - 1, y0 + pic->height - 1});
	Snapshot before = snap(img);
	for (int32_t y = y0; y <= y1; y++)
		for (int32_t x = x0; x <= x1; x++)
		{
			int32_t sy = bMirror ? y1 - y : y - y0;
			uint32_t c = pic->pixels[(size_t)sy * pic->width + (x - x0)] & 0xFFFFFF;
			imageSetPixel(img, x, y, colorCount(img) ? (uint32_t)imageNearestIndex(img, c) : c, false);
		}
	e->commit(std::move(before));
	return true;
}

OG_API void CPixelEdit_SetZoom(void *p, int32_t zoom)
{
	PixelEdit *e = pe(p);
	if (e && zoom > 0)
	{
		e->zoom = zoom;
		invalidate(e->hWnd);
	}
}

OG_API int32_t CPixelEdit_GetZoom(void *p)
{
	PixelEdit *e = pe(p);
	return e ? e->zoom : 0;
}
