/*
 * Plays a looping network MP3 stream for music through the native BASS library, and plays short
 * effects through Unity AudioSources routed into a mixer loaded from Resources. The first instance
 * to run Start becomes the static instance and initializes BASS; later copies destroy themselves.
 * The music style number, the mute flag and both volumes persist in PlayerPrefs. The handle in
 * _bass_stream is replaced each time CreateStream runs, and after a format error Update retries
 * creating and playing the stream every frame.
 */
using UnityEngine;
using BassLib;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Play stream
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// The instance.
    /// </summary>
    public static AudioManager instance = null;

    /// <summary>
    /// The bass stream.
    /// </summary>
    private int _bass_stream;

    /// <summary>
    /// The audio mixer
    /// </summary>
    private AudioMixer _masterMixer;

    private List<AudioClip> _sounds;
    /// <summary>
    /// Starts true; each CreateStream attempt sets it, and while it is false Update keeps retrying.
    /// </summary>
    private bool _isStreamCorrect = true;
    public AudioMixer masterMixer { get { return _masterMixer; } }
    /// <summary>
    /// Style number that selects the stream address; it is saved as musicStyle once a stream is
    /// created without a format error.
    /// </summary>
    public int bpm { get; set; }
    public bool isMusicMute { get; private set; }
    public float musicVolume
    {
        get
        {
            // The saved volume: there is no stream while the music is muted. The setter writes the
            // live stream volume (BASS attribute 2), not a mixer value.
            return PlayerPrefs.GetFloat("musicVolume", 0.125f);
        }
        set
        {
            Bass.SetVolume(_bass_stream, value);
            PlayerPrefs.SetFloat("musicVolume", value);
        }
    }
    public float sfxVolume
    {
        get
        {
			float vol=0;
			_masterMixer.GetFloat("sfxMasterVolume",out vol);
            return vol;
        }
        set
        {
			// Values outside -80 to 20 become 0 before they reach the mixer and PlayerPrefs, so 25
			// is stored as 0.
			if (value < -80f || value > 20f)
				value = 0f;

			_masterMixer.SetFloat("sfxMasterVolume",value);
			PlayerPrefs.SetFloat("sfxVolume",value);
        }
    }

    // Music 
    public void PlayMusic(float vol)
    {
        // StopMusic saves the muted flag first, and the end of this method clears it again.
        StopMusic();
        CreateStream();
        musicVolume = vol;
        PlayStream();
        PlayerPrefs.SetInt("isMusicMute", 0);
        isMusicMute = false;
    }

    public void PauseMusic()
    {
        Bass.ChannelPause(_bass_stream);
    }

    public void StopMusic()
    {
        Bass.ChannelStop(_bass_stream);
        PlayerPrefs.SetInt("isMusicMute", 1);
        isMusicMute = true;
    }
    
    // SFX
    public void PlaySfx(AudioSource source, string soundName)
    {
        // The clip list is fetched from the sibling SoundList once and cached; if it is still
        // null, nothing plays.
        if (_sounds == null)
        {
            _sounds = GetComponent<SoundList>().Sounds;
        }
        if (_sounds == null)
        {
            return;
        }
        // With no source given, the main camera's AudioSource is used, and one is added to the
        // camera if it has none.
        if (source == null)
        {
            source = Camera.main.GetComponent<AudioSource>();
        }
        if (source == null)
        {
            Camera.main.gameObject.AddComponent<AudioSource>();
            source = Camera.main.GetComponent<AudioSource>();
        }
        // This depends on Start having already loaded _masterMixer.
        source.outputAudioMixerGroup = _masterMixer.FindMatchingGroups("Master")[0];
        var clip = _sounds.Find(i => i.name == soundName);
        if (clip != null)
        {
            source.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // if there is no other instance of AudioManager
        if (instance == null)
        {
            // make it so
            instance = this;
        }
        // if there is already an instance of this script running
        else if (instance != this)
        {
            // kill this version
            Destroy(this.gameObject);
            return;
        }
        
        // Only the surviving instance sets up BASS, and it does so before any stream is created.
        InitStream(); //initializes stream

        bpm = PlayerPrefs.GetInt("musicStyle", 1225);
        // With no saved flag, the default 1 means muted, so music starts here only after PlayMusic
        // has saved 0.
        isMusicMute = Convert.ToBoolean(PlayerPrefs.GetInt("isMusicMute", 1));

        if (!isMusicMute)
        {
            CreateStream();
            musicVolume = PlayerPrefs.GetFloat("musicVolume", 0.125f);
            PlayStream(); //plays stream from variable
        }
		// The mixer is loaded before sfxVolume is assigned, because that setter writes to the
		// mixer.
		_masterMixer = Resources.Load("MasterMixer") as AudioMixer;
        sfxVolume = PlayerPrefs.GetFloat("sfxVolume", 0f);
    }

    private void Update()
    {
        if (!_isStreamCorrect)
        {
            CreateStream();
            musicVolume = PlayerPrefs.GetFloat("musicVolume", 0.125f);
            PlayStream(); //plays stream from variable
        }
    }

    /// <summary>
    /// Losing focus pauses the stream. Regaining focus calls PlayStream, which resumes only if the
    /// last stream was created without a format error.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            PauseMusic();
        }
        
        if (hasFocus)
        {
            PlayStream();
        }
    }

    private void OnDisable()
    {
        // A destroyed duplicate owns no stream and must not free BASS under the surviving instance.
        if (instance != this)
            return;
        Bass.StreamFree(_bass_stream);
        Bass.Free();
    }

    private void InitStream()
    {
        Bass.SetConfig(EConfig.GVOL_STREAM, 5000);
        Bass.Init(-1, 44100, EInit.DEVICE_DEFAULT);
    }

    private void CreateStream()
    {
        var link = GanerateLink(bpm);
        // The stream is requested as looping, and this handle is used for every later play, pause,
        // stop and volume call.
        _bass_stream = Bass.StreamCreateURL(link, 0, EFlag.MP3 | EFlag.SAMPLE_LOOP | EFlag.AUTOFREE, 0, 0);
        // Only a FORM error marks the stream bad and starts the per-frame retry in Update. Any
        // other result counts as correct and saves the style.
        if (Bass.ErrorGetCode() == (int)EError.FORM)
        {
            _isStreamCorrect = false;
        }
        else
        {
            _isStreamCorrect = true;
            PlayerPrefs.SetInt("musicStyle", bpm);
        }
    }

    private void PlayStream()
    {
        if (_isStreamCorrect)
        {
            Bass.ChannelPlay(_bass_stream, true);
        }
    }

    private string GanerateLink(int bpm)
    {
        var bpms = new List<int>() { 1440, 1400, 1750, 1225, 1500, 600};
        var tonalities = new List<string>() { "C", "F" };
        // A style number not in the list is replaced by a random one from it. The tone is fixed
        // for 1400, 1750 and 600, while other styles pick C or F at random, so repeated calls for
        // the same style can return different links.
        if (bpms.IndexOf(bpm) == -1)
            bpm = bpms[Random.Range(0, bpms.Count)];

        string tone;
        switch (bpm)
        {
            case 1400:
                tone = "D";
                break;
            case 1750:
                tone = "Cmin";
                break;
            case 600:
                tone = "C";
                break;
            default:
                tone = tonalities[Random.Range(0, tonalities.Count)];
                break;
        }
        var port = (bpm == 1750 || bpm == 600 ? 49994 : 49995);
        var format = "mp3"; 
        return "http://mubert.com:" + port + "/" + bpm + "_" + tone + "_" + format;
    }
}
