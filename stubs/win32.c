/* Stand-in for the two Windows API calls that Module1 makes, for Linux, where user32.dll and
 * kernel32.dll do not exist. Mono finds it through DotNetBridge.dll.config.
 * SetParent hands on to the X server (libX11): it makes the child's window a child of the parent's.
 * WideCharToMultiByte converts for real, from UTF-16 to UTF-8, the code page of Linux. */
#include <stdint.h>
#include <stddef.h>
#include <X11/Xlib.h>

static Display *display;

/* Under Mono the handle names a client window inside a frame window of Mono's with the same
 * bounds: the frame moves, at the position it has now. Returns the frame's previous parent, NULL
 * when the display cannot be opened or a look-up fails. */
void *SetParent(void *child, void *parent)
{
    Window root, frame, previous, *children;
    unsigned int count;
    XWindowAttributes attributes;
    if (display == NULL && (display = XOpenDisplay(NULL)) == NULL)
        return NULL;
    if (!XQueryTree(display, (Window)child, &root, &frame, &children, &count))
        return NULL;
    if (children != NULL)
        XFree(children);
    if (!XQueryTree(display, frame, &root, &previous, &children, &count))
        return NULL;
    if (children != NULL)
        XFree(children);
    if (!XGetWindowAttributes(display, frame, &attributes))
        return NULL;
    XReparentWindow(display, frame, (Window)parent, attributes.x, attributes.y);
    XFlush(display);
    return (void *)previous;
}

/* Count -1 converts up to and including the terminating NUL. An output size of 0 only counts;
 * otherwise the text must fit, or nothing counts as written and 0 is returned. */
int WideCharToMultiByte(uint32_t codePage, uint32_t flags, const uint16_t *wide, int wideCount,
                        char *out, int outSize, const char *defaultChar, int *usedDefaultChar)
{
    int i, n = 0;
    (void)codePage; (void)flags; (void)defaultChar;
    if (usedDefaultChar != NULL)
        *usedDefaultChar = 0;
    if (wideCount == -1)
        for (wideCount = 0; wide[wideCount] != 0; wideCount++)
            ;
    for (i = 0; i < wideCount; i++) {
        uint32_t c = wide[i];
        char bytes[4];
        int len, k;
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < wideCount && wide[i + 1] >= 0xDC00 && wide[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (wide[++i] - 0xDC00);
        else if (c >= 0xD800 && c < 0xE000)
            c = 0xFFFD; /* a lone surrogate */
        if (c < 0x80) {
            bytes[0] = (char)c; len = 1;
        } else if (c < 0x800) {
            bytes[0] = (char)(0xC0 | (c >> 6)); bytes[1] = (char)(0x80 | (c & 0x3F)); len = 2;
        } else if (c < 0x10000) {
            bytes[0] = (char)(0xE0 | (c >> 12)); bytes[1] = (char)(0x80 | ((c >> 6) & 0x3F));
            bytes[2] = (char)(0x80 | (c & 0x3F)); len = 3;
        } else {
            bytes[0] = (char)(0xF0 | (c >> 18)); bytes[1] = (char)(0x80 | ((c >> 12) & 0x3F));
            bytes[2] = (char)(0x80 | ((c >> 6) & 0x3F)); bytes[3] = (char)(0x80 | (c & 0x3F)); len = 4;
        }
        if (outSize != 0) {
            if (n + len > outSize)
                return 0;
            for (k = 0; k < len; k++)
                out[n + k] = bytes[k];
        }
        n += len;
    }
    return n;
}
