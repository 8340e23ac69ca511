/* Stand-in for Windows CE's file system naming: paths name their folders with backslashes
   ("SDMMC\SysData\config.dat"). Preloaded into the programs (LD_PRELOAD), it hands Linux's file
   calls the same path with slashes. Mono's MONO_IOMAP=all does this for opening files only. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <dirent.h>
#include <fcntl.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <utime.h>
#include <sys/stat.h>
#include <sys/statfs.h>
#include <sys/statvfs.h>
#include <sys/time.h>

/* The path with slashes, in buf when it held a backslash. */
static const char *unix_path(const char *path, char *buf)
{
    if (!path || !strchr(path, '\\') || strlen(path) >= PATH_MAX) return path;
    for (int i = 0;; i++)
        if (!(buf[i] = path[i] == '\\' ? '/' : path[i])) return buf;
}

#define REAL(name) static __typeof__(name) *real; if (!real) real = (__typeof__(name) *)dlsym(RTLD_NEXT, #name)
#define PATH1(ret, name, params, args)        \
    ret name params                           \
    {                                         \
        char b1[PATH_MAX];                    \
        REAL(name);                           \
        path = unix_path(path, b1);           \
        return real args;                     \
    }
#define PATH2(ret, name, params, args)        \
    ret name params                           \
    {                                         \
        char b1[PATH_MAX], b2[PATH_MAX];      \
        REAL(name);                           \
        from = unix_path(from, b1);           \
        to = unix_path(to, b2);               \
        return real args;                     \
    }

PATH1(int, stat, (const char *path, struct stat *st), (path, st))
PATH1(int, lstat, (const char *path, struct stat *st), (path, st))
PATH1(int, access, (const char *path, int mode), (path, mode))
PATH1(int, chdir, (const char *path), (path))
PATH1(int, chmod, (const char *path, mode_t mode), (path, mode))
PATH1(int, mkdir, (const char *path, mode_t mode), (path, mode))
PATH1(int, rmdir, (const char *path), (path))
PATH1(int, unlink, (const char *path), (path))
PATH1(DIR *, opendir, (const char *path), (path))
PATH1(FILE *, fopen, (const char *path, const char *mode), (path, mode))
PATH1(ssize_t, readlink, (const char *path, char *buf, size_t size), (path, buf, size))
PATH1(char *, realpath, (const char *path, char *resolved), (path, resolved))
PATH1(int, utime, (const char *path, const struct utimbuf *t), (path, t))
PATH1(int, utimes, (const char *path, const struct timeval t[2]), (path, t))
PATH1(int, statfs, (const char *path, struct statfs *st), (path, st))
PATH1(int, statvfs, (const char *path, struct statvfs *st), (path, st))
PATH2(int, rename, (const char *from, const char *to), (from, to))
PATH2(int, link, (const char *from, const char *to), (from, to))
PATH2(int, symlink, (const char *from, const char *to), (from, to))

int open(const char *path, int flags, ...)
{
    char b1[PATH_MAX];
    va_list ap;
    va_start(ap, flags);
    mode_t mode = (flags & (O_CREAT | O_TMPFILE)) ? va_arg(ap, mode_t) : 0;
    va_end(ap);
    REAL(open);
    return real(unix_path(path, b1), flags, mode);
}
