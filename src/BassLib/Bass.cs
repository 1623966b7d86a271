using System.Runtime.InteropServices;
using UnityEngine;

namespace BassLib
{
    /// <summary>
    /// Bass lib
    /// </summary>
    public static class Bass
    {
        // bool BASS_SetConfig(DWORD option, DWORD value);
        /// <summary>
        /// Set config.
        /// </summary>
        [DllImport("bass", EntryPoint = "BASS_SetConfig")]
        public static extern bool SetConfig(EConfig config, int value);

        // bool BASS_Init(int device, DWORD freq, EInit flags, void *win, void *dsguid);
        /// <summary>
        /// Initialization.
        /// </summary>
        [DllImport("bass", EntryPoint = "BASS_Init")]
        public static extern bool Init(int device, int freq, EInit initFlag, int win = 0, int clsid = 0);

        // bool BASS_Free();
        /// <summary>
        /// Free the instance.
        /// </summary>
        [DllImport("bass", EntryPoint = "BASS_Free")]
        public static extern bool Free();

        // uint BASS_StreamCreateURL(string url, DWORD offset, DWORD flags, DOWNLOADPROC *proc, void *user);
        /// <summary>
        /// Create audio stream by url
        /// </summary>
        /// <param name="url"></param>
        /// <param name="offset"></param>
        /// <param name="flag"></param>
        /// <param name="proc"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        [DllImport("bass", EntryPoint = "BASS_StreamCreateURL")]
        public static extern int StreamCreateURL(string url, int offset, EFlag flag, int proc = 0, int user = 0);

        // bool BASS_StreamFree(uint stream);
        /// <summary>
        /// Free  audio stream.
        /// </summary>
        [DllImport("bass", EntryPoint = "BASS_StreamFree")]
        public static extern bool StreamFree(int stream);

        // bool BASS_ChannelPlay(uint handle, bool restart);
        /// <summary>
        /// Play audio by handle.
        /// </summary>
        [DllImport("bass", EntryPoint = "BASS_ChannelPlay")]
        public static extern bool ChannelPlay(int handle, bool restart);

        // bool BASS_ChannelPause(uint handle);
        /// <summary>
        /// Pause the channel in handle.
        /// </summary>
        [DllImport("bass", EntryPoint = "BASS_ChannelPause")]
        public static extern bool ChannelPause(int handle);

        // bool BASS_ChannelStop(uint handle);
        /// <summary>
        /// Stop the channel in handle.
        /// </summary>
        [DllImport("bass", EntryPoint = "BASS_ChannelStop")]
        public static extern bool ChannelStop(int handle);

        // int BASS_ErrorGetCode();
        /// <summary>
        /// Get the error code.
        /// </summary>
        /// <returns></returns>
        [DllImport("bass", EntryPoint = "BASS_ErrorGetCode")]
        public static extern int ErrorGetCode();

        //bool BASS_ChannelSetAttribute(uint handle, int attrib, float value);
        /// <summary>
        /// Sets the preferences for a channel.
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="attrib"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        [DllImport("bass", EntryPoint = "BASS_ChannelSetAttribute")]
        private static extern bool ChannelSetAttribute(int handle, int attrib, float value);

        //bool BASS_ChannelGetAttribute(uint handle, int attrib, ref float value);
        /// <summary>
        /// Gets the value of the specified channel capcabilities.
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="attrib"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        [DllImport("bass", EntryPoint = "BASS_ChannelGetAttribute")]
        private static extern bool ChannelGetAttribute(int handle, int attrib, ref float value);


        /// <summary>
        /// Gets the volume value.
        /// </summary>
        public static float GetVolume(int handle)
        {
            float value = 0;
            // Attribute 2 is the volume; on failure 0 is returned.
            ChannelGetAttribute(handle, 2, ref value);
            return value;
        }

        /// <summary>
        /// Sets the volume value.
        /// </summary>
        public static bool SetVolume(int handle, float value)
        {
            return ChannelSetAttribute(handle, 2, value);
        }
    }
}
