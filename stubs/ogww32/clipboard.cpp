// STAND-IN, not the real library: part of the headless replacement for ogww32.dll and user32
// (see core.h). clipboard.cpp: the process clipboard, which holds at most one image.
#include "core.h"
#include <memory>

OG_API ICONIMAGEEX *CIcon_GetImage(HANDLE pIconImp, uint16_t wImageIndex);

namespace {
enum : uint32_t { CF_BITMAP = 2, CF_DIB = 8, CF_DIBV5 = 17 };
std::unique_ptr<Picture> clip;
bool opened = false;
}

static void clipboardSetImage(const Picture &pic)
{
	clip.reset(new Picture(pic));
	clip->kind = GdiKind::Bitmap;
}

OG_API BOOL OpenClipboard(HANDLE hWndNewOwner)
{
	opened = true;
	return true;
}

OG_API BOOL CloseClipboard()
{
	bool was = opened;
	opened = false;
	return was;
}

// An image is offered as CF_DIB, CF_BITMAP and CF_DIBV5, in that order.
OG_API uint32_t EnumClipboardFormats(uint32_t uiFormat)
{
	if (!opened || !clip)
		return 0;
	switch (uiFormat)
	{
	case 0: return CF_DIB;
	case CF_DIB: return CF_BITMAP;
	case CF_BITMAP: return CF_DIBV5;
	default: return 0;
	}
}

// The region (right and bottom exclusive, clipped to the image) as opaque pixels.
OG_API BOOL CIcon_ToClipBoard(HANDLE pIconImp, HANDLE hWndOwner, int32_t nImageIndex, RECT rc)
{
	const ICONIMAGEEX *img = nImageIndex >= 0 && nImageIndex <= 0xFFFF ? CIcon_GetImage(pIconImp, (uint16_t)nImageIndex) : nullptr;
	if (!img || !img->iiXOR || !img->iiAND)
		return false;
	int32_t l = rc.left > 0 ? rc.left : 0, t = rc.top > 0 ? rc.top : 0;
	int32_t r = rc.right < img->iiHeader.biWidth ? rc.right : img->iiHeader.biWidth;
	int32_t b = rc.bottom < img->iiHeader.biHeight ? rc.bottom : img->iiHeader.biHeight;
	if (r <= l || b <= t)
		return false;
	Picture pic(GdiKind::Bitmap);
	pic.width = r - l, pic.height = b - t;
	for (int32_t y = t; y < b; y++)
		for (int32_t x = l; x < r; x++)
		{
			uint32_t v = 0;
			bool m = false;
			imageGetPixel(img, x, y, v, m);
			pic.pixels.push_back(0xFF000000 | (imageColorCount(img) ? imagePaletteRGB(img, v) : v));
		}
	clipboardSetImage(pic);
	return true;
}

// The clipboard image cut to the top left maxWidth x maxHeight; pixels stay RGB.
OG_API HANDLE CBitmap_FromClipBoard(uint32_t uiClipBordFormat, uint16_t wTargetBitCount, int32_t iTargetMaxWidth, int32_t iTargetMaxHeight)
{
	if (!clip || (uiClipBordFormat != CF_DIB && uiClipBordFormat != CF_BITMAP))
		return nullptr;
	int32_t w = clip->width < iTargetMaxWidth ? clip->width : iTargetMaxWidth;
	int32_t h = clip->height < iTargetMaxHeight ? clip->height : iTargetMaxHeight;
	if (w <= 0 || h <= 0)
		return nullptr;
	Picture *p = new Picture(GdiKind::Bitmap);
	p->width = w, p->height = h, p->bitCount = wTargetBitCount;
	for (int32_t y = 0; y < h; y++)
		for (int32_t x = 0; x < w; x++)
		{
			size_t i = (size_t)y * clip->width + x;
			p->pixels.push_back(clip->pixels[i]);
			if (!clip->mask.empty())
				p->mask.push_back(clip->mask[i]);
		}
	return gdiAdd(p);
}

OG_API BOOL CBitmap_ToClipBoard(HANDLE hWndOwner, HANDLE hbmpSource)
{
	const Picture *p = gdiAs<Picture>(hbmpSource, GdiKind::Bitmap);
	if (!p)
		return false;
	clipboardSetImage(*p);
	return true;
}
