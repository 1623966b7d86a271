namespace BassLib
{
    /// <summary>
    /// BASS_SetConfig options.
    /// </summary>
    public enum EConfig
    {
        GVOL_STREAM = 5
    }

    /// <summary>
    /// BASS_Init flags.
    /// </summary>
    public enum EInit
    {
        DEVICE_DEFAULT = 0
    }

    /// <summary>
    /// Stream and sample flags.
    /// </summary>
    [System.Flags]
    public enum EFlag
    {
        SAMPLE_LOOP = 4,
        MP3 = 0x20000,
        AUTOFREE = 0x40000
    }

    /// <summary>
    /// BASS_ErrorGetCode codes.
    /// </summary>
    public enum EError
    {
        FORM = 41
    }
}
