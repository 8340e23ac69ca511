/* Stand-in for the focus handling of Windows CE's window system (GWES): a tap on another
   program's window makes that program the active one, so the program that had the focus sees
   that it lost it and the tapped one that it got it. Under X without a window manager the
   programs never get the input focus. Between the windows of one program Mono keeps the focus
   itself, so this small X client only moves the X focus to a tapped top-level window of another
   X client than the focused one (X gives each client its own range of window ids, 2^21 apart on
   Xvfb). One runs per display. */
#include <stdio.h>
#include <X11/Xlib.h>

static Display *d;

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

int main(void)
{
    d = XOpenDisplay(NULL);
    if (!d) {
        fprintf(stderr, "gwes: no display\n");
        return 1;
    }
    Window root = DefaultRootWindow(d), parent, *kids;
    Atom me = XInternAtom(d, "WINCE_GWES", False);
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
        case ButtonPress:
            activate(e.xbutton.window);
            XAllowEvents(d, ReplayPointer, e.xbutton.time);
            break;
        }
    }
}
