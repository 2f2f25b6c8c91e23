// STAND-IN, not the real library: headless column and row layouters (see core.h). Written from
// the C# callers only; they split an area among columns or rows and their cells and move the
// registered windows there.
#include "core.h"

#include <algorithm>
#include <cmath>

namespace
{

enum { AS_FLOAT_TB_LR_EQUALSIZE = 1, AS_SIGLEROW_FULLWIDTH_PREFERREDHEIGHT = 2,
	AS_SIGLECOLUMN_FULLWIDTH_PREFERREDHEIGHT = 3 };

// The share of a column, row or cell along the direction its container splits.
struct Dim { bool fixed; int32_t size; float weight; int32_t minimum; };

// A registered window: its imp pointer and the window handle it had (handles are never reused).
struct Reg { void *imp; HANDLE hWnd; };

struct Line;
struct Layouter;

struct Cell : Object
{
	explicit Cell(Dim d) : Object(Kind::LayouterCell), dim(d) {}
	Dim dim;
	Line *owner = nullptr;           // null once popped
	std::vector<Reg> wins;
	RECT padding {0, 0, 0, 0};
	int32_t strategy = -1, values[3] {0, 0, 0};
};

// A LayouterCol (cells stacked vertically) or a LayouterRow (cells side by side).
struct Line : Object
{
	Line(Kind k, Dim d) : Object(k), dim(d) {}
	~Line() override { for (Cell *c : cells) delete c; }
	Dim dim;
	Layouter *owner = nullptr;
	std::vector<Cell *> cells;
};

struct Layouter : Object
{
	using Object::Object;
	~Layouter() override { for (Line *l : lines) delete l; }
	std::vector<Line *> lines;
};

}

static Wnd *asWnd(const void *p)
{
	Object *o = findObject(p);
	return o && isWindowKind(o->kind) ? static_cast<Wnd *>(o) : nullptr;
}

static Wnd *live(const Reg &r)
{
	Wnd *w = asWnd(r.imp);
	return w && (!r.hWnd || w->hWnd == r.hWnd) ? w : nullptr;
}

// The live windows of c in order; forgets the dead ones.
static std::vector<Wnd *> windows(Cell *c)
{
	c->wins.erase(std::remove_if(c->wins.begin(), c->wins.end(), [](const Reg &r) { return !live(r); }),
		c->wins.end());
	std::vector<Wnd *> v;
	for (auto &r : c->wins) v.push_back(live(r));
	return v;
}

static void destroyAll(const std::vector<Reg> &wins)
{
	for (auto &r : wins)
		if (Wnd *w = live(r)) destroyWindow(w->hWnd);
}

template <class T> static T *first(const std::vector<T *> &v) { return v.empty() ? nullptr : v.front(); }

template <class T> static T *next(const std::vector<T *> &v, const void *cur)
{
	auto it = std::find(v.begin(), v.end(), static_cast<const T *>(cur));
	return it != v.end() && ++it != v.end() ? *it : nullptr;
}

template <class T> static T *popLast(std::vector<T *> &v)
{
	if (v.empty()) return nullptr;
	T *t = v.back();
	v.pop_back();
	t->owner = nullptr;
	return t;
}

template <class T> static void unlink(std::vector<T *> &v, T *t) { v.erase(std::remove(v.begin(), v.end(), t), v.end()); }

// ---------------------------------------------------------------------------------------------
// ColLayouter and RowLayouter

static Layouter *layouter(void *p, Kind k) { return objectAs<Layouter>(p, k); }

static BOOL destructLayouter(void *p, Kind k)
{
	Layouter *l = layouter(p, k);
	delete l;
	return l != nullptr;
}

static Line *addLine(void *p, Kind k, Kind lineKind, Dim d)
{
	Layouter *l = layouter(p, k);
	if (!l) return nullptr;
	Line *n = new Line(lineKind, d);
	n->owner = l;
	l->lines.push_back(n);
	return n;
}

static Line *firstLine(void *p, Kind k) { Layouter *l = layouter(p, k); return l ? first(l->lines) : nullptr; }
static Line *nextLine(void *p, Kind k, void *cur) { Layouter *l = layouter(p, k); return l ? next(l->lines, cur) : nullptr; }
static Line *popLine(void *p, Kind k) { Layouter *l = layouter(p, k); return l ? popLast(l->lines) : nullptr; }

OG_API void *CColLayouter_Construct() { return new Layouter(Kind::ColLayouter); }
OG_API BOOL CColLayouter_CheckType(void *p) { return layouter(p, Kind::ColLayouter) != nullptr; }
OG_API BOOL CColLayouter_Destruct(void *p) { return destructLayouter(p, Kind::ColLayouter); }
OG_API void *CColLayouter_AddColFixedWidth(void *p, int32_t width)
{
	return addLine(p, Kind::ColLayouter, Kind::LayouterCol, {true, width, 0, 0});
}
OG_API void *CColLayouter_AddColVariableWidth(void *p, float weight, int32_t minimum)
{
	return addLine(p, Kind::ColLayouter, Kind::LayouterCol, {false, 0, weight, minimum});
}
OG_API void *CColLayouter_First(void *p) { return firstLine(p, Kind::ColLayouter); }
OG_API void *CColLayouter_Next(void *p, void *col) { return nextLine(p, Kind::ColLayouter, col); }
OG_API void *CColLayouter_PopLast(void *p) { return popLine(p, Kind::ColLayouter); }

OG_API void *CRowLayouter_Construct() { return new Layouter(Kind::RowLayouter); }
OG_API BOOL CRowLayouter_CheckType(void *p) { return layouter(p, Kind::RowLayouter) != nullptr; }
OG_API BOOL CRowLayouter_Destruct(void *p) { return destructLayouter(p, Kind::RowLayouter); }
OG_API void *CRowLayouter_AddRowFixedHeight(void *p, int32_t height)
{
	return addLine(p, Kind::RowLayouter, Kind::LayouterRow, {true, height, 0, 0});
}
OG_API void *CRowLayouter_AddRowVariableHeight(void *p, float weight, int32_t minimum)
{
	return addLine(p, Kind::RowLayouter, Kind::LayouterRow, {false, 0, weight, minimum});
}
OG_API void *CRowLayouter_First(void *p) { return firstLine(p, Kind::RowLayouter); }
OG_API void *CRowLayouter_Next(void *p, void *row) { return nextLine(p, Kind::RowLayouter, row); }
OG_API void *CRowLayouter_PopLast(void *p) { return popLine(p, Kind::RowLayouter); }

// ---------------------------------------------------------------------------------------------
// LayouterCol and LayouterRow

static Line *line(void *p, Kind k) { return objectAs<Line>(p, k); }

static Cell *addCell(void *p, Kind k, void *windowImp, Dim d)
{
	Line *l = line(p, k);
	Wnd *w = asWnd(windowImp);
	if (!l || (windowImp && !w)) return nullptr;
	Cell *c = new Cell(d);
	c->owner = l;
	if (w) c->wins.push_back({w, w->hWnd});
	l->cells.push_back(c);
	return c;
}

static BOOL destructLine(void *p, Kind k)
{
	Line *l = line(p, k);
	if (!l) return false;
	if (l->owner) unlink(l->owner->lines, l);
	delete l;
	return true;
}

static Cell *firstCell(void *p, Kind k) { Line *l = line(p, k); return l ? first(l->cells) : nullptr; }
static Cell *nextCell(void *p, Kind k, void *cur) { Line *l = line(p, k); return l ? next(l->cells, cur) : nullptr; }
static Cell *popCell(void *p, Kind k) { Line *l = line(p, k); return l ? popLast(l->cells) : nullptr; }

OG_API BOOL CLayouterCol_CheckType(void *p) { return line(p, Kind::LayouterCol) != nullptr; }
OG_API void *CLayouterCol_AddCellFixedDimension(void *p, const char16_t *name, void *windowImp, int32_t size)
{
	return addCell(p, Kind::LayouterCol, windowImp, {true, size, 0, 0});
}
OG_API void *CLayouterCol_AddCellVariableDimension(void *p, const char16_t *name, void *windowImp, float weight,
	int32_t minimum)
{
	return addCell(p, Kind::LayouterCol, windowImp, {false, 0, weight, minimum});
}
OG_API BOOL CLayouterCol_Destruct(void *p) { return destructLine(p, Kind::LayouterCol); }
OG_API void *CLayouterCol_First(void *p) { return firstCell(p, Kind::LayouterCol); }
OG_API void *CLayouterCol_Next(void *p, void *cell) { return nextCell(p, Kind::LayouterCol, cell); }
OG_API void *CLayouterCol_PopLast(void *p) { return popCell(p, Kind::LayouterCol); }

OG_API BOOL CLayouterRow_CheckType(void *p) { return line(p, Kind::LayouterRow) != nullptr; }
OG_API void *CLayouterRow_AddCellFixedDimension(void *p, const char16_t *name, void *windowImp, int32_t size)
{
	return addCell(p, Kind::LayouterRow, windowImp, {true, size, 0, 0});
}
OG_API void *CLayouterRow_AddCellVariableDimension(void *p, const char16_t *name, void *windowImp, float weight,
	int32_t minimum)
{
	return addCell(p, Kind::LayouterRow, windowImp, {false, 0, weight, minimum});
}
OG_API BOOL CLayouterRow_Destruct(void *p) { return destructLine(p, Kind::LayouterRow); }
OG_API void *CLayouterRow_First(void *p) { return firstCell(p, Kind::LayouterRow); }
OG_API void *CLayouterRow_Next(void *p, void *cell) { return nextCell(p, Kind::LayouterRow, cell); }
OG_API void *CLayouterRow_PopLast(void *p) { return popCell(p, Kind::LayouterRow); }

// ---------------------------------------------------------------------------------------------
// LayouterCell

static Cell *cell(void *p) { return objectAs<Cell>(p, Kind::LayouterCell); }

OG_API BOOL CLayouterCell_CheckType(void *p) { return cell(p) != nullptr; }

OG_API BOOL CLayouterCell_Destruct(void *p, BOOL bDestroyGdiResources)
{
	Cell *c = cell(p);
	if (!c) return false;
	if (c->owner) unlink(c->owner->cells, c);
	std::vector<Reg> wins = std::move(c->wins);
	delete c;
	if (bDestroyGdiResources) destroyAll(wins);
	return true;
}

OG_API BOOL CLayouterCell_Clear(void *p, BOOL bDestroyGdiResources)
{
	Cell *c = cell(p);
	if (!c) return false;
	std::vector<Reg> wins = std::move(c->wins);
	c->wins.clear();
	if (bDestroyGdiResources) destroyAll(wins);
	return true;
}

OG_API void *CLayouterCell_GetFirstRegisteredWindow(void *p)
{
	Cell *c = cell(p);
	return c ? first(windows(c)) : nullptr;
}

OG_API void *CLayouterCell_FirstWindow(void *p) { return CLayouterCell_GetFirstRegisteredWindow(p); }

OG_API void CLayouterCell_SetPadding(void *p, RECT rcPadding)
{
	if (Cell *c = cell(p)) c->padding = rcPadding;
}

OG_API BOOL CLayouterCell_UpgradeToMultipeWindows(void *p, void **windowImps, int32_t n, int32_t strategy,
	int32_t v1, int32_t v2, int32_t v3)
{
	Cell *c = cell(p);
	if (!c || n < 0 || (n && !windowImps)) return false;
	c->wins.resize(std::min<size_t>(c->wins.size(), 1));
	for (int32_t i = 0; i < n; i++)
	{
		Wnd *w = asWnd(windowImps[i]);
		if (w && std::none_of(c->wins.begin(), c->wins.end(), [w](const Reg &r) { return r.imp == w; }))
			c->wins.push_back({w, w->hWnd});
	}
	c->strategy = strategy;
	c->values[0] = v1, c->values[1] = v2, c->values[2] = v3;
	return true;
}

OG_API int32_t CLayouterCell_CountRegisteredWindows(void *p)
{
	Cell *c = cell(p);
	return c ? (int32_t)windows(c).size() : 0;
}

OG_API void *CLayouterCell_TryGetRegisteredWindow(void *p, int32_t index)
{
	Cell *c = cell(p);
	if (!c) return nullptr;
	std::vector<Wnd *> v = windows(c);
	return index >= 0 && index < (int32_t)v.size() ? v[index] : nullptr;
}

OG_API void *CLayouterCell_GetNextRegisteredWindow(void *p, void *windowImp)
{
	Cell *c = cell(p);
	return c && windowImp ? next(windows(c), windowImp) : nullptr;
}

// ---------------------------------------------------------------------------------------------
// Placement

// Lengths of the parts d within total: fixed parts first, the rest shared by weight, no variable
// part below its minimum.
static std::vector<int32_t> split(const std::vector<Dim> &d, int32_t total)
{
	size_t n = d.size();
	std::vector<int32_t> len(n);
	std::vector<bool> done(n);
	auto weight = [&](size_t i) { return (double)std::max(d[i].weight, 0.f); };
	for (size_t i = 0; i < n; i++)
		if (d[i].fixed) len[i] = std::max(d[i].size, 0), done[i] = true;
	int32_t rest;
	double weights;
	for (bool again = true; again;)
	{
		rest = total, weights = 0, again = false;
		for (size_t i = 0; i < n; i++)
			if (done[i]) rest -= len[i];
			else weights += weight(i);
		rest = std::max(rest, 0);
		for (size_t i = 0; i < n && !again; i++)
			if (!done[i] && (weights > 0 ? rest * weight(i) / weights : 0) < d[i].minimum)
				len[i] = d[i].minimum, done[i] = again = true;
	}
	double sum = 0;
	int32_t given = 0;
	for (size_t i = 0; i < n; i++)
		if (!done[i])
		{
			sum += weight(i);
			int32_t end = weights > 0 ? (int32_t)std::lround(rest * std::min(sum / weights, 1.0)) : 0;
			len[i] = end - given;
			given = end;
		}
	return len;
}

// The parts of area along x (horizontal) or y, clipped to the area.
template <class T> static std::vector<RECT> segments(const RECT &a, const std::vector<T *> &parts, bool horizontal)
{
	std::vector<Dim> d;
	for (T *t : parts) d.push_back(t->dim);
	int32_t from = horizontal ? a.left : a.top, to = std::max(from, horizontal ? a.right : a.bottom);
	std::vector<RECT> r;
	for (int32_t v : split(d, to - from))
	{
		int32_t s = std::min(from, to), e = std::min(from + v, to);
		r.push_back(horizontal ? RECT {s, a.top, e, a.bottom} : RECT {a.left, s, a.right, e});
		from += v;
	}
	return r;
}

static void placeCell(Cell *c, const RECT &rc, std::vector<std::pair<Reg, RECT>> &places)
{
	RECT r {std::min(rc.left + c->padding.left, rc.right), std::min(rc.top + c->padding.top, rc.bottom),
		rc.right - c->padding.right, rc.bottom - c->padding.bottom};
	r.right = std::max(r.right, r.left), r.bottom = std::max(r.bottom, r.top);
	int32_t n = (int32_t)windows(c).size(), W = r.right - r.left, H = r.bottom - r.top;
	int32_t cols = c->strategy == AS_SIGLEROW_FULLWIDTH_PREFERREDHEIGHT ? n : (int32_t)std::ceil(std::sqrt(n));
	int32_t rows = cols ? (n + cols - 1) / cols : 0;
	for (int32_t k = 0; k < n; k++)
	{
		RECT q;
		if (c->strategy == AS_SIGLECOLUMN_FULLWIDTH_PREFERREDHEIGHT)
		{
			int32_t h = c->values[1] > 0 ? c->values[1] : H / n, t = std::min(r.top + k * h, r.bottom);
			q = {r.left, t, r.right, std::min(t + h, r.bottom)};
		}
		else
		{
			bool byCol = c->strategy == AS_FLOAT_TB_LR_EQUALSIZE;
			int32_t x = byCol ? k / rows : k % cols, y = byCol ? k % rows : k / cols;
			q = {r.left + W * x / cols, r.top + H * y / rows, r.left + W * (x + 1) / cols, r.top + H * (y + 1) / rows};
		}
		places.push_back({c->wins[k], q});
	}
}

void layoutPlace(Object *layouter, const RECT &area)
{
	Object *o = findObject(layouter);
	if (!o || (o->kind != Kind::ColLayouter && o->kind != Kind::RowLayouter)) return;
	Layouter *l = static_cast<Layouter *>(o);
	bool cols = o->kind == Kind::ColLayouter;
	std::vector<std::pair<Reg, RECT>> places;
	std::vector<RECT> lineRects = segments(area, l->lines, cols);
	for (size_t i = 0; i < l->lines.size(); i++)
	{
		std::vector<RECT> cellRects = segments(lineRects[i], l->lines[i]->cells, !cols);
		for (size_t j = 0; j < cellRects.size(); j++)
			placeCell(l->lines[i]->cells[j], cellRects[j], places);
	}
	for (auto &p : places)
		if (Wnd *w = live(p.first)) w->place(p.second);
}
