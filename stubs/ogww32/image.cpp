// STAND-IN, not the real library: part of the headless replacement for ogww32.dll (see core.h).
// image.cpp: pixel access on icon images (ICONIMAGEEX), standard palettes.
#include "core.h"
#include <cstdlib>
#include <cstring>

static const uint32_t kPalette16[16] = {
	0x000000, 0x800000, 0x008000, 0x808000, 0x000080, 0x800080, 0x008080, 0xC0C0C0,
	0x808080, 0xFF0000, 0x00FF00, 0xFFFF00, 0x0000FF, 0xFF00FF, 0x00FFFF, 0xFFFFFF,
};

// 16 standard colors, a 6x6x6 color cube, 24 grays.
static uint32_t standardPalette256(int index)
{
	if (index < 0 || index > 255)
		return 0;
	if (index < 16)
		return kPalette16[index];
	if (index < 232)
	{
		int i = index - 16;
		return (uint32_t)((i / 36) * 0x33) << 16 | (uint32_t)((i / 6 % 6) * 0x33) << 8 | (uint32_t)(i % 6 * 0x33);
	}
	uint32_t g = 8 + (index - 232) * 10;
	return g << 16 | g << 8 | g;
}

int imageColorCount(const ICONIMAGEEX *img)
{
	switch (img->iiHeader.biBitCount)
	{
	case 1: return 2;
	case 4: return 16;
	case 8: return 256;
	default: return 0;
	}
}

uint32_t imageRowBytes(int32_t width, uint16_t bitCount)
{
	return (uint32_t)(((int64_t)width * bitCount + 31) / 32 * 4);
}

static bool inside(const ICONIMAGEEX *img, int32_t col, int32_t row)
{
	return img && img->iiXOR && img->iiAND && col >= 0 && row >= 0 && col < img->iiHeader.biWidth &&
		row < img->iiHeader.biHeight;
}

bool imageGetPixel(const ICONIMAGEEX *img, int32_t col, int32_t row, uint32_t &value, bool &mask)
{
	if (!inside(img, col, row))
		return false;
	const BITMAPINFOHEADER &h = img->iiHeader;
	int32_t r = h.biHeight - 1 - row;
	const uint8_t *p = img->iiXOR + (size_t)r * imageRowBytes(h.biWidth, h.biBitCount);
	switch (h.biBitCount)
	{
	case 1: value = p[col / 8] >> (7 - col % 8) & 1; break;
	case 4: value = p[col / 2] >> (col % 2 ? 0 : 4) & 15; break;
	case 8: value = p[col]; break;
	case 24: p += col * 3; value = p[2] << 16 | p[1] << 8 | p[0]; break;
	case 32: p += col * 4; value = p[2] << 16 | p[1] << 8 | p[0]; break;
	default: return false;
	}
	mask = img->iiAND[(size_t)r * imageRowBytes(h.biWidth, 1) + col / 8] >> (7 - col % 8) & 1;
	return true;
}

// For 32 bits the alpha byte follows the mask: 0 where transparent, 255 elsewhere.
bool imageSetPixel(ICONIMAGEEX *img, int32_t col, int32_t row, uint32_t value, bool mask)
{
	if (!inside(img, col, row))
		return false;
	const BITMAPINFOHEADER &h = img->iiHeader;
	int32_t r = h.biHeight - 1 - row;
	uint8_t *p = img->iiXOR + (size_t)r * imageRowBytes(h.biWidth, h.biBitCount);
	switch (h.biBitCount)
	{
	case 1: { int s = 7 - col % 8; p[col / 8] = (uint8_t)((p[col / 8] & ~(1 << s)) | (value & 1) << s); break; }
	case 4: { int s = col % 2 ? 0 : 4; p[col / 2] = (uint8_t)((p[col / 2] & ~(15 << s)) | (value & 15) << s); break; }
	case 8: p[col] = (uint8_t)value; break;
	case 24: case 32:
		p += col * (h.biBitCount / 8);
		p[0] = (uint8_t)value; p[1] = (uint8_t)(value >> 8); p[2] = (uint8_t)(value >> 16);
		if (h.biBitCount == 32)
			p[3] = mask ? 0 : 255;
		break;
	default: return false;
	}
	uint8_t &m = img->iiAND[(size_t)r * imageRowBytes(h.biWidth, 1) + col / 8];
	uint8_t bit = (uint8_t)(0x80 >> col % 8);
	m = mask ? (m | bit) : (m & ~bit);
	return true;
}

uint32_t imagePaletteRGB(const ICONIMAGEEX *img, uint32_t index)
{
	if (!img->iiColors || index >= (uint32_t)imageColorCount(img))
		return 0;
	const RGBQUAD &q = img->iiColors[index];
	return (uint32_t)q.rgbRed << 16 | q.rgbGreen << 8 | q.rgbBlue;
}

int imageNearestIndex(const ICONIMAGEEX *img, uint32_t rgb)
{
	int best = -1, n = img->iiColors ? imageColorCount(img) : 0;
	long bestD = 0;
	for (int i = 0; i < n; i++)
	{
		uint32_t c = imagePaletteRGB(img, i);
		long dr = (long)(c >> 16 & 255) - (rgb >> 16 & 255), dg = (long)(c >> 8 & 255) - (rgb >> 8 & 255),
			db = (long)(c & 255) - (rgb & 255);
		long d = dr * dr + dg * dg + db * db;
		if (best < 0 || d < bestD)
			best = i, bestD = d;
	}
	return best;
}

ICONIMAGEEX *imageCreate(int32_t width, int32_t height, int colors)
{
	uint16_t bits = colors == 16 ? 4 : colors == 256 ? 8 : colors == 0 ? 32 : 0;
	if (!bits || width <= 0 || height <= 0)
		return nullptr;
	ICONIMAGEEX *img = (ICONIMAGEEX *)calloc(1, sizeof(ICONIMAGEEX));
	BITMAPINFOHEADER &h = img->iiHeader;
	h.biSize = sizeof(BITMAPINFOHEADER);
	h.biWidth = width;
	h.biHeight = height;
	h.biPlanes = 1;
	h.biBitCount = bits;
	h.biSizeImage = imageRowBytes(width, bits) * height;
	h.biClrUsed = colors;
	img->iiXOR = (uint8_t *)calloc(h.biSizeImage, 1);
	img->iiAND = (uint8_t *)calloc((size_t)imageRowBytes(width, 1) * height, 1);
	if (colors)
	{
		img->iiColors = (RGBQUAD *)calloc(colors, sizeof(RGBQUAD));
		for (int i = 0; i < colors; i++)
		{
			uint32_t c = colors == 16 ? kPalette16[i] : standardPalette256(i);
			img->iiColors[i] = RGBQUAD {(uint8_t)c, (uint8_t)(c >> 8), (uint8_t)(c >> 16), 0};
		}
	}
	else
		for (uint32_t i = 3; i < h.biSizeImage; i += 4)
			img->iiXOR[i] = 255;
	return img;
}

static void *dup(const void *p, size_t n)
{
	if (!p)
		return nullptr;
	void *q = malloc(n ? n : 1);
	memcpy(q, p, n);
	return q;
}

ICONIMAGEEX *imageCopy(const ICONIMAGEEX *img)
{
	if (!img)
		return nullptr;
	ICONIMAGEEX *c = (ICONIMAGEEX *)calloc(1, sizeof(ICONIMAGEEX));
	const BITMAPINFOHEADER &h = img->iiHeader;
	c->iiHeader = h;
	c->iiColors = (RGBQUAD *)dup(img->iiColors, imageColorCount(img) * sizeof(RGBQUAD));
	c->iiXOR = (uint8_t *)dup(img->iiXOR, (size_t)imageRowBytes(h.biWidth, h.biBitCount) * h.biHeight);
	c->iiAND = (uint8_t *)dup(img->iiAND, (size_t)imageRowBytes(h.biWidth, 1) * h.biHeight);
	return c;
}

void imageFree(ICONIMAGEEX *img)
{
	if (!img)
		return;
	if (img->exUndoChain)
		undoChainFree(img->exUndoChain);
	if (img->exRedoChain)
		undoChainFree(img->exRedoChain);
	free(img->iiColors);
	free(img->iiXOR);
	free(img->iiAND);
	free(img);
}
