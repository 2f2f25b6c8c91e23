// STAND-IN, not the real library: part of the headless replacement for ogww32.dll (see core.h).
// icon.cpp: icon objects (CIcon_*), .ico reading and writing, icon and bitmap pictures, stock icons.
#include "core.h"
#include <cstdio>
#include <cstdlib>
#include <cstring>

namespace {

struct IconObj : Object
{
	IconObj() : Object(Kind::Icon) {}
	~IconObj() override
	{
		for (ICONIMAGEEX *img : images)
			imageFree(img);
	}
	std::u16string path;
	std::vector<ICONIMAGEEX *> images;
};

struct Images
{
	std::vector<ICONIMAGEEX *> v;
	~Images()
	{
		for (ICONIMAGEEX *img : v)
			imageFree(img);
	}
};

uint32_t rd(const uint8_t *p, int bytes)
{
	uint32_t v = 0;
	for (int i = bytes - 1; i >= 0; i--)
		v = v << 8 | p[i];
	return v;
}

void put(std::vector<uint8_t> &f, uint32_t v, int bytes)
{
	for (int i = 0; i < bytes; i++)
		f.push_back((uint8_t)(v >> 8 * i));
}

// Reads a .ico file: ICONDIR, ICONDIRENTRYs, BMP images (header with doubled height, palette,
// XOR rows, AND rows). False for anything malformed or PNG-compressed.
bool icoRead(const uint8_t *b, size_t n, std::vector<ICONIMAGEEX *> &out)
{
	if (!b || n < 6 || rd(b, 2) != 0 || rd(b + 2, 2) != 1 || 6 + 16 * (size_t)rd(b + 4, 2) > n)
		return false;
	for (uint32_t i = 0, count = rd(b + 4, 2); i < count; i++)
	{
		uint64_t off = rd(b + 6 + 16 * i + 12, 4);
		if (off + 40 > n || !memcmp(b + off, "\x89PNG", 4))
			return false;
		BITMAPINFOHEADER h;
		memcpy(&h, b + off, sizeof h);
		int bits = h.biBitCount;
		int32_t w = h.biWidth, ht = h.biHeight / 2;
		uint32_t full = bits <= 8 ? 1u << bits : 0, ncol = h.biClrUsed ? h.biClrUsed : full;
		if (h.biSize < 40 || w <= 0 || ht <= 0 || w > 4096 || ht > 4096 || h.biCompression ||
			(bits != 1 && bits != 4 && bits != 8 && bits != 24 && bits != 32) || (full && ncol > full) || ncol > 256)
			return false;
		uint64_t pal = off + h.biSize, xorB = (uint64_t)imageRowBytes(w, bits) * ht,
			andB = (uint64_t)imageRowBytes(w, 1) * ht, xo = pal + 4 * ncol;
		if (xo + xorB + andB > n)
			return false;
		ICONIMAGEEX *img = (ICONIMAGEEX *)calloc(1, sizeof(ICONIMAGEEX));
		out.push_back(img);
		img->iiHeader = h;
		img->iiHeader.biSize = sizeof(BITMAPINFOHEADER);
		img->iiHeader.biHeight = ht;
		img->iiHeader.biPlanes = 1;
		img->iiHeader.biSizeImage = (uint32_t)xorB;
		img->iiHeader.biClrUsed = full;
		if (full)
		{
			img->iiColors = (RGBQUAD *)calloc(full, sizeof(RGBQUAD));
			memcpy(img->iiColors, b + pal, 4 * (full < ncol ? full : ncol));
		}
		img->iiXOR = (uint8_t *)malloc(xorB);
		memcpy(img->iiXOR, b + xo, xorB);
		img->iiAND = (uint8_t *)malloc(andB);
		memcpy(img->iiAND, b + xo + xorB, andB);
	}
	return true;
}

std::vector<uint8_t> icoWrite(const std::vector<ICONIMAGEEX *> &images)
{
	std::vector<uint8_t> f;
	put(f, 0, 2), put(f, 1, 2), put(f, (uint32_t)images.size(), 2);
	uint32_t offset = 6 + 16 * (uint32_t)images.size();
	for (const ICONIMAGEEX *img : images)
	{
		const BITMAPINFOHEADER &h = img->iiHeader;
		int colors = imageColorCount(img);
		uint32_t bytes = 40 + 4 * colors + (imageRowBytes(h.biWidth, h.biBitCount) + imageRowBytes(h.biWidth, 1)) * h.biHeight;
		f.push_back((uint8_t)(h.biWidth >= 256 ? 0 : h.biWidth));
		f.push_back((uint8_t)(h.biHeight >= 256 ? 0 : h.biHeight));
		f.push_back((uint8_t)(colors < 256 ? colors : 0));
		f.push_back(0);
		put(f, 1, 2), put(f, h.biBitCount, 2), put(f, bytes, 4), put(f, offset, 4);
		offset += bytes;
	}
	for (const ICONIMAGEEX *img : images)
	{
		BITMAPINFOHEADER h = img->iiHeader;
		int colors = imageColorCount(img);
		uint32_t xorB = imageRowBytes(h.biWidth, h.biBitCount) * h.biHeight, andB = imageRowBytes(h.biWidth, 1) * h.biHeight;
		h.biSize = 40, h.biHeight *= 2, h.biPlanes = 1, h.biCompression = 0, h.biSizeImage = xorB + andB;
		h.biClrUsed = colors, h.biClrImportant = 0;
		const uint8_t *p = (const uint8_t *)&h;
		f.insert(f.end(), p, p + 40);
		if (colors)
		{
			p = (const uint8_t *)img->iiColors;
			f.insert(f.end(), p, p + 4 * colors);
		}
		f.insert(f.end(), img->iiXOR, img->iiXOR + xorB);
		f.insert(f.end(), img->iiAND, img->iiAND + andB);
	}
	return f;
}

// ---- Pictures

// The image as 0xAARRGGBB pixels, scaled (nearest neighbour) to w x h; mirror flips it vertically.
// A 32-bit image without any alpha takes its transparency from the mask.
Picture *toPicture(GdiKind k, const ICONIMAGEEX *img, int32_t w, int32_t h, bool mirror)
{
	const BITMAPINFOHEADER &ih = img->iiHeader;
	int32_t sw = ih.biWidth, sh = ih.biHeight;
	if (w <= 0 || h <= 0)
		w = sw, h = sh;
	bool alpha = false;
	if (ih.biBitCount == 32)
		for (uint32_t i = 3; i < imageRowBytes(sw, 32) * sh && !alpha; i += 4)
			alpha = img->iiXOR[i] != 0;
	Picture *p = new Picture(k);
	p->width = w, p->height = h;
	p->pixels.resize((size_t)w * h), p->mask.resize((size_t)w * h);
	for (int32_t y = 0; y < h; y++)
		for (int32_t x = 0; x < w; x++)
		{
			int32_t sx = (int32_t)((int64_t)x * sw / w), sy = (int32_t)((int64_t)y * sh / h);
			if (mirror)
				sy = sh - 1 - sy;
			uint32_t v = 0, a = 255;
			bool m = false;
			imageGetPixel(img, sx, sy, v, m);
			if (imageColorCount(img))
				v = imagePaletteRGB(img, v);
			if (alpha)
				a = img->iiXOR[(size_t)(sh - 1 - sy) * imageRowBytes(sw, 32) + sx * 4 + 3];
			else if (m)
				a = 0;
			p->pixels[(size_t)y * w + x] = a << 24 | v;
			p->mask[(size_t)y * w + x] = alpha ? a == 0 : m;
		}
	return p;
}

// Decodes .ico bytes and renders the image closest to w x h (the first one when no size is given).
Picture *fromBytes(GdiKind k, const void *bytes, uint16_t count, int32_t w, int32_t h, bool mirror)
{
	Images all;
	if (!icoRead((const uint8_t *)bytes, count, all.v) || all.v.empty())
		return nullptr;
	const ICONIMAGEEX *best = all.v[0];
	long bestScore = -1;
	for (const ICONIMAGEEX *img : all.v)
	{
		long score = labs((long)img->iiHeader.biWidth - w) + labs((long)img->iiHeader.biHeight - h);
		if (w > 0 && h > 0 && (bestScore < 0 || score < bestScore || (score == bestScore &&
			img->iiHeader.biBitCount > best->iiHeader.biBitCount)))
			best = img, bestScore = score;
	}
	return toPicture(k, best, w, h, mirror);
}

Picture *clonePicture(HANDLE h, GdiKind k)
{
	Picture *src = gdiAs<Picture>(h, k);
	return src ? new Picture(*src) : nullptr;
}

void grayscale(Picture *p)
{
	for (uint32_t &c : p->pixels)
	{
		uint32_t g = ((c >> 16 & 255) * 299 + (c >> 8 & 255) * 587 + (c & 255) * 114) / 1000;
		c = (c & 0xFF000000) | g << 16 | g << 8 | g;
	}
}

// The palette holds 16 COLORREFs (0x00BBGGRR), the palette size of the editor's images.
void colorscale(Picture *p, const uint32_t *palette)
{
	for (uint32_t &c : p->pixels)
	{
		long bestD = -1;
		uint32_t best = 0;
		for (int i = 0; i < 16; i++)
		{
			uint32_t q = palette[i];
			long dr = (long)(q & 255) - (c >> 16 & 255), dg = (long)(q >> 8 & 255) - (c >> 8 & 255),
				db = (long)(q >> 16 & 255) - (c & 255), d = dr * dr + dg * dg + db * db;
			if (bestD < 0 || d < bestD)
				bestD = d, best = swapRB(q);
		}
		c = (c & 0xFF000000) | best;
	}
}

HANDLE add(Picture *p)
{
	return p ? gdiAdd(p) : nullptr;
}

IconObj *icon(const void *p)
{
	return objectAs<IconObj>(p, Kind::Icon);
}

ICONIMAGEEX *image(const void *p, uint16_t index)
{
	IconObj *o = icon(p);
	return o && index < o->images.size() ? o->images[index] : nullptr;
}

bool insert(const void *p, uint16_t index, ICONIMAGEEX *img)
{
	IconObj *o = icon(p);
	if (!o || !img)
	{
		imageFree(img);
		return false;
	}
	o->images.insert(o->images.begin() + (index < o->images.size() ? index : o->images.size()), img);
	return true;
}

// A blank (all transparent) 32-bit placeholder .ico with one image for each size.
std::vector<uint8_t> stockIcon(std::initializer_list<int> sizes)
{
	Images all;
	for (int s : sizes)
	{
		ICONIMAGEEX *img = imageCreate(s, s, 0);
		memset(img->iiXOR, 0, img->iiHeader.biSizeImage);
		memset(img->iiAND, 0xFF, imageRowBytes(s, 1) * s);
		all.v.push_back(img);
	}
	return icoWrite(all.v);
}

} // namespace

// ---- Icon objects

OG_API HANDLE CIcon_ConstructFromInitialParams(int32_t nColors, int32_t nWidth, int32_t nHeight, const char16_t *wszFilePath)
{
	ICONIMAGEEX *img = imageCreate(nWidth, nHeight, nColors);
	if (!img)
		return nullptr;
	IconObj *o = new IconObj;
	o->path = str16(wszFilePath);
	o->images.push_back(img);
	return o;
}

OG_API HANDLE CIcon_ConstructFromFile(const char16_t *wszFilePath)
{
	FILE *f = fopen(utf8(str16(wszFilePath)).c_str(), "rb");
	if (!f)
		return nullptr;
	std::vector<uint8_t> b;
	uint8_t buf[65536];
	for (size_t r; (r = fread(buf, 1, sizeof buf, f)) > 0;)
		b.insert(b.end(), buf, buf + r);
	fclose(f);
	Images all;
	if (!icoRead(b.data(), b.size(), all.v))
		return nullptr;
	IconObj *o = new IconObj;
	o->path = str16(wszFilePath);
	o->images.swap(all.v);
	return o;
}

OG_API BOOL CIcon_CheckType(HANDLE p) { return icon(p) != nullptr; }

OG_API BOOL CIcon_Destruct(HANDLE p)
{
	IconObj *o = icon(p);
	delete o;
	return o != nullptr;
}

OG_API char16_t *CIcon_GetCoFilePath(HANDLE p)
{
	IconObj *o = icon(p);
	return o ? coString(o->path) : nullptr;
}

OG_API uint16_t CIcon_GetImageCount(HANDLE p)
{
	IconObj *o = icon(p);
	return o ? (uint16_t)o->images.size() : 0;
}

OG_API ICONIMAGEEX *CIcon_GetImage(HANDLE p, uint16_t wImageIndex) { return image(p, wImageIndex); }

OG_API int32_t CIcon_GetImageColorTableColorCount(HANDLE p, uint16_t wImageIndex)
{
	ICONIMAGEEX *img = image(p, wImageIndex);
	return img ? imageColorCount(img) : 0;
}

OG_API uint32_t CIcon_GetImageColorTableColorRef(HANDLE p, uint16_t wImageIndex, uint8_t byColorIndex)
{
	ICONIMAGEEX *img = image(p, wImageIndex);
	if (!img || !img->iiColors || byColorIndex >= imageColorCount(img))
		return 0;
	const RGBQUAD &q = img->iiColors[byColorIndex];
	return (uint32_t)q.rgbBlue << 16 | q.rgbGreen << 8 | q.rgbRed;
}

OG_API int32_t CIcon_GetImageColorTableColorIndex(HANDLE p, uint16_t wImageIndex, uint32_t crColor)
{
	ICONIMAGEEX *img = image(p, wImageIndex);
	for (int i = 0, n = img && img->iiColors ? imageColorCount(img) : 0; i < n; i++)
		if (CIcon_GetImageColorTableColorRef(p, wImageIndex, (uint8_t)i) == (crColor & 0xFFFFFF))
			return i;
	return -1;
}

OG_API BOOL CIcon_SetImageColorTableColorRef(HANDLE p, uint16_t wImageIndex, uint8_t byColorIndex, uint32_t crColor)
{
	ICONIMAGEEX *img = image(p, wImageIndex);
	if (!img || !img->iiColors || byColorIndex >= imageColorCount(img))
		return false;
	img->iiColors[byColorIndex] = RGBQUAD {(uint8_t)(crColor >> 16), (uint8_t)(crColor >> 8), (uint8_t)crColor, 0};
	return true;
}

// Inserts a copy of the image (its own header tells the palette size).
OG_API BOOL CIcon_InsertImage(HANDLE p, uint16_t wImageIndex, int32_t nPaletteColorCount, ICONIMAGEEX *pIconImageEx)
{
	if (!pIconImageEx || !pIconImageEx->iiXOR || !pIconImageEx->iiAND || (imageColorCount(pIconImageEx) && !pIconImageEx->iiColors) ||
		(!imageColorCount(pIconImageEx) && pIconImageEx->iiHeader.biBitCount != 24 && pIconImageEx->iiHeader.biBitCount != 32))
		return false;
	return insert(p, wImageIndex, imageCopy(pIconImageEx));
}

OG_API BOOL CIcon_InsertSampleImage(HANDLE p, uint16_t wImageIndex, int32_t nPaletteColorCount, int32_t lWidth, int32_t lHeight)
{
	return insert(p, wImageIndex, imageCreate(lWidth, lHeight, nPaletteColorCount));
}

OG_API BOOL CIcon_RemoveImage(HANDLE p, uint16_t wImageIndex)
{
	IconObj *o = icon(p);
	if (!o || wImageIndex >= o->images.size())
		return false;
	imageFree(o->images[wImageIndex]);
	o->images.erase(o->images.begin() + wImageIndex);
	return true;
}

OG_API BOOL CIcon_SwapImage(HANDLE p, uint16_t wOldImageIndex, uint16_t wNewImageIndex)
{
	IconObj *o = icon(p);
	if (!o || wOldImageIndex >= o->images.size() || wNewImageIndex >= o->images.size())
		return false;
	std::swap(o->images[wOldImageIndex], o->images[wNewImageIndex]);
	return true;
}

OG_API BOOL CIcon_SaveAs(HANDLE p, const char16_t *wszFilePath)
{
	IconObj *o = icon(p);
	std::u16string path = str16(wszFilePath);
	if (!o || path.empty())
		return false;
	std::vector<uint8_t> b = icoWrite(o->images);
	FILE *f = fopen(utf8(path).c_str(), "wb");
	if (!f)
		return false;
	bool ok = fwrite(b.data(), 1, b.size(), f) == b.size();
	ok = fclose(f) == 0 && ok;
	if (ok)
		o->path = path;
	return ok;
}

// ---- Icon and bitmap pictures

OG_API HANDLE CIcon_CreateDDBIconFromBytes(const void *pbIconBytes, uint16_t wByteCount, int32_t lWidth, int32_t lHeight, BOOL bMirror)
{
	return add(fromBytes(GdiKind::Icon, pbIconBytes, wByteCount, lWidth, lHeight, bMirror));
}

OG_API HANDLE CIcon_CreateDDBIconFromImage(const ICONIMAGEEX *pIconImageEx, BOOL bMirror)
{
	if (!pIconImageEx || !pIconImageEx->iiXOR || !pIconImageEx->iiAND || pIconImageEx->iiHeader.biWidth <= 0 ||
		pIconImageEx->iiHeader.biHeight <= 0)
		return nullptr;
	return add(toPicture(GdiKind::Icon, pIconImageEx, 0, 0, bMirror));
}

OG_API HANDLE CIcon_CreateGrayscaleIcon(HANDLE hIcon)
{
	Picture *p = clonePicture(hIcon, GdiKind::Icon);
	if (p)
		grayscale(p);
	return add(p);
}

OG_API HANDLE CIcon_CreateColorscaleIcon(HANDLE hIcon, const uint32_t *pPalette)
{
	Picture *p = pPalette ? clonePicture(hIcon, GdiKind::Icon) : nullptr;
	if (p)
		colorscale(p, pPalette);
	return add(p);
}

// Same size, 32 bits: the original over its shadow, shifted by 1 and 2 pixels right and down.
OG_API HANDLE CIcon_CreateCastShadowIcon(HANDLE hIcon)
{
	Picture *src = gdiAs<Picture>(hIcon, GdiKind::Icon);
	if (!src)
		return nullptr;
	Picture *p = new Picture(*src);
	p->bitCount = 32;
	int32_t w = p->width, h = p->height;
	p->mask.assign((size_t)w * h, 0);
	for (int32_t y = 0; y < h; y++)
		for (int32_t x = 0; x < w; x++)
		{
			uint32_t sa = 0;
			for (int d = 1; d <= 2; d++)
				if (x >= d && y >= d)
				{
					uint32_t a = (src->pixels[(size_t)(y - d) * w + x - d] >> 24) * (d == 1 ? 128 : 64) / 255;
					sa = a > sa ? a : sa;
				}
			uint32_t c = src->pixels[(size_t)y * w + x], a = c >> 24, outA = a + sa * (255 - a) / 255, rgb = 0;
			for (int s = 0; s < 24 && outA; s += 8)
				rgb |= ((c >> s & 255) * a / outA) << s;
			p->pixels[(size_t)y * w + x] = outA << 24 | rgb;
			p->mask[(size_t)y * w + x] = outA == 0;
		}
	return gdiAdd(p);
}

OG_API BOOL CIcon_LoadIconBitmapsFromBytes(const void *pbIconBytes, uint16_t wByteCount, int32_t lWidth, int32_t lHeight,
	BOOL bDeviceCompatible, BOOL bMirror, BOOL bMaskNeeded, HANDLE *pHBmpColor, HANDLE *pHBmpMask)
{
	Picture *color = fromBytes(GdiKind::Bitmap, pbIconBytes, wByteCount, lWidth, lHeight, bMirror);
	if (!color || !pHBmpColor || !pHBmpMask)
	{
		delete color;
		return false;
	}
	*pHBmpMask = nullptr;
	if (bMaskNeeded)
	{
		Picture *mask = new Picture(*color);
		mask->bitCount = 1;
		for (size_t i = 0; i < mask->pixels.size(); i++)
			mask->pixels[i] = mask->mask[i] ? 0xFFFFFFFF : 0xFF000000;
		*pHBmpMask = gdiAdd(mask);
	}
	*pHBmpColor = gdiAdd(color);
	return true;
}

// Color: rows top-down, 4 bytes B G R A a pixel; mask: rows top-down padded to 4 bytes, 1 bit a pixel
// (high bit first), bit set = transparent. Both malloc'ed.
OG_API BOOL CIcon_LoadIconBitmapsBytesFromBytes(const void *pbIconBytes, uint16_t wByteCount, int32_t lWidth, int32_t lHeight,
	uint8_t **ppColorBmpBytes, uint8_t **ppMaskBmpBytes)
{
	Picture *p = fromBytes(GdiKind::Bitmap, pbIconBytes, wByteCount, lWidth, lHeight, false);
	if (!p || !ppColorBmpBytes || !ppMaskBmpBytes)
	{
		delete p;
		return false;
	}
	uint32_t maskRow = imageRowBytes(p->width, 1);
	uint8_t *c = (uint8_t *)malloc(p->pixels.size() * 4), *m = (uint8_t *)calloc((size_t)maskRow * p->height, 1);
	memcpy(c, p->pixels.data(), p->pixels.size() * 4);
	for (int32_t y = 0; y < p->height; y++)
		for (int32_t x = 0; x < p->width; x++)
			if (p->mask[(size_t)y * p->width + x])
				m[(size_t)y * maskRow + x / 8] |= (uint8_t)(0x80 >> x % 8);
	delete p;
	*ppColorBmpBytes = c, *ppMaskBmpBytes = m;
	return true;
}

OG_API HANDLE CBitmap_CreateGrayscaleBitmap(HANDLE hBitmap)
{
	Picture *p = clonePicture(hBitmap, GdiKind::Bitmap);
	if (p)
		grayscale(p);
	return add(p);
}

OG_API HANDLE CBitmap_CreateColorscaleBitmap(HANDLE hBitmap, const uint32_t *pPalette)
{
	Picture *p = pPalette ? clonePicture(hBitmap, GdiKind::Bitmap) : nullptr;
	if (p)
		colorscale(p, pPalette);
	return add(p);
}

// ---- Stock icons: the art is missing, so each is a blank placeholder of the size its name gives.

#define STOCK_ICON(NAME, ...) \
	static const std::vector<uint8_t> &stock_##NAME() { static const std::vector<uint8_t> b = stockIcon({__VA_ARGS__}); return b; } \
	OG_API uint16_t ICO_##NAME##_ByteCount() { return (uint16_t)stock_##NAME().size(); } \
	OG_API const uint8_t *ICO_##NAME##_Bytes() { return stock_##NAME().data(); }

STOCK_ICON(APPLICATION, 16, 32)
STOCK_ICON(CLOCKWISE_16, 16)
STOCK_ICON(COPY_13, 13)
STOCK_ICON(COPY_16, 16)
STOCK_ICON(COUNTERCLOCKWISE_16, 16)
STOCK_ICON(ERAZER_16, 16)
STOCK_ICON(EXIT_13, 13)
STOCK_ICON(FILLER_16, 16)
STOCK_ICON(INFO_16, 16)
STOCK_ICON(NEW2_13, 13)
STOCK_ICON(NEW2_16, 16)
STOCK_ICON(OPEN2_13, 13)
STOCK_ICON(OPEN2_16, 16)
STOCK_ICON(PASTE_13, 13)
STOCK_ICON(PASTE_16, 16)
STOCK_ICON(PEN_16, 16)
STOCK_ICON(PIPETTE_16, 16)
STOCK_ICON(REDO_13, 13)
STOCK_ICON(REDO_16, 16)
STOCK_ICON(RESIZE_13, 13)
STOCK_ICON(SAVEAS_13, 13)
STOCK_ICON(SAVEAS_16, 16)
STOCK_ICON(SAVE_13, 13)
STOCK_ICON(SAVE_16, 16)
STOCK_ICON(SELECT_16, 16)
STOCK_ICON(UNDO_13, 13)
STOCK_ICON(UNDO_16, 16)
STOCK_ICON(ZOOMIN_13, 13)
STOCK_ICON(ZOOMIN_16, 16)
STOCK_ICON(ZOOMOUT_13, 13)
STOCK_ICON(ZOOMOUT_16, 16)
