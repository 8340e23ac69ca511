/* Stand-in for the device driver API SysCtrl.dll: volume, the audio outputs' mute switches,
   backlight, FM transmitter and the boot loader's and OS's version strings. The state lives in
   the device file shared with the coredll stand-in (device.h), so every program sees one device. */
#include "device.h"
#include <stdint.h>
#include <sys/utsname.h>

#define LEVEL_STEP 6553

uint32_t SYS_GetVolume(void) { return ((wce_dev()->wave_volume & 0xFFFF) + LEVEL_STEP / 2) / LEVEL_STEP; }

int SYS_SetVolume(uint32_t level)
{
    if (level > 10) return 0;
    wce_dev()->wave_volume = level * LEVEL_STEP * 0x10001u;
    return 1;
}

/* The sound is muted when both speaker outputs, mono and line, are muted. */
uint32_t SYS_GetAudioMute(void) { return wce_dev()->mono_mute && wce_dev()->line_mute; }

uint32_t SYS_WavGetMonoOutMute(void) { return wce_dev()->mono_mute; }
uint32_t SYS_WavGetLineOutMute(void) { return wce_dev()->line_mute; }
uint32_t SYS_WavGetFmtMute(void) { return wce_dev()->fmt_mute; }
int SYS_WavSetMonoOutMute(uint32_t on) { wce_dev()->mono_mute = on != 0; return 1; }
int SYS_WavSetLineOutMute(uint32_t on) { wce_dev()->line_mute = on != 0; return 1; }
int SYS_WavSetHpOutMute(uint32_t on) { wce_dev()->hp_mute = on != 0; return 1; }
int SYS_WavSetFmtMute(uint32_t on) { wce_dev()->fmt_mute = on != 0; return 1; }

uint32_t SYS_GetBrightness(void) { return wce_dev()->brightness; }
int SYS_SetBrightness(uint32_t level) { wce_dev()->brightness = level; return 1; }

/* The transmitter sends while its power (supply voltage) is not 0; the frequency is in 10 kHz. */
int SYS_FMTxPwrUp(void) { wce_dev()->fm_power = 115; return 1; }
int SYS_FMTxPwrDn(void) { wce_dev()->fm_power = 0; return 1; }
uint32_t SYS_FMTxGetPower(void) { return wce_dev()->fm_power; }
int SYS_FMTxSetPower(uint32_t voltage) { wce_dev()->fm_power = voltage; return 1; }
uint32_t SYS_FMTxGetFreq(void) { return wce_dev()->fm_freq; }

int SYS_FMTxSetFreq(uint32_t freq)
{
    if (freq < 8750 || freq > 10790) return 0;
    wce_dev()->fm_freq = freq;
    return 1;
}

uint32_t SYS_FMTxGetGain(void) { return wce_dev()->fm_gain; }
int SYS_FMTxSetGain(uint32_t gain) { wce_dev()->fm_gain = gain; return 1; }

/* Strings go into the caller's buffer of 40 characters. The boot loader is this stand-in, built
   at the given date; the OS is the running kernel. */
static int put(char *buf, const char *s)
{
    snprintf(buf, 40, "%.39s", s);
    return 1;
}

int SYS_TcBootVersion(char *buf) { return put(buf, "1.0"); }
int SYS_TcBootDate(char *buf) { return put(buf, __DATE__ " " __TIME__); }
int SYS_NKDate(char *buf) { return put(buf, __DATE__ " " __TIME__); }

int SYS_NKVersion(char *buf)
{
    struct utsname u;
    if (uname(&u) != 0) return put(buf, "unknown");
    u.release[strcspn(u.release, "-")] = 0;
    return put(buf, u.release);
}
