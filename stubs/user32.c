/* Stand-in for Windows' user32.dll, not Windows itself: the four functions that the organizer
   calls, serving the plain-text desktop named by USER32_DESKTOP (format in README.md).
   Build: cc -shared -fPIC -o stubs/libuser32.so stubs/user32.c */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { unsigned size; RECT monitor, work; unsigned flags; } MONITORINFO;
typedef int (*MONITORENUMPROC)(intptr_t hMonitor, void *hdc, RECT *rect, intptr_t data);

#define SWP_NOSIZE 1
#define MAXLINES 256

static char lines[MAXLINES][256];
static int count;

/* Reads the desktop file anew into lines. */
static void load(void)
{
    FILE *f = fopen(getenv("USER32_DESKTOP"), "r");
    count = 0;
    if (!f) return;
    while (count < MAXLINES && fgets(lines[count], sizeof lines[count], f)) count++;
    fclose(f);
}

/* Fills mi from the h-th monitor line (1-based) of the loaded lines; 0 when there is none. */
static int monitor(intptr_t h, MONITORINFO *mi)
{
    for (int i = 0, k = 0; i < count; i++)
        if (sscanf(lines[i], "monitor %d %d %d %d %d %d %d %d %u",
                   &mi->monitor.left, &mi->monitor.top, &mi->monitor.right, &mi->monitor.bottom,
                   &mi->work.left, &mi->work.top, &mi->work.right, &mi->work.bottom, &mi->flags) == 9
            && ++k == h)
            return 1;
    return 0;
}

/* Fills r from window h's line; returns that line's index + 1, or 0 when there is none. */
static int window(intptr_t h, RECT *r)
{
    long id;
    load();
    for (int i = 0; i < count; i++)
        if (sscanf(lines[i], "window %ld %d %d %d %d", &id, &r->left, &r->top, &r->right, &r->bottom) == 5
            && id == h)
            return i + 1;
    return 0;
}

int EnumDisplayMonitors(void *hdc, void *clip, MONITORENUMPROC proc, intptr_t data)
{
    MONITORINFO mi;
    load();
    for (intptr_t h = 1; monitor(h, &mi); h++)
        if (!proc(h, NULL, &mi.monitor, data)) break;
    return 1;
}

int GetMonitorInfo(intptr_t hMonitor, MONITORINFO *mi)
{
    MONITORINFO found;
    load();
    if (!monitor(hMonitor, &found)) return 0;
    found.size = mi->size;
    *mi = found;
    return 1;
}

int GetWindowRect(intptr_t hWnd, RECT *rect)
{
    RECT found;
    if (!window(hWnd, &found)) return 0;
    *rect = found;
    return 1;
}

int SetWindowPos(intptr_t hWnd, void *after, int x, int y, int cx, int cy, unsigned flags)
{
    RECT r;
    int line = window(hWnd, &r);
    FILE *f;
    if (!line) return 0;
    if (flags & SWP_NOSIZE) { cx = r.right - r.left; cy = r.bottom - r.top; }
    snprintf(lines[line - 1], sizeof lines[0], "window %ld %d %d %d %d\n", (long)hWnd, x, y, x + cx, y + cy);
    if (!(f = fopen(getenv("USER32_DESKTOP"), "w"))) return 0;
    for (int i = 0; i < count; i++) fputs(lines[i], f);
    fclose(f);
    return 1;
}
