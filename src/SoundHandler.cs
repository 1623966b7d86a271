/*
 * Binds the sound settings panel to AudioManager: a mute switch, six radio buttons that set a
 * music value, and sliders for music and effects volume. Awake wires the buttons, loads the slider
 * values and checks the radio button whose value equals AudioManager.instance.bpm. It then calls
 * MuteMusic(true) to mirror the stored mute flag without changing playback. Choosing a track
 * stores its value in AudioManager and starts music a tenth of a second later through
 * PlayMusicInvoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundHandler : MonoBehaviour
{
    [SerializeField]
    SwitchButton _muteSwitch;

    [SerializeField]
    RadioButton _psytranceButton;

    [SerializeField]
    RadioButton _deephouseButton;

    [SerializeField]
    RadioButton _liquidfunkButton;

    [SerializeField]
    RadioButton _chillstepButton;

    [SerializeField]
    RadioButton _trapButton;

    [SerializeField]
    RadioButton _ambientButton;

    [SerializeField]
    Image _soundImage;

    [SerializeField]
    Sprite _normalSprite;

    [SerializeField]
    Sprite _mutedSprite;

    [SerializeField]
    Slider _sliderMusic;

    [SerializeField]
    Slider _sliderSFX;

    public void PlayMusic(int bpm)
    {
        AudioManager.instance.bpm = bpm;
        // Invoke finds PlayMusicInvoke by its name, so renaming that method stops playback from
        // starting.
        Invoke("PlayMusicInvoke", 0.1f);
    }

    /// <summary>
    /// Called from the switch, an unmuted flag stops the music and disables the controls, and a
    /// muted flag restarts it. With isOnlyDisplayed set, only the switch, icon and controls follow
    /// the current flag; a muted flag, for example, turns the switch off.
    /// </summary>
    public void MuteMusic(bool isOnlyDisplayed = false)
    {
        bool value;

        if (isOnlyDisplayed)
        {
            value = !AudioManager.instance.isMusicMute;
        }
        else
        {
            value = AudioManager.instance.isMusicMute;
        }

        if (value == false)
        {
            if (!isOnlyDisplayed)
                AudioManager.instance.StopMusic();
            else
                _muteSwitch.SetState(false);

            _soundImage.sprite = _mutedSprite;
            _sliderMusic.interactable = false;

            _psytranceButton.Enable(false);
            _deephouseButton.Enable(false);
            _liquidfunkButton.Enable(false);
            _chillstepButton.Enable(false);
            _trapButton.Enable(false);
            _ambientButton.Enable(false);
        }
        else
        {
            if (!isOnlyDisplayed)
                Invoke("PlayMusicInvoke", 0.1f);
            else
                _muteSwitch.SetState(true);

            _soundImage.sprite = _normalSprite;
            _sliderMusic.interactable = true;

            _psytranceButton.Enable(true);
            _deephouseButton.Enable(true);
            _liquidfunkButton.Enable(true);
            _chillstepButton.Enable(true);
            _trapButton.Enable(true);
            _ambientButton.Enable(true);
        }
    }

    public void MusicVolume()
    {
        // Each slider callback copies its value straight into AudioManager.
        AudioManager.instance.musicVolume = _sliderMusic.value;
    }

    public void SfxVolume()
    {
        AudioManager.instance.sfxVolume = _sliderSFX.value;
    }


    void Awake()
    {
        _muteSwitch.onClick.AddListener(() =>
        {
            MuteMusic();
        });

        _psytranceButton.onClick.AddListener(() =>
        {
            PlayMusic(1440);
        });

        _deephouseButton.onClick.AddListener(() =>
        {
            PlayMusic(1225);
        });

        _liquidfunkButton.onClick.AddListener(() =>
        {
            PlayMusic(1750);
        });

        _chillstepButton.onClick.AddListener(() =>
        {
            PlayMusic(1400);
        });

        _trapButton.onClick.AddListener(() =>
        {
            PlayMusic(1500);
        });

        _ambientButton.onClick.AddListener(() =>
        {
            PlayMusic(600);
        });



        _sliderSFX.value = AudioManager.instance.sfxVolume;
        _sliderMusic.value = AudioManager.instance.musicVolume;

        // A stored value matching no case leaves every radio button unchecked.
        switch (AudioManager.instance.bpm)
        {
            case 1440:
                _psytranceButton.Checked(true);
                break;
            case 1225:
                _deephouseButton.Checked(true);
                break;
            case 1750:
                _liquidfunkButton.Checked(true);
                break;
            case 1400:
                _chillstepButton.Checked(true);
                break;
            case 1500:
                _trapButton.Checked(true);
                break;
            case 600:
                _ambientButton.Checked(true);
                break;
        }

        MuteMusic(true);
    }

    private void PlayMusicInvoke()
    {
        // Music starts at the music slider's current volume.
        AudioManager.instance.PlayMusic(_sliderMusic.value);
    }
}
