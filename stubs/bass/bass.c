/* Stand-in for the native BASS audio library: the calls declared in src/BassLib/Bass.cs.
   It keeps the configuration, the device state and per-channel attributes, hands out stream
   handles, reports errors through BASS_ErrorGetCode, and plays nothing: what would be heard is written as a
   "[bass] ..." line to standard output instead. */
#include <stdarg.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

#define MAX_CHANNELS 64
#define MAX_CONFIG 64
#define AUTOFREE 0x40000

enum
{
    ERROR_OK = 0,
    ERROR_HANDLE = 5,
    ERROR_INIT = 8,
    ERROR_ALREADY = 14,
    ERROR_ILLPARAM = 20
};

typedef struct
{
    int used;
    int playing;
    int flags;
    float attributes[16];
} Channel;

static int error_code;
static int initialized;
static int config[MAX_CONFIG];
static Channel channels[MAX_CHANNELS];

static int fail(int code)
{
    error_code = code;
    return 0;
}

/* One line a call, written straight to the descriptor so that it keeps its place among the player's lines. */
static void say(const char *format, ...)
{
    char line[512];
    int n;
    ssize_t written;
    va_list args;
    va_start(args, format);
    n = vsnprintf(line, sizeof(line) - 1, format, args);
    va_end(args);
    if (n < 0)
        return;
    if (n > (int)sizeof(line) - 2)
        n = sizeof(line) - 2;
    line[n++] = '\n';
    written = write(1, line, n);
    (void)written;
}

static int percent(float value)
{
    return (int)(value * 100.0f + (value < 0 ? -0.5f : 0.5f));
}

static Channel *channel(int handle)
{
    if (handle < 1 || handle > MAX_CHANNELS || !channels[handle - 1].used)
        return 0;
    return &channels[handle - 1];
}

int BASS_SetConfig(int option, int value)
{
    if (option < 0 || option >= MAX_CONFIG)
        return fail(ERROR_ILLPARAM);
    config[option] = value;
    error_code = ERROR_OK;
    return 1;
}

int BASS_Init(int device, int freq, int flags, int win, int clsid)
{
    if (initialized)
        return fail(ERROR_ALREADY);
    initialized = 1;
    error_code = ERROR_OK;
    say("[bass] init: device %d, %d Hz", device, freq);
    return 1;
}

int BASS_Free(void)
{
    if (!initialized)
        return fail(ERROR_INIT);
    initialized = 0;
    memset(channels, 0, sizeof(channels));
    error_code = ERROR_OK;
    say("[bass] free");
    return 1;
}

int BASS_StreamCreateURL(const char *url, int offset, int flags, int proc, int user)
{
    int i;
    if (!initialized)
        return fail(ERROR_INIT);
    if (url == 0 || *url == 0)
        return fail(ERROR_ILLPARAM);
    for (i = 0; i < MAX_CHANNELS; i++)
    {
        if (!channels[i].used)
        {
            memset(&channels[i], 0, sizeof(Channel));
            channels[i].used = 1;
            channels[i].flags = flags;
            channels[i].attributes[2] = 1.0f;
            error_code = ERROR_OK;
            say("[bass] stream %d: %s", i + 1, url);
            return i + 1;
        }
    }
    return fail(ERROR_HANDLE);
}

int BASS_StreamFree(int handle)
{
    Channel *c = channel(handle);
    if (!c)
        return fail(ERROR_HANDLE);
    c->used = 0;
    error_code = ERROR_OK;
    say("[bass] stream %d freed", handle);
    return 1;
}

static int set_playing(int handle, int playing, const char *what)
{
    Channel *c = channel(handle);
    if (!c)
        return fail(ERROR_HANDLE);
    c->playing = playing;
    error_code = ERROR_OK;
    say("[bass] channel %d %s at volume %d%%", handle, what, percent(c->attributes[2]));
    return 1;
}

int BASS_ChannelPlay(int handle, int restart)
{
    return set_playing(handle, 1, "plays");
}

int BASS_ChannelPause(int handle)
{
    return set_playing(handle, 0, "pauses");
}

/* A stream made with BASS_STREAM_AUTOFREE is freed when it stops. */
int BASS_ChannelStop(int handle)
{
    if (!set_playing(handle, 0, "stops"))
        return 0;
    if (channels[handle - 1].flags & AUTOFREE)
        return BASS_StreamFree(handle);
    return 1;
}

int BASS_ErrorGetCode(void)
{
    return error_code;
}

int BASS_ChannelSetAttribute(int handle, int attrib, float value)
{
    Channel *c = channel(handle);
    if (!c)
        return fail(ERROR_HANDLE);
    if (attrib < 0 || attrib >= 16)
        return fail(ERROR_ILLPARAM);
    c->attributes[attrib] = value;
    error_code = ERROR_OK;
    say("[bass] channel %d attribute %d: %d%%", handle, attrib, percent(value));
    return 1;
}

int BASS_ChannelGetAttribute(int handle, int attrib, float *value)
{
    Channel *c = channel(handle);
    if (!c)
        return fail(ERROR_HANDLE);
    if (attrib < 0 || attrib >= 16)
        return fail(ERROR_ILLPARAM);
    *value = c->attributes[attrib];
    error_code = ERROR_OK;
    return 1;
}
