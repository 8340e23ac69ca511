/* Stand-in for the focus handling of Windows CE's window system (GWES): a tap on another
   program's window makes that program the active one, so the program that had the focus sees
   that it lost it and the tapped one that it got it. Under X without a window manager the
   programs never get the input focus. Between the windows of one program Mono keeps the focus
   itself, so this small X client only moves the X focus to a tapped top-level window of another
   X client than the focused one (X gives each client its own range of window ids, 2^21 apart on
   Xvfb). It also keeps Windows CE's window order, which no window manager keeps under plain
   Xvfb: a window brought forward stays below the TopMost ones (Mono asks for TopMost with a
   _NET_WM_STATE_ABOVE client message to the root) and an owned window (WM_TRANSIENT_FOR) stays
   above its owner. One runs per display. */
#include <stdio.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

static Display *d;
static Window topmost[256];

static int ignore(Display *dpy, XErrorEvent *e)
{
    (void)dpy; (void)e;
    return 0;
}

static void watch(Window w)
{
    XGrabButton(d, AnyButton, AnyModifier, w, False, ButtonPressMask, GrabModeSync, GrabModeAsync, None, None);
}

static Window toplevel(Window w)
{
    Window root, parent, *kids;
    unsigned n;
    while (w > PointerRoot && XQueryTree(d, w, &root, &parent, &kids, &n)) {
        if (kids) XFree(kids);
        if (parent == root) return w;
        w = parent;
    }
    return None;
}

static void activate(Window w)
{
    Window focus;
    int revert;
    XGetInputFocus(d, &focus, &revert);
    focus = toplevel(focus);
    XWindowAttributes a;
    if ((!focus || focus >> 21 != w >> 21) && XGetWindowAttributes(d, w, &a) && a.map_state == IsViewable)
        XSetInputFocus(d, w, RevertToPointerRoot, CurrentTime);
}

static int is_topmost(Window w)
{
    for (int i = 0; i < 256; i++)
        if (topmost[i] == w) return 1;
    return 0;
}

/* action: 0 removes, 1 adds, 2 toggles. */
static void set_topmost(Window w, long action)
{
    int on = action == 2 ? !is_topmost(w) : action == 1;
    for (int i = 0; i < 256; i++)
        if (topmost[i] == w) topmost[i] = None;
    for (int i = 0; on && i < 256; i++)
        if (!topmost[i]) { topmost[i] = w; break; }
}

static int index_of(Window *ws, int n, Window w)
{
    for (int i = 0; i < n; i++)
        if (ws[i] == w) return i;
    return -1;
}

/* A window owned by a TopMost one is TopMost too. */
static int level(Window w, int depth)
{
    Window owner;
    return is_topmost(w) || (depth < 8 && XGetTransientForHint(d, w, &owner) && level(owner, depth + 1));
}

/* Restacks the shown top-level windows when their order breaks a rule; the order among the
   others stays as it is. */
static void restack(void)
{
    Window root = DefaultRootWindow(d), parent, *kids, shown[256], want[256] = { 0 }, top_first[256], owner;
    unsigned n;
    int m = 0, k = 0;
    if (!XQueryTree(d, root, &root, &parent, &kids, &n)) return;
    for (unsigned i = 0; i < n && m < 256; i++) {
        XWindowAttributes a;
        if (XGetWindowAttributes(d, kids[i], &a) && a.map_state == IsViewable && !a.override_redirect) shown[m++] = kids[i];
    }
    if (kids) XFree(kids);
    int top[256];
    for (int i = 0; i < m; i++) top[i] = level(shown[i], 0);
    for (int l = 0; l < 2; l++)
        for (int i = 0; i < m; i++)
            if (top[i] == l) want[k++] = shown[i];
    /* An owned window below its owner moves to just above it. */
    for (int pass = 0, i = 0; i < m && pass < 64; i++) {
        int j = XGetTransientForHint(d, want[i], &owner) ? index_of(want, m, owner) : -1;
        if (j > i) {
            Window w = want[i];
            memmove(&want[i], &want[i + 1], (j - i) * sizeof(Window));
            want[j] = w;
            i = -1;
            pass++;
        }
    }
    if (!memcmp(shown, want, m * sizeof(Window))) return;
    for (int i = 0; i < m; i++) top_first[i] = want[m - 1 - i];
    XRestackWindows(d, top_first, m);
    XFlush(d);
}

int main(void)
{
    d = XOpenDisplay(NULL);
    if (!d) {
        fprintf(stderr, "gwes: no display\n");
        return 1;
    }
    Window root = DefaultRootWindow(d), parent, *kids;
    Atom me = XInternAtom(d, "WINCE_GWES", False), state = XInternAtom(d, "_NET_WM_STATE", False),
         above = XInternAtom(d, "_NET_WM_STATE_ABOVE", False);
    if (XGetSelectionOwner(d, me) != None) return 0;
    XSetSelectionOwner(d, me, XCreateSimpleWindow(d, root, -1, -1, 1, 1, 0, 0, 0), CurrentTime);
    XSetErrorHandler(ignore);
    XSelectInput(d, root, SubstructureNotifyMask);
    unsigned n;
    if (XQueryTree(d, root, &root, &parent, &kids, &n)) {
        for (unsigned i = 0; i < n; i++)
            watch(kids[i]);
        if (kids) XFree(kids);
    }
    for (;;) {
        XEvent e;
        XNextEvent(d, &e);
        switch (e.type) {
        case CreateNotify:
            if (e.xcreatewindow.parent == root) watch(e.xcreatewindow.window);
            break;
        case ClientMessage:
            if (e.xclient.message_type == state && (e.xclient.data.l[1] == (long)above || e.xclient.data.l[2] == (long)above)) {
                set_topmost(e.xclient.window, e.xclient.data.l[0]);
                restack();
            }
            break;
        case DestroyNotify:
            set_topmost(e.xdestroywindow.window, 0);
            break;
        case MapNotify:
        case ConfigureNotify:
            restack();
            break;
        case ButtonPress:
            activate(e.xbutton.window);
            XAllowEvents(d, ReplayPointer, e.xbutton.time);
            break;
        }
    }
}
