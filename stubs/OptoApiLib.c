/*
 * Stand-in for OptoApiLib.dll, the scanner's SDK, and for the scanner behind it, neither of which
 * can be had here. Built as libOptoApiLib.so, which Mono loads for [DllImport("OptoApiLib.dll")].
 * It holds only the functions that WIME's image capture and firmware update call. Open and Close
 * keep the session's state; ManualShootImage makes a blank (white) BMP in the size and bit depth
 * of the stored image property and posts the message to the window; DownloadProc reads the file,
 * posting its progress. Messages reach Mono's Windows Forms as X ClientMessages of type
 * _SWF_PostMessageAtom, which Mono hands to the window's WndProc.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <X11/Xlib.h>

#define OK 0
#define FAILED 1
#define PROGRESS_TRANSFER 1
#define PROGRESS_UPDATING 2

/* Same layout as WelmeVan.ImgProperty (its bools marshal as 4-byte values). */
typedef struct {
    int trimmedLeft, trimmedTop, trimmedRight, trimmedBottom;
    int subSampHori, subSampVert;
    int imageBits, imageFormat, jpegQuality, transferType;
    int transferMirror, transferFlip, colorReverse;
} ImgProperty;

static int created;
static int opened;
static ImgProperty property = { 0, 0, 639, 479, 1, 1, 8, 1, 65, 0, 0, 0, 0 };
static unsigned char *image;
static uint32_t image_size;

static int ignore_x_error(Display *display, XErrorEvent *event)
{
    (void)display;
    (void)event;
    return 0;
}

/* PostMessage, the way Mono's X11 driver receives one. */
static void post_message(Display *display, void *window, uint32_t message, long wparam, long lparam)
{
    XEvent event;
    XErrorHandler previous;

    if (display == NULL)
        return;
    memset(&event, 0, sizeof(event));
    event.xclient.type = ClientMessage;
    event.xclient.window = (Window)window;
    event.xclient.message_type = XInternAtom(display, "_SWF_PostMessageAtom", False);
    event.xclient.format = 32;
    event.xclient.data.l[0] = (long)window;
    event.xclient.data.l[1] = (long)message;
    event.xclient.data.l[2] = wparam;
    event.xclient.data.l[3] = lparam;
    previous = XSetErrorHandler(ignore_x_error);
    XSendEvent(display, (Window)window, False, 0, &event);
    XSync(display, False);
    XSetErrorHandler(previous);
}

static void put16(unsigned char *p, uint16_t v) { p[0] = v; p[1] = v >> 8; }
static void put32(unsigned char *p, uint32_t v) { put16(p, v); put16(p + 2, v >> 16); }

/* A white bottom-up BMP; 8-bit images get a grey palette. */
static int make_blank_bmp(int width, int height, int bits)
{
    uint32_t palette = (bits == 8) ? 256 * 4 : 0;
    uint32_t stride = ((width * bits + 31) / 32) * 4;
    uint32_t offset = 14 + 40 + palette;
    uint32_t i;

    free(image);
    image_size = offset + stride * height;
    image = calloc(1, image_size);
    if (image == NULL)
        return FAILED;
    image[0] = 'B';
    image[1] = 'M';
    put32(image + 2, image_size);
    put32(image + 10, offset);
    put32(image + 14, 40);
    put32(image + 18, width);
    put32(image + 22, height);
    put16(image + 26, 1);
    put16(image + 28, bits);
    put32(image + 34, stride * height);
    for (i = 0; i < palette / 4; i++) {
        image[54 + i * 4] = image[55 + i * 4] = image[56 + i * 4] = (unsigned char)i;
    }
    memset(image + offset, 0xFF, stride * height);
    return OK;
}

void OptApi_Initialize(void) { }
void OptApi_Finalize(void) { }

uint32_t OptApi_Create(void)
{
    created = 1;
    return OK;
}

void OptApi_Delete(void)
{
    created = 0;
}

uint32_t OptApi_Open(int port, int baudrate, int data_bits, int parity, int stop_bits, int flow_control, int vcp)
{
    (void)port; (void)baudrate; (void)data_bits; (void)parity; (void)stop_bits; (void)flow_control; (void)vcp;
    if (!created)
        return FAILED;
    opened = 1;
    return OK;
}

void OptApi_Close(void)
{
    opened = 0;
}

uint32_t OptApi_SetImageProperty(ImgProperty *value)
{
    if (!opened)
        return FAILED;
    property = *value;
    return OK;
}

/* The shot is taken at once; wParam 0 tells the window the image is ready. */
uint32_t OptApi_ManualShootImage(void *window, uint32_t message, int trigger_type, uint32_t timeout)
{
    Display *display;
    int sub_h = property.subSampHori > 0 ? property.subSampHori : 1;
    int sub_v = property.subSampVert > 0 ? property.subSampVert : 1;
    int width = (property.trimmedRight - property.trimmedLeft + 1) / sub_h;
    int height = (property.trimmedBottom - property.trimmedTop + 1) / sub_v;

    (void)trigger_type;
    (void)timeout;
    if (!opened || width <= 0 || height <= 0)
        return FAILED;
    if (make_blank_bmp(width, height, property.imageBits == 24 ? 24 : 8) != OK)
        return FAILED;
    display = XOpenDisplay(NULL);
    post_message(display, window, message, OK, (long)image_size);
    if (display != NULL)
        XCloseDisplay(display);
    return OK;
}

uint32_t OptApi_GetImageSize(void)
{
    return image_size;
}

uint32_t OptApi_GetCapturedData(unsigned char *data, uint32_t size, uint32_t image_type)
{
    (void)image_type;
    if (image == NULL || size < image_size)
        return FAILED;
    memcpy(data, image, image_size);
    return OK;
}

uint32_t OptApi_GetSoftVersion(char *version, uint32_t max_length)
{
    snprintf(version, max_length + 1, "STUB-1.00");
    return OK;
}

/* Reads the file in twenty steps, posting the transfer percent, then the updating step. */
uint32_t OptApi_DownloadProc(void *window, uint32_t message, const char *path, uint32_t forced)
{
    FILE *file;
    Display *display;
    char buffer[4096];
    long size, done = 0, step;
    size_t got;

    (void)forced;
    if (!opened)
        return FAILED;
    file = fopen(path, "rb");
    if (file == NULL)
        return FAILED;
    fseek(file, 0, SEEK_END);
    size = ftell(file);
    rewind(file);
    step = size / 20 > 0 ? size / 20 : 1;

    display = XOpenDisplay(NULL);
    while ((got = fread(buffer, 1, (size_t)step < sizeof(buffer) ? (size_t)step : sizeof(buffer), file)) > 0) {
        done += got;
        post_message(display, window, message, PROGRESS_TRANSFER, size > 0 ? done * 100 / size : 100);
        usleep(50000);
    }
    fclose(file);
    post_message(display, window, message, PROGRESS_TRANSFER, 100);
    post_message(display, window, message, PROGRESS_UPDATING, 0);
    usleep(500000);
    if (display != NULL)
        XCloseDisplay(display);
    return OK;
}
