/* Stand-in for the native BASS audio library: the calls declared in src/BassLib/Bass.cs.
   It keeps the configuration, the device state and per-channel attributes, hands out stream
   handles, reports errors through BASS_ErrorGetCode, and plays nothing. */
#include <string.h>

#define MAX_CHANNELS 64
#define MAX_CONFIG 64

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
    return 1;
}

int BASS_Free(void)
{
    if (!initialized)
        return fail(ERROR_INIT);
    initialized = 0;
    memset(channels, 0, sizeof(channels));
    error_code = ERROR_OK;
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
            channels[i].attributes[2] = 1.0f;
            error_code = ERROR_OK;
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
    return 1;
}

static int set_playing(int handle, int playing)
{
    Channel *c = channel(handle);
    if (!c)
        return fail(ERROR_HANDLE);
    c->playing = playing;
    error_code = ERROR_OK;
    return 1;
}

int BASS_ChannelPlay(int handle, int restart)
{
    return set_playing(handle, 1);
}

int BASS_ChannelPause(int handle)
{
    return set_playing(handle, 0);
}

int BASS_ChannelStop(int handle)
{
    return set_playing(handle, 0);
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
