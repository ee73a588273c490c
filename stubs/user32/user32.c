/* Stand-in for Windows' user32.dll under Mono: the client's windows here are Mono's own X11 windows,
   which user32 does not know. It holds only the calls the client makes (painting its controls, moving
   a borderless form, a chart's keyboard crosshair, the idle lock's clock), answering as user32 does for a window it does not find. build.sh builds it into bin/libuser32.so. */
#include <stdint.h>

/* GetWindow: no related window is known, so it answers NULL. */
intptr_t GetWindow(intptr_t hWnd, int uCmd) { return 0; }

/* ShowWindow: nothing to show or hide; 0 says the window was not visible before. */
int ShowWindow(intptr_t hWnd, int nCmdShow) { return 0; }

/* The calls below reach the X server the way Mono's own windows live there: libX11 and libXss are
   opened at run time, so the build needs no X headers; without them they answer as for an unknown window. */
#include <dlfcn.h>
#include <time.h>
#include <unistd.h>

static void *x11(const char *name)
{
    static void *lib;
    if (!lib) lib = dlopen("libX11.so.6", RTLD_LAZY);
    return lib ? dlsym(lib, name) : 0;
}

/* ReleaseCapture: Mono keeps its own capture; user32 answers TRUE when nothing stops the release. */
int ReleaseCapture(void) { return 1; }

/* The X keysym of a virtual key: Backspace, Tab, Return and Escape, space, digits and letters, PageUp to
   Down, Delete and F1 to F12; 0 for any other. */
static unsigned long keysym(unsigned long vk)
{
    if (vk == 0x08 || vk == 0x09 || vk == 0x0D || vk == 0x1B) return 0xFF00 | vk;
    if (vk >= 0x21 && vk <= 0x28) return 0xFF00 | (unsigned char)"\x55\x56\x57\x50\x51\x52\x53\x54"[vk - 0x21];
    if (vk == 0x2E) return 0xFFFF;
    if (vk >= 0x70 && vk <= 0x7B) return vk + 0xFF4E;
    return vk == 0x20 || (vk >= 0x30 && vk <= 0x39) || (vk >= 0x41 && vk <= 0x5A) ? vk : 0;
}

/* SendMessage: WM_KEYDOWN sends hWnd an X key press of wParam's virtual key, which Mono's event loop turns
   into the key down of a key typed there (after the call returns, where user32 runs the window's procedure
   first), and answers 0. WM_SYSCOMMAND with SC_MOVE + HTCAPTION moves the top-level X window of hWnd with
   the pointer until its left button is released, as user32's move loop does; every other message, or a
   window the X server does not know, answers 0. */
intptr_t SendMessage(intptr_t hWnd, unsigned msg, intptr_t wParam, intptr_t lParam)
{
    if (msg == 0x0100 && keysym(wParam) && x11("XOpenDisplay"))
    {
        void *dpy = ((void *(*)(const char *))x11("XOpenDisplay"))(0);
        unsigned char (*keycode)(void *, unsigned long) = x11("XKeysymToKeycode");
        /* An XKeyEvent (type KeyPress) in XEvent's 24 longs: type, serial, send_event, display, window,
           root, subwindow, time, then the ints x, y, x_root, y_root, state, keycode, same_screen. */
        long event[24] = { 2, 0, 1, (long)dpy, hWnd };
        int *ints = (int *)&event[8];
        ints[5] = dpy ? keycode(dpy, keysym(wParam)) : 0;
        ints[6] = 1;
        if (ints[5])
        {
            ((int (*)(void *, unsigned long, int, long, void *))x11("XSendEvent"))(dpy, hWnd, 0, 0, event);
            ((int (*)(void *))x11("XFlush"))(dpy);
        }
        if (dpy) ((int (*)(void *))x11("XCloseDisplay"))(dpy);
        return 0;
    }
    if (msg != 0x0112 || (wParam & 0xFFF0) != 0xF010 || !x11("XOpenDisplay")) return 0;
    void *(*open)(const char *) = x11("XOpenDisplay");
    int (*tree)(void *, unsigned long, unsigned long *, unsigned long *, unsigned long **, unsigned *) = x11("XQueryTree");
    int (*pointer)(void *, unsigned long, unsigned long *, unsigned long *, int *, int *, int *, int *, unsigned *) = x11("XQueryPointer");
    int (*attributes)(void *, unsigned long, int *) = x11("XGetWindowAttributes");
    int (*move)(void *, unsigned long, int, int) = x11("XMoveWindow");
    int (*flush)(void *) = x11("XFlush"), (*close)(void *) = x11("XCloseDisplay"), (*freeMem)(void *) = x11("XFree");
    void *dpy = open(0);
    if (!dpy) return 0;
    unsigned long win = (unsigned long)hWnd, root = 0, parent = 0, *children, child;
    unsigned count, mask;
    int rx, ry, wx, wy, x0, y0, attr[64];
    /* Up to the window whose parent is the root: Mono's whole (top-level) window. */
    while (tree(dpy, win, &root, &parent, &children, &count) && parent && parent != root)
    {
        if (children) freeMem(children);
        win = parent;
    }
    if (!parent || !attributes(dpy, win, attr) || !pointer(dpy, root, &root, &child, &x0, &y0, &wx, &wy, &mask))
    {
        close(dpy);
        return 0;
    }
    int left = attr[0], top = attr[1]; /* XWindowAttributes begins with x, y */
    while (pointer(dpy, root, &root, &child, &rx, &ry, &wx, &wy, &mask) && (mask & (1 << 8)))
    {
        move(dpy, win, left + rx - x0, top + ry - y0);
        flush(dpy);
        usleep(10000);
    }
    close(dpy);
    return 0;
}

/* SetCursorPos: moves the pointer to screen point (x, y), which on X is the root window's (x, y), and
   answers nonzero; without libX11 or a display it answers 0, as user32 does when the move fails. */
int SetCursorPos(int x, int y)
{
    void *(*open)(const char *) = x11("XOpenDisplay");
    unsigned long (*rootOf)(void *) = x11("XDefaultRootWindow");
    int (*warp)(void *, unsigned long, unsigned long, int, int, unsigned, unsigned, int, int) = x11("XWarpPointer");
    void *dpy = open && rootOf && warp ? open(0) : 0;
    if (!dpy) return 0;
    warp(dpy, 0, rootOf(dpy), 0, 0, 0, 0, x, y);
    ((int (*)(void *))x11("XCloseDisplay"))(dpy);
    return 1;
}

/* GetLastInputInfo: dwTime is the tick (ms since boot, as Environment.TickCount counts) of the last
   input the X server took from the keyboard or pointer of this display, from its screen saver idle time. */
typedef struct { unsigned cbSize, dwTime; } LASTINPUTINFO;
int GetLastInputInfo(LASTINPUTINFO *plii)
{
    static void *xss;
    if (!xss) xss = dlopen("libXss.so.1", RTLD_LAZY);
    void *(*open)(const char *) = x11("XOpenDisplay");
    void *(*alloc)(void) = xss ? dlsym(xss, "XScreenSaverAllocInfo") : 0;
    int (*query)(void *, unsigned long, void *) = xss ? dlsym(xss, "XScreenSaverQueryInfo") : 0;
    unsigned long (*rootOf)(void *) = x11("XDefaultRootWindow");
    if (!plii || plii->cbSize != sizeof(LASTINPUTINFO) || !open || !alloc || !query) return 0;
    void *dpy = open(0);
    if (!dpy) return 0;
    struct { unsigned long window; int state, kind; unsigned long til_or_since, idle, eventMask; } *info = alloc();
    int ok = info && query(dpy, rootOf(dpy), info);
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    if (ok) plii->dwTime = (unsigned)(now.tv_sec * 1000ull + now.tv_nsec / 1000000) - (unsigned)info->idle;
    ((int (*)(void *))x11("XFree"))(info);
    ((int (*)(void *))x11("XCloseDisplay"))(dpy);
    return ok;
}
