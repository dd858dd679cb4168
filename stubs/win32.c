/* Stand-in for the two Windows API calls that Module1 makes, for Linux, where user32.dll and
 * kernel32.dll do not exist. Mono finds it through DotNetBridge.dll.config.
 * SetParent stands in for the host's window system: it only records each child's parent.
 * WideCharToMultiByte converts for real, from UTF-16 to UTF-8, the code page of Linux. */
#include <stdint.h>
#include <stddef.h>

#define MAX_WINDOWS 256

static void *children[MAX_WINDOWS];
static void *parents[MAX_WINDOWS];

/* Returns the child's previous parent, NULL the first time. */
void *SetParent(void *child, void *parent)
{
    int i;
    void *previous;
    for (i = 0; i < MAX_WINDOWS && children[i] != NULL && children[i] != child; i++)
        ;
    if (i == MAX_WINDOWS)
        return NULL;
    previous = parents[i];
    children[i] = child;
    parents[i] = parent;
    return previous;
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
