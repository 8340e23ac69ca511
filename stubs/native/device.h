/* Stand-in for the in-car device's own state (volume, mute outputs, backlight, FM transmitter),
   shared by the coredll and SysCtrl stand-ins of every process through one mapped file, so the
   shell and the movie player see the same device. */
#ifndef WINCE_DEVICE_H
#define WINCE_DEVICE_H
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <fcntl.h>
#include <unistd.h>
#include <sys/mman.h>
#include <sys/stat.h>

typedef struct {
    uint32_t magic;
    uint32_t wave_volume;   /* waveOutSetVolume's value: 6553 per volume level in each word */
    uint32_t mono_mute, line_mute, hp_mute, fmt_mute;
    uint32_t brightness;    /* backlight level as the settings write it: 0 brightest .. 80 */
    uint32_t fm_power, fm_freq, fm_gain;
} wce_device;

/* Folder that holds the device state, the window registry and the device log. */
static inline const char *wce_root(void)
{
    static char root[256];
    if (!root[0]) {
        const char *r = getenv("WINCE_STATE");
        snprintf(root, sizeof root, "%s", r && *r ? r : "/tmp/wince");
        mkdir(root, 0777);
    }
    return root;
}

static inline wce_device *wce_dev(void)
{
    static wce_device *dev;
    if (!dev) {
        char path[300];
        snprintf(path, sizeof path, "%s/device.state", wce_root());
        int fd = open(path, O_RDWR | O_CREAT, 0666);
        if (fd < 0 || ftruncate(fd, sizeof(wce_device)) < 0) { perror(path); abort(); }
        dev = mmap(NULL, sizeof(wce_device), PROT_READ | PROT_WRITE, MAP_SHARED, fd, 0);
        close(fd);
        if (dev->magic != 0x43484943) {
            dev->wave_volume = 7u * 6553 * 0x10001;
            dev->fmt_mute = 1;
            dev->brightness = 20;
            dev->fm_freq = 9540;
            dev->magic = 0x43484943;
        }
    }
    return dev;
}

/* What the device only reports (reboot, touch calibration) goes to stderr and device.log. */
static inline void wce_report(const char *what)
{
    char path[300];
    snprintf(path, sizeof path, "%s/device.log", wce_root());
    FILE *f = fopen(path, "a");
    if (f) { fprintf(f, "%s\n", what); fclose(f); }
    fprintf(stderr, "[device] %s\n", what);
}
#endif
