/*
 * Stand-in for the handheld device: the coredll.dll and sms.dll functions the program imports
 * (Utility, GARLATOTextBox, GARLATOComboBox, Win32Helper). Built into libcoredll.so and
 * libsms.so beside the exe, where Mono finds them. The platform type is "PocketPC" unless
 * DEVICE_PLATFORM_TYPE asks for another ("SmartPhone"); the device name is fixed; the phone
 * number comes from DEVICE_PHONE_NUMBER, and without it SmsGetPhoneNumber fails. GradientFill
 * draws for real through libgdiplus (Mono's own System.Drawing library, loaded at run time).
 * Everything else does nothing and returns 0: no window system or power manager stands behind it.
 */
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>

#define SPI_GETPLATFORMTYPE 257
#define SPI_GETOEMINFO 258

static int copy_text(char *buffer, unsigned int bufferBytes, const char *text)
{
    /* The caller passes the size in bytes of a two-byte-per-character buffer. */
    size_t room = bufferBytes / 2;

    if (buffer == NULL || room == 0)
        return 0;
    strncpy(buffer, text, room - 1);
    buffer[room - 1] = '\0';
    return 1;
}

int SystemParametersInfo(unsigned int action, unsigned int param, char *buffer, int winIni)
{
    const char *platform = getenv("DEVICE_PLATFORM_TYPE");

    if (action == SPI_GETPLATFORMTYPE)
        return copy_text(buffer, param, (platform != NULL && platform[0] != '\0') ? platform : "PocketPC");
    if (action == SPI_GETOEMINFO)
        return copy_text(buffer, param, "StandInDevice");
    return 0;
}

/* Writes the number as UTF-16 from byte 4, the way Utility.PhoneNumber reads it. */
int SmsGetPhoneNumber(unsigned char *address)
{
    const char *phone = getenv("DEVICE_PHONE_NUMBER");
    size_t i;

    if (address == NULL || phone == NULL || phone[0] == '\0')
        return -1;
    memset(address, 0, 518);
    for (i = 0; phone[i] != '\0' && i < 255; i++)
        address[4 + i * 2] = (unsigned char)phone[i];
    return 0;
}

void SystemIdleTimerReset(void) { }
int PowerPolicyNotify(int policy, unsigned int data) { return 0; }
void keybd_event(unsigned char vk, unsigned char scan, int flags, int extraInfo) { }
int PostMessage(void *window, unsigned int message, unsigned int wParam, unsigned int lParam) { return 0; }
void *SendMessage(void *window, unsigned int message, unsigned int wParam, unsigned int lParam) { return NULL; }
void *GetCapture(void) { return NULL; }
void *GetWindow(void *window, int command) { return NULL; }

#define GRADIENT_FILL_RECT_H 0
#define GRADIENT_FILL_RECT_V 1

typedef struct { int x; int y; unsigned short red, green, blue, alpha; } TRIVERTEX;
typedef struct { unsigned int upperLeft; unsigned int lowerRight; } GRADIENT_RECT;
typedef struct { float x; float y; } POINTF;

typedef int (*GdipGraphicsDC)(void *graphics, void **hdc);
typedef int (*GdipReleaseGraphicsDC)(void *graphics, void *hdc);
typedef int (*GdipCreateLineBrushFunc)(const POINTF *point1, const POINTF *point2, unsigned int color1, unsigned int color2, int wrapMode, void **brush);
typedef int (*GdipFillRectangleIFunc)(void *graphics, void *brush, int x, int y, int width, int height);
typedef int (*GdipDeleteBrushFunc)(void *brush);

/* A TRIVERTEX colour as GDI+ ARGB, opaque: each channel's byte is the high half of its 16 bits. */
static unsigned int argb(const TRIVERTEX *v)
{
    return 0xFF000000u | ((unsigned int)(v->red >> 8) << 16) | ((unsigned int)(v->green >> 8) << 8) | (unsigned int)(v->blue >> 8);
}

static GdipGraphicsDC getDC;
static GdipReleaseGraphicsDC releaseDC;
static GdipCreateLineBrushFunc createLineBrush;
static GdipFillRectangleIFunc fillRectangle;
static GdipDeleteBrushFunc deleteBrush;

/* Opens libgdiplus and looks up its functions on the first call; nonzero when all are there. */
static int load_gdiplus(void)
{
    static void *gdiplus = NULL;

    if (gdiplus == NULL)
    {
        gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY);
        if (gdiplus == NULL)
            return 0;
        getDC = (GdipGraphicsDC)dlsym(gdiplus, "GdipGetDC");
        releaseDC = (GdipReleaseGraphicsDC)dlsym(gdiplus, "GdipReleaseDC");
        createLineBrush = (GdipCreateLineBrushFunc)dlsym(gdiplus, "GdipCreateLineBrush");
        fillRectangle = (GdipFillRectangleIFunc)dlsym(gdiplus, "GdipFillRectangleI");
        deleteBrush = (GdipDeleteBrushFunc)dlsym(gdiplus, "GdipDeleteBrush");
    }
    return getDC != NULL && releaseDC != NULL && createLineBrush != NULL && fillRectangle != NULL && deleteBrush != NULL;
}

/*
 * Under Mono the handle Graphics.GetHdc() gives is the libgdiplus graphics object itself, which
 * answers every call with ObjectBusy while the handle is out. So the graphics is given back, each
 * rectangle is filled with a linear gradient from its upper-left to its lower-right vertex (across
 * for RECT_H, down for RECT_V), and the handle is taken again for the caller's ReleaseHdc.
 */
int GradientFill(void *hdc, void *vertices, unsigned int vertexCount, void *mesh, unsigned int meshCount, unsigned int mode)
{
    const TRIVERTEX *v = (const TRIVERTEX *)vertices;
    const GRADIENT_RECT *rects = (const GRADIENT_RECT *)mesh;
    void *graphics = hdc;
    int drawn = 0;
    unsigned int i;

    if (hdc == NULL || v == NULL || rects == NULL || (mode != GRADIENT_FILL_RECT_H && mode != GRADIENT_FILL_RECT_V))
        return 0;
    if (!load_gdiplus() || releaseDC(graphics, hdc) != 0)
        return 0;

    for (i = 0; i < meshCount; i++)
    {
        const TRIVERTEX *from, *to;
        POINTF start, end;
        void *brush = NULL;

        if (rects[i].upperLeft >= vertexCount || rects[i].lowerRight >= vertexCount)
            continue;
        from = &v[rects[i].upperLeft];
        to = &v[rects[i].lowerRight];
        if (to->x <= from->x || to->y <= from->y)
            continue;
        start.x = (float)from->x;
        start.y = (float)from->y;
        end.x = (mode == GRADIENT_FILL_RECT_H) ? (float)to->x : start.x;
        end.y = (mode == GRADIENT_FILL_RECT_V) ? (float)to->y : start.y;
        if (createLineBrush(&start, &end, argb(from), argb(to), 0, &brush) != 0)
            continue;
        if (fillRectangle(graphics, brush, from->x, from->y, to->x - from->x, to->y - from->y) == 0)
            drawn = 1;
        deleteBrush(brush);
    }

    getDC(graphics, &hdc);
    return drawn;
}
