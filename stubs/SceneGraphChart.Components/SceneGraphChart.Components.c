/* Stand-in for the native renderer SceneGraphChart.Components.dll: its C exports. It keeps the engine's
 * configuration, error handler, control factory and transaction count where the managed stand-in can reach
 * them, compares PNG images (read and written with libpng), and reads modification payloads through a
 * handler the managed stand-in registers. Nothing is rendered. */
#include <math.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <png.h>

typedef struct IUnknown IUnknown;
typedef struct {
    long (*QueryInterface)(IUnknown *self, const void *iid, void **out);
    uint32_t (*AddRef)(IUnknown *self);
    uint32_t (*Release)(IUnknown *self);
} IUnknownVtbl;
struct IUnknown { IUnknownVtbl *vtbl; };

typedef struct { double hTolerance, sTolerance, lTolerance, whitePoint, blackPoint, grayPoint; uint32_t jitter; } HSLTolerance;
typedef struct { double hAverageError, sAverageError, lAverageError; uint32_t pixelCount; double pixelError; } HSLError;

static IUnknown *g_configuration, *g_errorHandler, *g_controlFactory;
static int g_booted, g_transactions;
typedef int (*CastHandler)(IUnknown *data, int kind, void *out);
static CastHandler g_cast;

static void keep(IUnknown **slot, IUnknown *value)
{
    if (value) value->vtbl->AddRef(value);
    if (*slot) (*slot)->vtbl->Release(*slot);
    *slot = value;
}

static IUnknown *hand_out(IUnknown *value)
{
    if (value) value->vtbl->AddRef(value);
    return value;
}

int Melviren_SceneGraph_Bootup(IUnknown *configuration, IUnknown *errorHandler)
{
    if (!configuration || !errorHandler) return 0;
    keep(&g_configuration, configuration);
    keep(&g_errorHandler, errorHandler);
    g_booted = 1;
    return 1;
}

int Melviren_SceneGraph_Shutdown(void)
{
    int was = g_booted;
    keep(&g_configuration, NULL);
    keep(&g_errorHandler, NULL);
    g_booted = 0;
    return was;
}

void Melviren_SceneGraph_RegisterControlFactory(IUnknown *factory) { keep(&g_controlFactory, factory); }
void Melviren_SceneGraph_TransactionIncrement(void) { ++g_transactions; }
void Melviren_SceneGraph_TransactionDecrement(void) { if (g_transactions > 0) --g_transactions; }

/* Reached by the managed stand-in, which plays the engine's side of these objects. */
IUnknown *StandIn_Configuration(void) { return hand_out(g_configuration); }
IUnknown *StandIn_ErrorHandler(void) { return hand_out(g_errorHandler); }
IUnknown *StandIn_ControlFactory(void) { return hand_out(g_controlFactory); }
int StandIn_TransactionCount(void) { return g_transactions; }
void StandIn_SetCastHandler(CastHandler handler) { g_cast = handler; }

int Melviren_SceneGraph_Components_CastModificationDataToVector3(IUnknown *data, void *out)
{
    return data && g_cast ? g_cast(data, 0, out) : 0;
}

int Melviren_SceneGraph_Components_CastModificationDataToQuaternion(IUnknown *data, void *out)
{
    return data && g_cast ? g_cast(data, 1, out) : 0;
}

/* A BSTR holds UTF-16 text; the file names go to libpng as UTF-8. */
static char *from_bstr(const uint16_t *text)
{
    size_t n = 0, i, o = 0;
    char *out;
    while (text && text[n]) ++n;
    out = malloc(3 * n + 1);
    for (i = 0; i < n; ++i) {
        uint32_t c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
        if (c < 0x80) out[o++] = (char)c;
        else if (c < 0x800) { out[o++] = (char)(0xC0 | c >> 6); out[o++] = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { out[o++] = (char)(0xE0 | c >> 12); out[o++] = (char)(0x80 | (c >> 6 & 0x3F)); out[o++] = (char)(0x80 | (c & 0x3F)); }
        else { out = realloc(out, 3 * n + 2); out[o++] = (char)(0xF0 | c >> 18); out[o++] = (char)(0x80 | (c >> 12 & 0x3F)); out[o++] = (char)(0x80 | (c >> 6 & 0x3F)); out[o++] = (char)(0x80 | (c & 0x3F)); }
    }
    out[o] = 0;
    return out;
}

typedef struct { png_image info; uint8_t *pixels; } Picture;

static int read_png(const uint16_t *file, Picture *picture)
{
    char *path = from_bstr(file);
    memset(picture, 0, sizeof *picture);
    picture->info.version = PNG_IMAGE_VERSION;
    if (png_image_begin_read_from_file(&picture->info, path)) {
        picture->info.format = PNG_FORMAT_RGBA;
        picture->pixels = malloc(PNG_IMAGE_SIZE(picture->info));
        if (!png_image_finish_read(&picture->info, NULL, picture->pixels, 0, NULL)) {
            free(picture->pixels);
            picture->pixels = NULL;
        }
    }
    free(path);
    return picture->pixels != NULL;
}

static void write_png(const uint16_t *file, Picture *picture, uint8_t *pixels)
{
    char *path = from_bstr(file);
    if (file && *file) png_image_write_to_file(&picture->info, path, 0, pixels, 0, NULL);
    free(path);
}

typedef int (*Match)(const uint8_t *a, const uint8_t *b, const HSLTolerance *tolerance);

static int same_rgba(const uint8_t *a, const uint8_t *b, const HSLTolerance *tolerance)
{
    (void)tolerance;
    return memcmp(a, b, 4) == 0;
}

static void to_hsl(const uint8_t *p, double *h, double *s, double *l)
{
    double r = p[0] / 255.0, g = p[1] / 255.0, b = p[2] / 255.0;
    double max = fmax(r, fmax(g, b)), min = fmin(r, fmin(g, b)), d = max - min;
    *l = (max + min) / 2;
    *s = d == 0 ? 0 : d / (1 - fabs(2 * *l - 1));
    if (d == 0) *h = 0;
    else if (max == r) *h = fmod((g - b) / d + 6, 6) / 6;
    else if (max == g) *h = ((b - r) / d + 2) / 6;
    else *h = ((r - g) / d + 4) / 6;
}

/* Hue and saturation count only where they are meaningful: not near white or black, and hue not for grays. */
static void hsl_difference(const uint8_t *a, const uint8_t *b, const HSLTolerance *t, double *dh, double *ds, double *dl)
{
    double ha, sa, la, hb, sb, lb;
    to_hsl(a, &ha, &sa, &la);
    to_hsl(b, &hb, &sb, &lb);
    *dl = fabs(la - lb);
    *ds = *dh = 0;
    if (fmax(la, lb) > t->whitePoint || fmin(la, lb) < t->blackPoint) return;
    *ds = fabs(sa - sb);
    if (fmin(sa, sb) < t->grayPoint) return;
    *dh = fabs(ha - hb);
    if (*dh > 0.5) *dh = 1 - *dh;
}

static int same_hsl(const uint8_t *a, const uint8_t *b, const HSLTolerance *t)
{
    double dh, ds, dl;
    hsl_difference(a, b, t, &dh, &ds, &dl);
    return dh <= t->hTolerance && ds <= t->sTolerance && dl <= t->lTolerance;
}

/* A pixel of the first image matches when a pixel of the second within the jitter distance matches it.
 * Returns the count of unmatched pixels and marks them red in the difference image; -1 when an image
 * cannot be read, -2 when they differ in size. */
static long compare(const uint16_t *first, const uint16_t *second, uint32_t jitter, const uint16_t *diffImage,
                    Match match, const HSLTolerance *tolerance, HSLError *error, long *total)
{
    Picture a, b;
    long unmatched = -1, x, y, w, h;
    int ok = read_png(first, &a) & read_png(second, &b);
    if (ok && (a.info.width != b.info.width || a.info.height != b.info.height))
        unmatched = -2;
    else if (ok) {
        uint8_t *diff = malloc(PNG_IMAGE_SIZE(a.info));
        w = a.info.width;
        h = a.info.height;
        unmatched = 0;
        for (y = 0; y < h; ++y) {
            for (x = 0; x < w; ++x) {
                const uint8_t *p = a.pixels + 4 * (y * w + x), *q = b.pixels + 4 * (y * w + x);
                uint8_t *d = diff + 4 * (y * w + x);
                long dx, dy, found = 0;
                for (dy = -(long)jitter; dy <= (long)jitter && !found; ++dy)
                    for (dx = -(long)jitter; dx <= (long)jitter && !found; ++dx)
                        if (y + dy >= 0 && y + dy < h && x + dx >= 0 && x + dx < w)
                            found = match(p, b.pixels + 4 * ((y + dy) * w + x + dx), tolerance);
                if (error) {
                    double dh, ds, dl;
                    hsl_difference(p, q, tolerance, &dh, &ds, &dl);
                    error->hAverageError += dh;
                    error->sAverageError += ds;
                    error->lAverageError += dl;
                }
                if (!found) {
                    ++unmatched;
                    d[0] = 255; d[1] = 0; d[2] = 0; d[3] = 255;
                } else {
                    d[0] = d[1] = d[2] = (uint8_t)((p[0] + p[1] + p[2]) / 6); d[3] = 255;
                }
            }
        }
        *total = w * h;
        write_png(diffImage, &a, diff);
        free(diff);
    }
    free(a.pixels);
    free(b.pixels);
    return unmatched;
}

/* The share of unmatched pixels: 0 for equal images; 1 for images of different sizes; -1 when one cannot be read. */
double Melviren_SceneGraph_CompareImages(const uint16_t *first, const uint16_t *second, uint32_t jitter, const uint16_t *diffImage)
{
    long total = 0, unmatched = compare(first, second, jitter, diffImage, same_rgba, NULL, NULL, &total);
    if (unmatched < 0) return unmatched == -2 ? 1 : -1;
    return total ? (double)unmatched / total : 0;
}

double Melviren_SceneGraph_CompareImagesHSL(const uint16_t *first, const uint16_t *second, HSLTolerance tolerance, const uint16_t *diffImage, HSLError *error)
{
    long total = 0, unmatched;
    memset(error, 0, sizeof *error);
    unmatched = compare(first, second, tolerance.jitter, diffImage, same_hsl, &tolerance, error, &total);
    if (unmatched < 0) {
        error->pixelError = 1;
        return 1;
    }
    if (total) {
        error->hAverageError /= total;
        error->sAverageError /= total;
        error->lAverageError /= total;
    }
    error->pixelCount = (uint32_t)unmatched;
    error->pixelError = total ? (double)unmatched / total : 0;
    return error->pixelError;
}
