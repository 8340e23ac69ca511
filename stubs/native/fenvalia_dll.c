/* Stand-in for the movie decoder and renderer FenvaLiaDLL.dll: no video is decoded or drawn.
   It keeps the play clock of the file it was given and reads the file's length from its header
   (an AVI's main header, an MP4/MOV's movie header); a file whose header it cannot read is one
   it cannot play. When a file starts it reports the total time to the player's message window. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <time.h>

#define MSG_INTER_MOVIE_TOTALTIME 0x900 /* Chic_Main.inter_comm */
#define MSG_PLAY 0                      /* FenvaLia.DLL_MSG */
#define MSG_PAUSE 1

intptr_t FindWindow(const char *class_name, const char *title);
int PostMessage(intptr_t hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam);

static int caption, fontsize, language;
static int total, playing, paused;
static int width, height;
static double position; /* seconds played before 'since' */
static double since;     /* clock when the file last ran on */

static double now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec + t.tv_nsec / 1e9;
}

static uint32_t le32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }
static uint32_t be32(const unsigned char *p) { return (uint32_t)p[0] << 24 | p[1] << 16 | p[2] << 8 | p[3]; }

/* RIFF "AVI " whose first list holds the main header avih: microseconds per frame at 0, total
   frames at 16, width at 32 and height at 36 of its data. */
static int avi_length(FILE *f)
{
    unsigned char h[88];
    if (fread(h, 1, sizeof h, f) != sizeof h || memcmp(h, "RIFF", 4) || memcmp(h + 8, "AVI ", 4) ||
        memcmp(h + 12, "LIST", 4) || memcmp(h + 20, "hdrl", 4) || memcmp(h + 24, "avih", 4))
        return -1;
    const unsigned char *avih = h + 32;
    uint64_t usec = (uint64_t)le32(avih) * le32(avih + 16);
    width = (int)le32(avih + 32);
    height = (int)le32(avih + 36);
    return usec ? (int)(usec / 1000000) : -1;
}

/* An MP4/MOV file's top-level moov box holds mvhd: time scale and duration. */
static int mp4_length(FILE *f)
{
    unsigned char b[32];
    long at = 0, end = -1;
    while (fseek(f, at, SEEK_SET) == 0 && fread(b, 1, 8, f) == 8) {
        uint32_t size = be32(b);
        if (size < 8) return -1;
        if (!memcmp(b + 4, "moov", 4)) { end = at + size; at += 8; continue; }
        if (!memcmp(b + 4, "mvhd", 4) && end > at) {
            if (fread(b, 1, 32, f) != 32) return -1;
            uint32_t scale = b[0] == 1 ? be32(b + 20) : be32(b + 12);
            uint32_t duration = b[0] == 1 ? be32(b + 28) : be32(b + 16);
            return scale ? (int)(duration / scale) : -1;
        }
        at += size;
    }
    return -1;
}

void Init(intptr_t hwnd, intptr_t hdc, int left, int top, int w, int h, int lcd_w, int lcd_h, int c, int f, int l)
{
    (void)hwnd; (void)hdc; (void)left; (void)top; (void)w; (void)h; (void)lcd_w; (void)lcd_h;
    caption = c; fontsize = f; language = l;
}

int GetPlayTime(void)
{
    double t = position + (playing && !paused ? now() - since : 0);
    return t > total ? total : (int)t;
}

/* Returns 1 when the file plays from 'start' seconds, 0 when its header cannot be read. */
int PlayFile(const char *path, double start, int lang)
{
    char p[1024];
    snprintf(p, sizeof p, "%s", path ? path : "");
    for (char *c = p; *c; c++)
        if (*c == '\\') *c = '/';
    FILE *f = fopen(p, "rb");
    if (!f) return 0;
    width = height = 0;
    int length = avi_length(f);
    if (length < 0) length = mp4_length(f);
    fclose(f);
    if (length < 0) return 0;
    language = lang;
    total = length;
    position = start < 0 ? 0 : start > total ? total : start;
    since = now();
    playing = 1;
    paused = 0;
    PostMessage(FindWindow(NULL, "FenvaLia"), MSG_INTER_MOVIE_TOTALTIME, total, 0);
    return 1;
}

void PauseFile(int opt)
{
    if (!playing) return;
    if (opt == MSG_PAUSE && !paused) { position = GetPlayTime(); paused = 1; }
    else if (opt == MSG_PLAY && paused) { since = now(); paused = 0; }
}

void StopFile(void)
{
    playing = paused = 0;
    position = 0;
}

int MovingFile(int t)
{
    if (!playing) return 0;
    position = t < 0 ? 0 : t > total ? total : t;
    since = now();
    return (int)position;
}

int GetCaptionSetting(void) { return caption; }
int GetFontSize(void) { return fontsize; }
int GetLanguage(void) { return language; }
void SetCaptionInfo(int c, int f, int l) { caption = c; fontsize = f; language = l; }

/* The layout calls: nothing is drawn. */
void SetFullScreen(int opt) { (void)opt; }
void SetNormalScreen(int opt) { (void)opt; }
void SetPIPScreen(int opt, int left, int top, int w, int h) { (void)opt; (void)left; (void)top; (void)w; (void)h; }

/* The memory a picture-in-picture copy of the playing picture needs: 4 bytes a pixel. */
int GetPIPPossible(void) { return width * height * 4; }
