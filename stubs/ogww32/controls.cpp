// STAND-IN, not the real library: headless buttons, edit controls and statics (see core.h).
// Written from the C# callers only; nothing is drawn, state and messages are real.
#include "core.h"

enum : uint32_t
{
	BS_DEFPUSHBUTTON = 1, BS_GROUPBOX = 7, BS_AUTORADIOBUTTON = 9, BS_TYPEMASK = 0xF,
	BS_ICON = 0x40, BS_BITMAP = 0x80, BS_FLAT = 0x8000, SS_ICON = 3, SS_BITMAP = 0xE,
	SS_NOTIFY = 0x100, BN_CLICKED = 0, BST_CHECKED = 1, NCF_RBUTTONUP = 517,
};

// Prints a refusal of the action line made of verb and args.
static void refuse(const std::string &verb, const std::vector<std::string> &args, const char *why)
{
	std::string line = verb;
	for (auto &a : args) line += " " + a;
	out("refused: " + line + ": " + why);
}

static RECT rectAt(POINT pt, SIZE sz) { return {pt.x, pt.y, pt.x + sz.cx, pt.y + sz.cy}; }

// An icon or bitmap handle shown by a control; freed with the control unless shared.
struct ShownImage
{
	HANDLE h = nullptr;
	bool owned = false;
	~ShownImage() { drop(); }
	void drop()
	{
		GdiObj *o = owned ? gdiGet(h) : nullptr;
		if (o) gdiDelete(h, o->kind);
		h = nullptr;
		owned = false;
	}
	bool set(HANDLE n, bool shared)
	{
		GdiObj *o = gdiGet(n);
		if (n && (!o || (o->kind != GdiKind::Icon && o->kind != GdiKind::Bitmap))) return false;
		if (n != h) drop();
		h = n;
		owned = n && !shared;
		return true;
	}
};

// Creates w as a child of the window hWndParent; deletes w and gives null when that fails.
template <class T> static T *construct(T *w, HANDLE hWndParent, uint32_t id, uint32_t style, const RECT &rc)
{
	Wnd *parent = wndFromHandle(hWndParent);
	if (parent && createWindow(w, parent, id, style, u"", rc)) return w;
	delete w;
	return nullptr;
}

// ---------------------------------------------------------------------------------------------
// Buttons

struct Button : Wnd
{
	Button() : Wnd(Kind::Button) {}
	bool ownerdraw = false, checked = false, focusRect = false, lUp = false, rUp = false;
	bool orderIconFirst = false, horizontal = false;
	uint32_t bgColor = 0xF0F0F0, penColor = 0;
	int32_t penStyle = 2;
	ShownImage image;

	uint32_t type() const { return style & BS_TYPEMASK; }
	bool radio() const { return type() == BS_AUTORADIOBUTTON; }
	bool clickable() const override { return type() != BS_GROUPBOX; }
	int showOrder() const override { return 30; }

	void setChecked(bool c)
	{
		if (type() == BS_GROUPBOX) return;
		checked = c;
		if (c && radio() && parent)
		{
			auto &sib = parent->children;
			size_t me = 0, first = 0;
			while (me < sib.size() && sib[me] != this) me++;
			for (size_t i = 0; i <= me && i < sib.size(); i++)
				if (sib[i]->style & WS_GROUP) first = i;
			for (size_t i = first; i < sib.size(); i++)
			{
				if (i > first && (sib[i]->style & WS_GROUP)) break;
				Button *b = sib[i]->kind == Kind::Button ? static_cast<Button *>(sib[i]) : nullptr;
				if (b && b != this && b->radio() && b->checked)
				{
					b->checked = false;
					invalidate(b->hWnd);
				}
			}
		}
		invalidate(hWnd);
	}
	// A left click: the parent learns of it last, as it may destroy this button.
	void click()
	{
		if (radio()) setChecked(true);
		commandToParent(this, BN_CLICKED);
	}
	int32_t classProc(uint32_t uiMsg, uint32_t wParam, int32_t lParam) override
	{
		switch (uiMsg)
		{
		case BM_GETCHECK: return checked ? BST_CHECKED : 0;
		case BM_GETSTATE: return checked ? BST_CHECKED : 0;
		case BM_SETCHECK: setChecked(wParam == BST_CHECKED); return 0;
		case BM_CLICK: if (enabled() && clickable()) click(); return 0;
		}
		return Wnd::classProc(uiMsg, wParam, lParam);
	}
	bool input(const std::string &verb, const std::vector<std::string> &args) override
	{
		if (verb != "click" && verb != "rclick") return false;
		if (!clickable()) refuse(verb, args, "a group box");
		else if (!enabled()) refuse(verb, args, "disabled");
		else if (verb == "click") click();
		else if (!ownerdraw) refuse(verb, args, "takes no right click");
		else
		{
			// Right-button-up state sensitivity: the click also checks the button.
			if (rUp && radio()) setChecked(true);
			notifyParentPixel(this, NCF_RBUTTONUP, 0, 0);
		}
		return true;
	}
	void describe(std::vector<std::string> &lines) override
	{
		const char *name = type() == BS_GROUPBOX ? "groupbox" : (radio() && !ownerdraw) ? "radio" : "button";
		lines.push_back(std::string(name) + " " + std::to_string(id) + " " + quoted(text) +
			(checked ? " checked" : "") + (enabled() ? "" : " disabled"));
	}
};

static Button *buttonOf(HANDLE hWnd)
{
	Wnd *w = wndFromHandle(hWnd);
	return (w && w->kind == Kind::Button) ? static_cast<Button *>(w) : nullptr;
}
#define BUTTON(p, fail) Button *b = objectAs<Button>(p, Kind::Button); if (!b) return fail

static void *newButton(HANDLE hWndParent, uint32_t id, POINT pt, SIZE sz, BOOL bIsFlat, uint32_t bits, bool ownerdraw)
{
	Button *b = new Button;
	b->ownerdraw = ownerdraw;
	return construct(b, hWndParent, id, WS_CHILD | WS_VISIBLE | WS_TABSTOP | bits | (bIsFlat ? BS_FLAT : 0), rectAt(pt, sz));
}

OG_API void *CButton_ConstructPushButton(HANDLE hWndParent, uint32_t uiButtonID, POINT pt, SIZE sz, BOOL bIsFlat, BOOL bIsDefault)
{
	return newButton(hWndParent, uiButtonID, pt, sz, bIsFlat, bIsDefault ? BS_DEFPUSHBUTTON : 0, false);
}
OG_API void *CButton_ConstructBitmapButton(HANDLE hWndParent, uint32_t uiButtonID, POINT pt, SIZE sz, BOOL bIsFlat)
{
	return newButton(hWndParent, uiButtonID, pt, sz, bIsFlat, BS_BITMAP, false);
}
OG_API void *CButton_ConstructIconButton(HANDLE hWndParent, uint32_t uiButtonID, POINT pt, SIZE sz, BOOL bIsFlat)
{
	return newButton(hWndParent, uiButtonID, pt, sz, bIsFlat, BS_ICON, false);
}
OG_API void *CButton_ConstructOwnerdrawButton(HANDLE hWndParent, uint32_t uiButtonID, POINT pt, SIZE sz, BOOL bIsFlat, uint32_t dwRadioOrCheck)
{
	return newButton(hWndParent, uiButtonID, pt, sz, bIsFlat, dwRadioOrCheck, true);
}
OG_API BOOL CButton_CheckType(void *p) { return objectAs<Button>(p, Kind::Button) != nullptr; }
OG_API BOOL CButton_Destruct(void *p) { return destructWnd(objectAs<Button>(p, Kind::Button)); }

OG_API BOOL CButton_GetChecked(void *p) { BUTTON(p, 0); return b->checked; }
OG_API void CButton_SetChecked(void *p, BOOL bChecked) { BUTTON(p, ); b->setChecked(bChecked); }
OG_API BOOL CButton_GetCheckedForHWnd(HANDLE hWnd)
{
	Button *b = buttonOf(hWnd);
	return b && b->checked;
}
OG_API void CButton_SetCheckedForHWnd(HANDLE hWnd, BOOL bChecked)
{
	if (Button *b = buttonOf(hWnd)) b->setChecked(bChecked);
}

OG_API uint32_t CButton_GetOwnerdrawBgColor(void *p) { BUTTON(p, 0); return b->bgColor; }
OG_API void CButton_SetOwnerdrawBgColor(void *p, uint32_t cr) { BUTTON(p, ); b->bgColor = cr; invalidate(b->hWnd); }
OG_API uint32_t CButton_GetOwnerdrawBgColorForHWnd(HANDLE hWnd)
{
	Button *b = buttonOf(hWnd);
	return b ? b->bgColor : 0;
}
OG_API BOOL CButton_SetOwnerdrawBgColorForHWnd(HANDLE hWnd, uint32_t cr)
{
	Button *b = buttonOf(hWnd);
	if (!b) return 0;
	b->bgColor = cr;
	invalidate(hWnd);
	return 1;
}
OG_API uint32_t CButton_GetOwnerdrawFocusPenColor(void *p) { BUTTON(p, 0); return b->penColor; }
OG_API void CButton_SetOwnerdrawFocusPenColor(void *p, uint32_t cr) { BUTTON(p, ); b->penColor = cr; }
OG_API int32_t CButton_GetOwnerdrawFocusPenStyle(void *p) { BUTTON(p, 0); return b->penStyle; }
OG_API BOOL CButton_SetOwnerdrawFocusPenStyle(void *p, int32_t nStyle)
{
	BUTTON(p, 0);
	if (nStyle < 0 || nStyle > 6) return 0;      // PS_SOLID ... PS_INSIDEFRAME
	b->penStyle = nStyle;
	return 1;
}
OG_API BOOL CButton_GetOwnerdrawOrder(void *p) { BUTTON(p, 0); return b->orderIconFirst; }
OG_API void CButton_SetOwnerdrawOrder(void *p, BOOL bIconFirst) { BUTTON(p, ); b->orderIconFirst = bIconFirst; }
OG_API BOOL CButton_GetOwnerdrawOrientation(void *p) { BUTTON(p, 0); return b->horizontal; }
OG_API void CButton_SetOwnerdrawOrientation(void *p, BOOL bHorizontal) { BUTTON(p, ); b->horizontal = bHorizontal; }
OG_API BOOL CButton_GetFocusRect(void *p) { BUTTON(p, 0); return b->focusRect; }
OG_API void CButton_SetFocusRect(void *p, BOOL bFocused) { BUTTON(p, ); b->focusRect = bFocused; }
OG_API BOOL CButton_GetStateSensitivityLButtonUp(void *p) { BUTTON(p, 0); return b->lUp; }
OG_API void CButton_SetStateSensitivityLButtonUp(void *p, BOOL bOn) { BUTTON(p, ); b->lUp = bOn; }
OG_API BOOL CButton_GetStateSensitivityRButtonUp(void *p) { BUTTON(p, 0); return b->rUp; }
OG_API void CButton_SetStateSensitivityRButtonUp(void *p, BOOL bOn) { BUTTON(p, ); b->rUp = bOn; }
OG_API BOOL CButton_SetIcon(void *p, HANDLE image, BOOL bShared) { BUTTON(p, 0); return b->image.set(image, bShared); }
OG_API BOOL CButton_SetBitmap(void *p, HANDLE image, BOOL bShared) { BUTTON(p, 0); return b->image.set(image, bShared); }

// ---------------------------------------------------------------------------------------------
// Edit controls

struct Edit : Wnd
{
	Edit() : Wnd(Kind::Edit) {}
	int32_t selStart = 0, selEnd = 0;

	void textChanged() override { selStart = selEnd = 0; }
	int32_t classProc(uint32_t uiMsg, uint32_t wParam, int32_t lParam) override
	{
		int32_t len = (int32_t)text.size();
		switch (uiMsg)
		{
		case WM_CHAR:
			if (wParam == 8 && selStart == selEnd && selStart > 0) selStart--;
			text.erase(selStart, selEnd - selStart);
			if (wParam != 8) text.insert(text.begin() + selStart++, (char16_t)wParam);
			selEnd = selStart;
			invalidate(hWnd);
			return 0;
		case WM_KEYDOWN: case WM_KEYUP: return 0;
		case EM_GETSEL: return selStart | (selEnd << 16);
		case EM_SETSEL: {
			int32_t s = (int32_t)wParam, e = lParam;
			s = (s < 0 || s > len) ? len : s;
			e = (e < 0 || e > len) ? len : e;
			selStart = s < e ? s : e;
			selEnd = s < e ? e : s;
			return 0;
		}
		}
		return Wnd::classProc(uiMsg, wParam, lParam);
	}
	bool input(const std::string &verb, const std::vector<std::string> &args) override
	{
		if (verb != "type") return false;
		if (!enabled())
		{
			refuse(verb, args, "disabled");
			return true;
		}
		HANDLE h = hWnd;
		std::u16string typed = utf16(args.size() > 1 ? args[1] : "");
		if (typed.empty()) typed = u"\b";            // nothing typed: the old text is deleted
		sendMessage(h, EM_SETSEL, 0, -1);
		for (char16_t c : typed)
		{
			if (!wndFromHandle(h)) break;
			uint32_t vk = (c >= 'a' && c <= 'z') ? c - 32 : c;
			sendMessage(h, WM_KEYDOWN, vk, 1);
			sendMessage(h, WM_CHAR, c, 1);
			sendMessage(h, WM_KEYUP, vk, (int32_t)0xC0000001);
		}
		return true;
	}
	void describe(std::vector<std::string> &lines) override
	{
		lines.push_back("edit " + std::to_string(id) + " " + quoted(text) + (enabled() ? "" : " disabled"));
	}
};

OG_API BOOL CEdit_CheckType(void *p) { return objectAs<Edit>(p, Kind::Edit) != nullptr; }
OG_API void *CEdit_Construct(HANDLE hWndParent, uint32_t uiEditID, POINT pt, SIZE sz)
{
	return construct(new Edit, hWndParent, uiEditID, WS_CHILD | WS_TABSTOP | WS_BORDER, rectAt(pt, sz));
}
OG_API BOOL CEdit_Destruct(void *p) { return destructWnd(objectAs<Edit>(p, Kind::Edit)); }
OG_API HANDLE CEdit_Show(void *p)
{
	Edit *e = objectAs<Edit>(p, Kind::Edit);
	if (!e || !e->hWnd) return nullptr;
	e->style |= WS_VISIBLE;
	invalidate(e->hWnd);
	return e->hWnd;
}

// ---------------------------------------------------------------------------------------------
// Statics

struct Static : Wnd
{
	Static() : Wnd(Kind::Static) {}
	ShownImage image;
	void describe(std::vector<std::string> &lines) override
	{
		lines.push_back("static " + std::to_string(id) + " " + quoted(text));
	}
};

static void *newStatic(HANDLE hWndParent, uint32_t id, POINT pt, SIZE sz, BOOL bNotify, uint32_t bits)
{
	return construct(new Static, hWndParent, id, WS_CHILD | WS_VISIBLE | bits | (bNotify ? SS_NOTIFY : 0), rectAt(pt, sz));
}
OG_API void *CStatic_ConstructLabel(HANDLE hWndParent, uint32_t id, POINT pt, SIZE sz, BOOL bNotify)
{
	return newStatic(hWndParent, id, pt, sz, bNotify, 0);
}
OG_API void *CStatic_ConstructIcon(HANDLE hWndParent, uint32_t id, POINT pt, SIZE sz, BOOL bNotify)
{
	return newStatic(hWndParent, id, pt, sz, bNotify, SS_ICON);
}
OG_API void *CStatic_ConstructBitmap(HANDLE hWndParent, uint32_t id, POINT pt, SIZE sz, BOOL bNotify)
{
	return newStatic(hWndParent, id, pt, sz, bNotify, SS_BITMAP);
}
OG_API BOOL CStatic_CheckType(void *p) { return objectAs<Static>(p, Kind::Static) != nullptr; }
OG_API BOOL CStatic_Destruct(void *p) { return destructWnd(objectAs<Static>(p, Kind::Static)); }
OG_API BOOL CStatic_SetIcon(void *p, HANDLE hIco, BOOL bShared)
{
	Static *s = objectAs<Static>(p, Kind::Static);
	return s && s->image.set(hIco, bShared);
}
OG_API BOOL CStatic_SetBitmap(void *p, HANDLE hBmp, BOOL bShared)
{
	Static *s = objectAs<Static>(p, Kind::Static);
	return s && s->image.set(hBmp, bShared);
}

// A control of a dialog template (class 128 button, 129 edit, 130 static) as a child of dialog.
Wnd *createDialogControl(Wnd *dialog, uint16_t classId, uint32_t id, uint32_t style,
	const std::u16string &text, const RECT &rc, bool selected)
{
	Wnd *w = classId == 128 ? (Wnd *)new Button : classId == 129 ? (Wnd *)new Edit :
		classId == 130 ? (Wnd *)new Static : nullptr;
	if (!w) return nullptr;
	if (!createWindow(w, dialog, id, style, text, rc))
	{
		delete w;
		return nullptr;
	}
	if (selected && classId == 128) static_cast<Button *>(w)->setChecked(true);
	return w;
}
