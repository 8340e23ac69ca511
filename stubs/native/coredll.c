/* Stand-in for Windows CE's coredll.dll (also loaded as Coredll.dll, coredll and toolhelp.dll):
   only the calls the two programs make. Windows are found by title across processes: message
   windows register in a folder under WINCE_STATE and get their messages through one Unix socket
   per process; the programs' forms are X windows found through the X server. Rebooting and touch
   calibration are reported in WINCE_STATE/device.log, not performed. */
#define _GNU_SOURCE
#include "device.h"
#include <dirent.h>
#include <dlfcn.h>
#include <errno.h>
#include <pthread.h>
#include <signal.h>
#include <time.h>
#include <sys/file.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

#define HWND_BROADCAST 0xFFFF
#define WM_CLOSE 0x0010
#define WM_COPYDATA 0x004A

typedef intptr_t (*wndproc_fn)(intptr_t hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam, int32_t sent);

typedef struct { int32_t dwData; int32_t cbData; void *lpData; } copydata;

typedef struct {
    uint32_t hwnd, msg;
    int64_t wparam, lparam;
    int32_t sent, cds_data;
    uint32_t cds_len;
    char reply[108];
    unsigned char data[8192];
} packet;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* ---- handles: mutexes, snapshots, processes, the backlight driver, device contexts ---- */

enum { H_FREE, H_MUTEX, H_SNAP, H_PROC, H_BKL, H_DC };
typedef struct { int type; int fd; pid_t pid; intptr_t window; void *bitmap; int count, pos; pid_t *pids; char (*names)[260]; } handle;
static handle handles[256];

static intptr_t new_handle(int type)
{
    pthread_mutex_lock(&lock);
    for (int i = 1; i < 256; i++)
        if (handles[i].type == H_FREE) {
            memset(&handles[i], 0, sizeof(handle));
            handles[i].type = type;
            pthread_mutex_unlock(&lock);
            return 0x100 + i;
        }
    pthread_mutex_unlock(&lock);
    return 0;
}

static handle *get_handle(intptr_t h, int type)
{
    if (h < 0x101 || h >= 0x100 + 256) return NULL;
    handle *p = &handles[h - 0x100];
    return p->type == type ? p : NULL;
}

int CloseHandle(intptr_t h)
{
    if (h < 0x101 || h >= 0x100 + 256 || handles[h - 0x100].type == H_FREE) return 0;
    handle *p = &handles[h - 0x100];
    if (p->type == H_MUTEX) close(p->fd);
    free(p->pids);
    free(p->names);
    p->type = H_FREE;
    return 1;
}

/* ---- the window registry: one file per message window, "pid title" ---- */

typedef struct { intptr_t hwnd; wndproc_fn proc; } local_window;
static local_window locals[64];
static int sock_fd = -1;

static void path_of(char *buf, size_t n, const char *dir, const char *name)
{
    snprintf(buf, n, "%s/%s", wce_root(), dir);
    mkdir(buf, 0777);
    snprintf(buf, n, "%s/%s/%s", wce_root(), dir, name);
}

static void proc_socket(char *buf, size_t n, pid_t pid)
{
    char name[32];
    snprintf(name, sizeof name, "%d.sock", (int)pid);
    path_of(buf, n, "proc", name);
}

/* Calls fn for every living registered window; a window of a process that ended is removed. */
static intptr_t scan_windows(intptr_t (*fn)(intptr_t hwnd, pid_t pid, const char *title, void *arg), void *arg)
{
    char dir[300];
    path_of(dir, sizeof dir, "win", "");
    DIR *d = opendir(dir);
    if (!d) return 0;
    struct dirent *e;
    intptr_t r = 0;
    while (!r && (e = readdir(d))) {
        if (e->d_name[0] == '.') continue;
        char path[600], title[256] = "";
        int pid = 0;
        snprintf(path, sizeof path, "%s%s", dir, e->d_name);
        FILE *f = fopen(path, "r");
        if (!f) continue;
        if (fscanf(f, "%d ", &pid) == 1 && !fgets(title, sizeof title, f)) title[0] = 0;
        fclose(f);
        if (pid <= 0 || (kill(pid, 0) < 0 && errno == ESRCH)) { unlink(path); continue; }
        r = fn((intptr_t)strtol(e->d_name, NULL, 16), pid, title, arg);
    }
    closedir(d);
    return r;
}

static void write_entry(intptr_t hwnd, const char *title)
{
    char name[32], path[300], tmp[320];
    snprintf(name, sizeof name, "%08lx", (long)hwnd);
    path_of(path, sizeof path, "win", name);
    snprintf(tmp, sizeof tmp, "%s.%d", path, (int)getpid());
    FILE *f = fopen(tmp, "w");
    if (!f) return;
    fprintf(f, "%d %s", (int)getpid(), title ? title : "");
    fclose(f);
    rename(tmp, path);
}

static wndproc_fn local_proc(intptr_t hwnd)
{
    for (int i = 0; i < 64; i++)
        if (locals[i].hwnd == hwnd) return locals[i].proc;
    return NULL;
}

/* Hands the message that comes within a second to the process's message window. A managed
   background thread calls it again and again, so that the process can end. */
void MW_Listen(void)
{
    static packet p;
    ssize_t n = recv(sock_fd, &p, sizeof p, 0);
    if (n < (ssize_t)offsetof(packet, data)) return;
    wndproc_fn proc = local_proc(p.hwnd);
    copydata cds = { p.cds_data, (int32_t)p.cds_len, p.data };
    intptr_t lparam = p.msg == WM_COPYDATA ? (intptr_t)&cds : (intptr_t)p.lparam;
    intptr_t result = proc ? proc(p.hwnd, p.msg, (intptr_t)p.wparam, lparam, p.sent) : 0;
    if (p.sent && p.reply[0]) {
        struct sockaddr_un to = { .sun_family = AF_UNIX };
        snprintf(to.sun_path, sizeof to.sun_path, "%s", p.reply);
        int64_t r = result;
        sendto(sock_fd, &r, sizeof r, 0, (struct sockaddr *)&to, sizeof to);
    }
}

/* Registers a message window of this process; its messages reach proc on the listening thread, or
   directly when this process sends to its own window. */
intptr_t MW_Create(wndproc_fn proc)
{
    pthread_mutex_lock(&lock);
    if (sock_fd < 0) {
        struct sockaddr_un addr = { .sun_family = AF_UNIX };
        proc_socket(addr.sun_path, sizeof addr.sun_path, getpid());
        unlink(addr.sun_path);
        sock_fd = socket(AF_UNIX, SOCK_DGRAM | SOCK_CLOEXEC, 0);
        bind(sock_fd, (struct sockaddr *)&addr, sizeof addr);
        struct timeval tv = { 1, 0 };
        setsockopt(sock_fd, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
    }
    intptr_t hwnd = 0;
    static int seeded;
    if (!seeded++) srand((unsigned)(time(NULL) ^ getpid()));
    for (int tries = 0; !hwnd && tries < 100; tries++) {
        char name[32], path[300];
        intptr_t h = 0x40000000 | (rand() & 0xFFFFFF);
        snprintf(name, sizeof name, "%08lx", (long)h);
        path_of(path, sizeof path, "win", name);
        int fd = open(path, O_CREAT | O_EXCL | O_WRONLY, 0666);
        if (fd >= 0) { close(fd); hwnd = h; }
    }
    for (int i = 0; hwnd && i < 64; i++)
        if (!locals[i].hwnd) { locals[i].hwnd = hwnd; locals[i].proc = proc; break; }
    pthread_mutex_unlock(&lock);
    if (hwnd) write_entry(hwnd, "");
    return hwnd;
}

void MW_SetText(intptr_t hwnd, const char *title) { write_entry(hwnd, title); }

void MW_Destroy(intptr_t hwnd)
{
    char name[32], path[300];
    snprintf(name, sizeof name, "%08lx", (long)hwnd);
    path_of(path, sizeof path, "win", name);
    unlink(path);
    pthread_mutex_lock(&lock);
    for (int i = 0; i < 64; i++)
        if (locals[i].hwnd == hwnd) locals[i].hwnd = 0;
    pthread_mutex_unlock(&lock);
}

/* ---- X windows: the programs' forms ---- */

static Display *xdisplay;
static XErrorHandler mono_handler;

static int x_error(Display *d, XErrorEvent *e)
{
    return d == xdisplay || !mono_handler ? 0 : mono_handler(d, e);
}

static Display *x(void)
{
    static int tried;
    if (!tried) {
        tried = 1;
        xdisplay = XOpenDisplay(NULL);
        if (xdisplay) mono_handler = XSetErrorHandler(x_error);
    }
    return xdisplay;
}

/* The child of the root that holds w. */
static Window x_toplevel(Window w)
{
    Window root, parent, *kids;
    unsigned n;
    while (XQueryTree(xdisplay, w, &root, &parent, &kids, &n)) {
        if (kids) XFree(kids);
        if (parent == root || !parent) return w;
        w = parent;
    }
    return 0;
}

/* A form's handle is the client window, the first child of its top-level window. */
static Window x_client(Window top)
{
    Window root, parent, *kids, c = top;
    unsigned n;
    if (XQueryTree(xdisplay, top, &root, &parent, &kids, &n) && kids) {
        if (n) c = kids[0];
        XFree(kids);
    }
    return c;
}

static intptr_t x_find(const char *title)
{
    Window root, parent, *kids, found = 0;
    unsigned n;
    if (!x() || !title) return 0;
    pthread_mutex_lock(&lock);
    if (XQueryTree(xdisplay, DefaultRootWindow(xdisplay), &root, &parent, &kids, &n)) {
        for (unsigned i = n; i-- > 0 && !found;) {
            char *name = NULL;
            if (XFetchName(xdisplay, kids[i], &name) && name) {
                if (!strcmp(name, title)) found = x_client(kids[i]);
                XFree(name);
            }
        }
        if (kids) XFree(kids);
    }
    pthread_mutex_unlock(&lock);
    return (intptr_t)found;
}

static void x_close(Window w)
{
    if (!x()) return;
    pthread_mutex_lock(&lock);
    Window top = x_toplevel(w);
    if (top) {
        XEvent ev = { 0 };
        ev.xclient.type = ClientMessage;
        ev.xclient.window = top;
        ev.xclient.message_type = XInternAtom(xdisplay, "WM_PROTOCOLS", False);
        ev.xclient.format = 32;
        ev.xclient.data.l[0] = XInternAtom(xdisplay, "WM_DELETE_WINDOW", False);
        ev.xclient.data.l[1] = CurrentTime;
        XSendEvent(xdisplay, top, False, NoEventMask, &ev);
        XFlush(xdisplay);
    }
    pthread_mutex_unlock(&lock);
}

/* ---- messages ---- */

/* Also gives the window's title when title is not NULL. */
static int is_registered(intptr_t hwnd, pid_t *pid, char title[256])
{
    char name[32], path[300];
    snprintf(name, sizeof name, "%08lx", (long)hwnd);
    path_of(path, sizeof path, "win", name);
    FILE *f = fopen(path, "r");
    int p = 0;
    if (!f) return 0;
    if (fscanf(f, "%d ", &p) != 1) p = 0;
    if (title && !fgets(title, 256, f)) title[0] = 0;
    fclose(f);
    *pid = p;
    return p > 0 && !(kill(p, 0) < 0 && errno == ESRCH);
}

/* Windows messages carry 32-bit parameters, except WM_COPYDATA whose lParam points to a
   COPYDATASTRUCT: its bytes travel with the message. */
static intptr_t deliver(intptr_t hwnd, pid_t pid, uint32_t msg, intptr_t wparam, intptr_t lparam, int sent)
{
    if (msg != WM_COPYDATA) lparam = (int32_t)lparam;
    wparam = (int32_t)wparam;
    if (sent && pid == getpid()) {
        wndproc_fn proc = local_proc(hwnd);
        return proc ? proc(hwnd, msg, wparam, lparam, 1) : 0;
    }
    static packet p;
    pthread_mutex_lock(&lock);
    memset(&p, 0, offsetof(packet, data));
    p.hwnd = (uint32_t)hwnd; p.msg = msg; p.wparam = wparam; p.lparam = lparam; p.sent = sent;
    if (msg == WM_COPYDATA && lparam) {
        copydata *c = (copydata *)lparam;
        p.cds_data = c->dwData;
        p.cds_len = c->cbData > 0 && c->cbData <= (int)sizeof p.data ? (uint32_t)c->cbData : 0;
        if (p.cds_len && c->lpData) memcpy(p.data, c->lpData, p.cds_len);
    }
    int reply_fd = -1;
    if (sent) {
        struct sockaddr_un me = { .sun_family = AF_UNIX };
        static int seq;
        char name[64];
        snprintf(name, sizeof name, "%d.%d.reply", (int)getpid(), ++seq);
        path_of(me.sun_path, sizeof me.sun_path, "proc", name);
        unlink(me.sun_path);
        reply_fd = socket(AF_UNIX, SOCK_DGRAM | SOCK_CLOEXEC, 0);
        bind(reply_fd, (struct sockaddr *)&me, sizeof me);
        struct timeval tv = { 3, 0 };
        setsockopt(reply_fd, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
        snprintf(p.reply, sizeof p.reply, "%s", me.sun_path);
    }
    struct sockaddr_un to = { .sun_family = AF_UNIX };
    proc_socket(to.sun_path, sizeof to.sun_path, pid);
    int fd = reply_fd >= 0 ? reply_fd : socket(AF_UNIX, SOCK_DGRAM | SOCK_CLOEXEC, 0);
    ssize_t ok = sendto(fd, &p, offsetof(packet, data) + p.cds_len, 0, (struct sockaddr *)&to, sizeof to);
    char reply_path[108];
    snprintf(reply_path, sizeof reply_path, "%s", p.reply);
    pthread_mutex_unlock(&lock);
    int64_t result = ok >= 0;
    if (sent) {
        if (ok < 0 || recv(fd, &result, sizeof result, 0) != sizeof result) result = 0;
        unlink(reply_path);
    }
    close(fd);
    return (intptr_t)result;
}

typedef struct { uint32_t msg; intptr_t wparam, lparam; int sent; } bcast;

static intptr_t broadcast_one(intptr_t hwnd, pid_t pid, const char *title, void *arg)
{
    (void)title;
    bcast *b = arg;
    deliver(hwnd, pid, b->msg, b->wparam, b->lparam, b->sent);
    return 0;
}

static intptr_t message(intptr_t hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam, int sent)
{
    pid_t pid;
    if (hwnd == HWND_BROADCAST) {
        bcast b = { msg, wparam, lparam, sent };
        scan_windows(broadcast_one, &b);
        return 1;
    }
    if (hwnd && is_registered(hwnd, &pid, NULL)) return deliver(hwnd, pid, msg, wparam, lparam, sent);
    if (hwnd && msg == WM_CLOSE) { x_close((Window)hwnd); return 1; }
    return 0;
}

intptr_t SendMessage(intptr_t hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam) { return message(hwnd, msg, wparam, lparam, 1); }
int PostMessage(intptr_t hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam) { return message(hwnd, msg, wparam, lparam, 0) != 0; }

static intptr_t match_title(intptr_t hwnd, pid_t pid, const char *title, void *arg)
{
    (void)pid;
    return strcmp(title, (const char *)arg) ? 0 : hwnd;
}

/* Message windows first, then the forms on the X server. Class names are not kept. */
intptr_t FindWindow(const char *class_name, const char *title)
{
    (void)class_name;
    if (!title) return 0;
    intptr_t h = scan_windows(match_title, (void *)title);
    return h ? h : x_find(title);
}

/* A program's message window stands for its form of the same title. The window is raised; gwes.c
   then puts the TopMost windows and the ones it owns back above it. */
int SetForegroundWindow(intptr_t hwnd)
{
    pid_t pid;
    char title[256];
    if (hwnd && is_registered(hwnd, &pid, title)) hwnd = x_find(title);
    if (!hwnd || !x()) return hwnd != 0;
    pthread_mutex_lock(&lock);
    Window top = x_toplevel((Window)hwnd), focus;
    int revert;
    XWindowAttributes a;
    if (top && XGetWindowAttributes(xdisplay, top, &a) && a.map_state == IsViewable) {
        XRaiseWindow(xdisplay, top);
        /* Within one program Mono keeps the focus itself (see gwes.c). */
        XGetInputFocus(xdisplay, &focus, &revert);
        focus = focus > PointerRoot ? x_toplevel(focus) : 0;
        if (!focus || focus >> 21 != top >> 21)
            XSetInputFocus(xdisplay, top, RevertToPointerRoot, CurrentTime);
    }
    XSync(xdisplay, False);
    pthread_mutex_unlock(&lock);
    return top != 0;
}

intptr_t GetForegroundWindow(void)
{
    Window w = 0;
    int revert;
    if (!x()) return 0;
    pthread_mutex_lock(&lock);
    XGetInputFocus(xdisplay, &w, &revert);
    if (w > PointerRoot) w = x_client(x_toplevel(w));
    else w = 0;
    pthread_mutex_unlock(&lock);
    return (intptr_t)w;
}

/* ---- processes ---- */

intptr_t CreateMutex(void *attributes, int initial_owner, const char *name)
{
    (void)attributes; (void)initial_owner;
    char path[300];
    path_of(path, sizeof path, "mutex", name ? name : "");
    intptr_t h = new_handle(H_MUTEX);
    handle *m = get_handle(h, H_MUTEX);
    int fd = m ? open(path, O_CREAT | O_RDWR | O_CLOEXEC, 0666) : -1;
    if (fd < 0) { if (m) m->type = H_FREE; return 0; }
    m->fd = fd;
    int taken = flock(fd, LOCK_EX | LOCK_NB) < 0;
    errno = taken ? 183 : 0; /* ERROR_ALREADY_EXISTS */
    return h;
}

int ReleaseMutex(intptr_t h)
{
    handle *m = get_handle(h, H_MUTEX);
    return m && flock(m->fd, LOCK_UN) == 0;
}

int GetTickCount(void)
{
    struct timespec t;
    clock_gettime(CLOCK_BOOTTIME, &t);
    return (int)(t.tv_sec * 1000 + t.tv_nsec / 1000000);
}

/* A program's name is its .exe: a managed one runs as "mono ... Name.exe". */
static int process_name(pid_t pid, char *out, size_t n)
{
    char path[64], buf[4096];
    snprintf(path, sizeof path, "/proc/%d/cmdline", (int)pid);
    int fd = open(path, O_RDONLY);
    if (fd < 0) return 0;
    ssize_t len = read(fd, buf, sizeof buf - 1);
    close(fd);
    if (len <= 0) return 0;
    buf[len] = 0;
    const char *pick = buf;
    for (const char *a = buf; a < buf + len; a += strlen(a) + 1) {
        size_t l = strlen(a);
        if (l > 4 && !strcasecmp(a + l - 4, ".exe")) { pick = a; break; }
    }
    const char *base = strrchr(pick, '/');
    snprintf(out, n, "%.259s", base ? base + 1 : pick);
    return 1;
}

intptr_t CreateToolhelp32Snapshot(uint32_t flags, uint32_t pid)
{
    (void)flags; (void)pid;
    intptr_t h = new_handle(H_SNAP);
    handle *s = get_handle(h, H_SNAP);
    if (!s) return -1;
    DIR *d = opendir("/proc");
    struct dirent *e;
    int cap = 0;
    while (d && (e = readdir(d))) {
        int p = atoi(e->d_name);
        if (p <= 0) continue;
        if (s->count == cap) {
            cap = cap ? cap * 2 : 64;
            s->pids = realloc(s->pids, cap * sizeof *s->pids);
            s->names = realloc(s->names, cap * sizeof *s->names);
        }
        if (process_name(p, s->names[s->count], sizeof s->names[0])) s->pids[s->count++] = p;
    }
    if (d) closedir(d);
    return h;
}

int CloseToolhelp32Snapshot(intptr_t h) { return CloseHandle(h); }

/* Fills a PROCESSENTRY32 (564 bytes): process id at 8, threads at 20, UTF-16 name at 36. */
static int fill_entry(intptr_t h, unsigned char *pe, int first)
{
    handle *s = get_handle(h, H_SNAP);
    if (!s) return 0;
    if (first) s->pos = 0; else s->pos++;
    if (s->pos >= s->count) return 0;
    uint32_t pid = (uint32_t)s->pids[s->pos], threads = 1;
    memset(pe + 4, 0, 560);
    memcpy(pe + 8, &pid, 4);
    memcpy(pe + 20, &threads, 4);
    const char *name = s->names[s->pos];
    for (int i = 0; name[i] && i < 259; i++) pe[36 + 2 * i] = (unsigned char)name[i];
    return 1;
}

int Process32First(intptr_t h, unsigned char *pe) { return fill_entry(h, pe, 1); }
int Process32Next(intptr_t h, unsigned char *pe) { return fill_entry(h, pe, 0); }

intptr_t OpenProcess(int flags, int inherit, int pid)
{
    (void)flags; (void)inherit;
    if (kill(pid, 0) < 0 && errno == ESRCH) return 0;
    intptr_t h = new_handle(H_PROC);
    handle *p = get_handle(h, H_PROC);
    if (p) p->pid = pid;
    return h;
}

int TerminateProcess(intptr_t h, uint32_t code)
{
    (void)code;
    handle *p = get_handle(h, H_PROC);
    return p && kill(p->pid, SIGKILL) == 0;
}

/* ---- files, memory and the backlight driver ---- */

static void unix_path(char *out, size_t n, const char *path)
{
    snprintf(out, n, "%s", path ? path : "");
    for (char *c = out; *c; c++)
        if (*c == '\\') *c = '/';
}

int DeleteFile(const char *path)
{
    char p[1024];
    unix_path(p, sizeof p, path);
    return unlink(p) == 0;
}

void *LocalAlloc(uint32_t flags, uint32_t bytes) { (void)flags; return calloc(1, bytes ? bytes : 1); }
void *LocalFree(void *mem) { free(mem); return NULL; }

intptr_t CreateFile(const char *name, uint32_t access, uint32_t share, void *sa, uint32_t disposition, uint32_t flags, intptr_t tmpl)
{
    (void)access; (void)sa; (void)disposition; (void)flags; (void)tmpl;
    if (name && !strcmp(name, "BKL1:")) {
        /* Opened with share mode 0, the driver is this handle's alone until it is closed. */
        for (int i = 1; i < 256; i++)
            if (handles[i].type == H_BKL && (!share || !handles[i].count)) { errno = 32; /* ERROR_SHARING_VIOLATION */ return -1; }
        intptr_t h = new_handle(H_BKL);
        if (h) { handles[h - 0x100].count = share; return h; }
    }
    errno = ENOENT;
    return -1;
}

/* The backlight driver's set-level call, CTL_CODE(FILE_DEVICE_UNKNOWN, 2700, 0, 0): the level is
   the first byte of the input buffer. */
int DeviceIoControl(intptr_t h, uint32_t code, unsigned char *in, uint32_t in_size, void *out, uint32_t out_size, uint32_t *returned, void *overlapped)
{
    (void)out; (void)out_size; (void)overlapped;
    if (!get_handle(h, H_BKL) || code != 0x00222A30 || !in || in_size < 1) return 0;
    wce_dev()->brightness = in[0];
    if (returned) *returned = 0;
    return 1;
}

/* The wave volume as the driver keeps it: the left channel in the low word, the right in the high. */
int waveOutGetVolume(void *hwo, uint32_t *volume)
{
    (void)hwo;
    *volume = wce_dev()->wave_volume;
    return 0;
}

int waveOutSetVolume(void *hwo, uint32_t volume)
{
    (void)hwo;
    wce_dev()->wave_volume = volume;
    return 0;
}

int KernelIoControl(uint32_t code, void *in, uint32_t in_size, void *out, uint32_t out_size, uint32_t *returned)
{
    (void)in; (void)in_size; (void)out; (void)out_size;
    if (returned) *returned = 0;
    if (code != 0x0101003C) return 0; /* IOCTL_HAL_REBOOT */
    wce_report("reboot");
    return 1;
}

int TouchCalibrate(void)
{
    wce_report("touch calibration");
    return 1;
}

/* ---- version resources, read from the file's PE resource section ---- */

static unsigned char *version_resource(const char *path, uint32_t *size)
{
    char p[1024];
    unix_path(p, sizeof p, path);
    FILE *f = fopen(p, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long len = ftell(f);
    fseek(f, 0, SEEK_SET);
    unsigned char *b = len > 0x40 ? malloc(len) : NULL, *res = NULL;
    if (!b || fread(b, 1, len, f) != (size_t)len) { fclose(f); free(b); return NULL; }
    fclose(f);
#define U16(o) ((uint32_t)b[o] | (uint32_t)b[(o) + 1] << 8)
#define U32(o) (U16(o) | U16((o) + 2) << 16)
#define IN(o, n) ((o) >= 0 && (long)(o) + (long)(n) <= len)
    long pe = U32(0x3C);
    if (!IN(pe, 24) || memcmp(b + pe, "PE\0\0", 4)) goto done;
    long opt = pe + 24, sections = opt + U16(pe + 20);
    int nsec = U16(pe + 6);
    long dir = opt + (U16(opt) == 0x20B ? 112 : 96) + 2 * 8;
    if (!IN(dir, 8)) goto done;
    uint32_t rsrc_rva = U32(dir);
    long base = -1, delta = 0;
    for (int i = 0; i < nsec && IN(sections + 40 * i, 40); i++) {
        long s = sections + 40 * i;
        uint32_t va = U32(s + 12), vs = U32(s + 8) > U32(s + 16) ? U32(s + 8) : U32(s + 16);
        if (rsrc_rva >= va && rsrc_rva < va + vs) { delta = (long)U32(s + 20) - (long)va; base = rsrc_rva + delta; }
    }
    if (base < 0) goto done;
    /* type RT_VERSION (16), then the first name and the first language */
    long d = base;
    for (int level = 0; level < 3; level++) {
        if (!IN(d, 16)) goto done;
        int n = U16(d + 12) + U16(d + 14);
        long entry = -1;
        for (int i = 0; i < n && IN(d + 16 + 8 * i, 8); i++)
            if (level > 0 || U32(d + 16 + 8 * i) == 16) { entry = d + 16 + 8 * i; break; }
        if (entry < 0) goto done;
        uint32_t off = U32(entry + 4);
        if (level < 2 && !(off & 0x80000000u)) goto done;
        d = base + (off & 0x7FFFFFFF);
    }
    if (!IN(d, 16)) goto done;
    long data = (long)U32(d) + delta;
    *size = U32(d + 4);
    if (!IN(data, *size)) goto done;
    res = malloc(*size);
    memcpy(res, b + data, *size);
done:
    free(b);
    return res;
}

uint32_t GetFileVersionInfoSize(const char *path, uint32_t *handle)
{
    uint32_t size = 0;
    unsigned char *r = version_resource(path, &size);
    if (handle) *handle = 0;
    free(r);
    return r ? size : 0;
}

int GetFileVersionInfo(const char *path, uint32_t handle, uint32_t len, void *buffer)
{
    (void)handle;
    uint32_t size = 0;
    unsigned char *r = version_resource(path, &size);
    if (!r || !buffer) { free(r); return 0; }
    memcpy(buffer, r, size < len ? size : len);
    free(r);
    return 1;
}

/* Only the root block "\" is asked for: the VS_FIXEDFILEINFO, found by its signature. */
int VerQueryValue(const unsigned char *buffer, const char *sub, const void **block, int *len)
{
    if (!buffer || !sub || strcmp(sub, "\\")) return 0;
    uint32_t total = buffer[0] | buffer[1] << 8;
    for (uint32_t i = 0; i + 52 <= total; i += 4)
        if (buffer[i] == 0xBD && buffer[i + 1] == 0x04 && buffer[i + 2] == 0xEF && buffer[i + 3] == 0xFE) {
            *block = buffer + i;
            *len = 52;
            return 1;
        }
    return 0;
}

/* ---- GDI for the screen snapshot: bitmaps are libgdiplus bitmaps, as Image.FromHbitmap takes ---- */

typedef int (*gdip_create_fn)(int, int, int, int, void *, void **);
typedef int (*gdip_setpixel_fn)(void *, int, int, uint32_t);
typedef int (*gdip_dispose_fn)(void *);
static gdip_create_fn gdip_create;
static gdip_setpixel_fn gdip_setpixel;
static gdip_dispose_fn gdip_dispose;

static int gdip(void)
{
    if (!gdip_create) {
        void *lib = dlopen("libgdiplus.so.0", RTLD_LAZY);
        if (!lib) lib = dlopen("libgdiplus.so", RTLD_LAZY);
        if (!lib) return 0;
        gdip_setpixel = (gdip_setpixel_fn)dlsym(lib, "GdipBitmapSetPixel");
        gdip_dispose = (gdip_dispose_fn)dlsym(lib, "GdipDisposeImage");
        gdip_create = (gdip_create_fn)dlsym(lib, "GdipCreateBitmapFromScan0");
    }
    return gdip_create != NULL;
}

intptr_t GetDC(intptr_t hwnd)
{
    intptr_t h = new_handle(H_DC);
    handle *dc = get_handle(h, H_DC);
    if (dc) dc->window = hwnd;
    return h;
}

intptr_t CreateCompatibleDC(intptr_t hdc) { (void)hdc; return GetDC(0); }
int DeleteDC(intptr_t hdc) { return CloseHandle(hdc); }
int ReleaseDC(intptr_t hwnd, intptr_t hdc) { (void)hwnd; return CloseHandle(hdc); }

void *CreateCompatibleBitmap(intptr_t hdc, int width, int height)
{
    (void)hdc;
    void *bmp = NULL;
    if (width <= 0 || height <= 0 || !gdip() || gdip_create(width, height, 0, 0x0026200A, NULL, &bmp)) return NULL;
    return bmp;
}

void *SelectObject(intptr_t hdc, void *object)
{
    handle *dc = get_handle(hdc, H_DC);
    if (!dc) return NULL;
    void *old = dc->bitmap;
    dc->bitmap = object;
    return old;
}

/* Copies the window's pixels from the X server into the bitmap selected into the destination. */
int BitBlt(intptr_t dst, int dx, int dy, int width, int height, intptr_t src, int sx, int sy, uint32_t rop)
{
    (void)rop;
    handle *d = get_handle(dst, H_DC), *s = get_handle(src, H_DC);
    if (!d || !s || !d->bitmap || !s->window || !x() || !gdip()) return 0;
    pthread_mutex_lock(&lock);
    XWindowAttributes a;
    XImage *img = NULL;
    if (XGetWindowAttributes(xdisplay, (Window)s->window, &a) && a.map_state == IsViewable) {
        int w = width < a.width - sx ? width : a.width - sx, h = height < a.height - sy ? height : a.height - sy;
        if (w > 0 && h > 0) img = XGetImage(xdisplay, (Window)s->window, sx, sy, w, h, AllPlanes, ZPixmap);
    }
    pthread_mutex_unlock(&lock);
    if (!img) return 1;
    for (int y = 0; y < img->height; y++)
        for (int xx = 0; xx < img->width; xx++)
            gdip_setpixel(d->bitmap, dx + xx, dy + y, 0xFF000000u | (uint32_t)(XGetPixel(img, xx, y) & 0xFFFFFF));
    XDestroyImage(img);
    return 1;
}

void *DeleteObject(void *object)
{
    if (object && gdip()) gdip_dispose(object);
    return NULL;
}
