// STAND-IN, not the real library: headless dialogs built from templates, and the Win32 dialog
// helpers (see core.h). Written from the C# callers only; a modal dialog reads action lines.
#include "core.h"

Wnd *createDialogControl(Wnd *dialog, uint16_t classId, uint32_t id, uint32_t style,
	const std::u16string &text, const RECT &rc, bool selected);      // controls.cpp

enum : uint32_t { WS_POPUP = 0x80000000, WS_CAPTION = 0x00C00000, ITEM_FLAG_SELECTED = 1 };

struct DlgItem
{
	uint32_t style;
	RECT rc;
	uint16_t id, classId, flags;
	std::u16string label;
};

struct Dialog : Wnd
{
	Dialog() : Wnd(Kind::Dialog)
	{
		deleteWithWindow = false;
		fontFace = u"MS Shell Dlg";
		fontSize = 8;
		fontWeight = 400;
	}
	HANDLE owner = nullptr;
	SIZES initial {0, 0};
	std::vector<DlgItem> items;
	int32_t result = 0;

	int32_t classProc(uint32_t uiMsg, uint32_t wParam, int32_t lParam) override
	{
		if (uiMsg == WM_INITDIALOG) return 1;
		if (uiMsg == WM_COMMAND && ((wParam & 0xFFFF) == IDOK || (wParam & 0xFFFF) == IDCANCEL))
		{
			result = wParam & 0xFFFF;
			return 0;
		}
		return Wnd::classProc(uiMsg, wParam, lParam);
	}
	void describe(std::vector<std::string> &lines) override
	{
		lines.push_back("dialog " + quoted(text));
		for (Wnd *c : children)
		{
			std::vector<std::string> sub;
			c->describe(sub);
			for (auto &l : sub) lines.push_back("  " + l);
		}
	}
};

#define DIALOG(p, fail) Dialog *d = objectAs<Dialog>(p, Kind::Dialog); if (!d) return fail

OG_API void *CDialog_ConstructDialog(HANDLE hWndParent, const char16_t *wszTitle, SIZES size, uint32_t crBgColor)
{
	Dialog *d = new Dialog;
	d->owner = hWndParent;
	d->text = str16(wszTitle);
	d->initial = size;
	return d;
}
OG_API void CDialog_AddControl(void *p, uint32_t dwStyle, uint32_t dwExStyle, int16_t x, int16_t y, int16_t w,
	int16_t h, uint16_t id, uint16_t classId, const char16_t *wszLabel, uint16_t flags)
{
	DIALOG(p, );
	d->items.push_back({dwStyle, {x, y, x + w, y + h}, id, classId, flags, str16(wszLabel)});
}
OG_API BOOL CDialog_CheckType(void *p) { return objectAs<Dialog>(p, Kind::Dialog) != nullptr; }
OG_API SIZES CDialog_GetInitialSize(void *p) { DIALOG(p, SIZES {}); return d->initial; }
OG_API BOOL CDialog_PrepareFont(void *p, const char16_t *wszFace, int32_t nSize, int32_t lWeight)
{
	DIALOG(p, 0);
	d->fontFace = str16(wszFace);
	d->fontSize = nSize;
	d->fontWeight = lWeight;
	return 1;
}
OG_API char16_t *CDialog_GetCoFontFace(void *p) { DIALOG(p, nullptr); return coString(d->fontFace); }
OG_API int32_t CDialog_GetFontSize(void *p) { DIALOG(p, 0); return d->fontSize; }
OG_API BOOL CDialog_Destruct(void *p, BOOL bDestroyWindow)
{
	DIALOG(p, 0);
	if (d->hWnd && bDestroyWindow) destroyWindow(d->hWnd);
	delete d;
	return 1;
}

OG_API int32_t CDialog_Run(void *p, BOOL bModal)
{
	DIALOG(p, -1);
	if (d->hWnd) return -1;
	RECT rc {0, 0, d->initial.cx, d->initial.cy};
	if (!createWindow(d, wndFromHandle(d->owner), 0, WS_POPUP | WS_CAPTION | WS_VISIBLE, d->text, rc)) return -1;
	for (const DlgItem &it : d->items)
		createDialogControl(d, it.classId, it.id, it.style, it.label, it.rc, it.flags & ITEM_FLAG_SELECTED);
	HANDLE h = d->hWnd;
	d->result = 0;
	sendMessage(h, WM_INITDIALOG, 0, 0);
	std::vector<std::string> lines;
	d->describe(lines);
	for (auto &l : lines) out(l);
	if (!bModal) return IDOK;

	Wnd *outer = modalScope();
	setModalScope(d);
	std::string line;
	while (!d->result && d->hWnd)
	{
		pumpMessages();
		if (d->result) break;
		if (!readInput(line) || handleLine(line, d) == LineResult::Close) d->result = IDCANCEL;
	}
	setModalScope(outer);
	int32_t result = d->result == IDOK ? IDOK : IDCANCEL;
	if (d->hWnd) destroyWindow(d->hWnd);
	out("dialog " + quoted(d->text) + " ended: " + (result == IDOK ? "OK" : "Cancel"));
	return result;
}

// ---------------------------------------------------------------------------------------------
// Win32 dialog helpers

OG_API BOOL CheckRadioButton(HANDLE hDlg, int32_t nIDFirst, int32_t nIDLast, int32_t nIDCheck)
{
	Wnd *dlg = wndFromHandle(hDlg);
	if (!dlg) return 0;
	std::vector<std::pair<HANDLE, int32_t>> targets;
	for (Wnd *c : dlg->children)
		if ((int32_t)c->id >= nIDFirst && (int32_t)c->id <= nIDLast) targets.push_back({c->hWnd, (int32_t)c->id});
	for (auto &t : targets) sendMessage(t.first, BM_SETCHECK, t.second == nIDCheck ? 1 : 0, 0);
	return 1;
}

OG_API uint32_t GetDlgItemInt(HANDLE hDlg, int32_t nIDDlgItem, BOOL *lpTranslated, BOOL bSigned)
{
	Wnd *dlg = wndFromHandle(hDlg);
	Wnd *c = dlg ? findById(dlg, (uint32_t)nIDDlgItem) : nullptr;
	if (lpTranslated) *lpTranslated = 0;
	if (!c) return 0;
	const std::u16string &s = c->text;
	size_t i = 0, n = s.size();
	while (i < n && (s[i] == ' ' || s[i] == '\t')) i++;
	bool neg = bSigned && i < n && s[i] == '-';
	if (neg) i++;
	size_t digits = i;
	int64_t v = 0;
	for (; i < n && s[i] >= '0' && s[i] <= '9'; i++)
	{
		v = v * 10 + (s[i] - '0');
		if (v > 0xFFFFFFFFLL) return 0;
	}
	if (i == digits) return 0;
	while (i < n && (s[i] == ' ' || s[i] == '\t')) i++;
	if (i < n) return 0;
	if (neg) v = -v;
	if (bSigned && (v > INT32_MAX || v < INT32_MIN)) return 0;
	if (lpTranslated) *lpTranslated = 1;
	return (uint32_t)v;
}
