using UnityEngine;
using UnityEngine.UI;


public class VolumeControl : MonoBehaviour
{
    #region public

    [Header("Sound")]
    [Tooltip("Кнопка вкл/выкл звука")]
    public Toggle soundToggle;
    [Tooltip("Слайдер управления звуком")]
    public Slider soundSlider;
    [Header("Music")]
    [Tooltip("Кнопка вкл/выкл музыки")]
    public Toggle musicToggle;
    [Tooltip("Слайдер управления громкостью музыки")]
    public Slider musicSlider;

    [Header("Toggle Visual Behaviour")]
    public ToggleMode toggleMode;
    [SerializeField]
    public Sprite soundOff;
    [SerializeField]
    public Sprite soundOn;
    [SerializeField]
    public Sprite musicOff;
    [SerializeField]
    public Sprite musicOn;
    public float offAlpha = 0.5f;

    #endregion

    #region private
    Image soundImage;
    Image musicImage;
    Color tempColor;
    bool isChangedBySliderSound;
    bool isChangedBySliderMusic;
    /// <summary>
    /// Static, so the remembered volumes are shared by every panel and outlive a single panel.
    /// </summary>
    static float sVol;
    static float mVol;
    #endregion

    #region private funcs

    void Awake()
    {
        // Each toggle needs an Image on its own object.
        soundImage = soundToggle.GetComponent<Image>();
        musicImage = musicToggle.GetComponent<Image>();

        switch (toggleMode)
        {
            //обычный тогл без верхних добавлений
            case ToggleMode.Toggle:
                break;
            //тогл меняет alpha своей картинки при переключении
            case ToggleMode.Alpha:
                soundToggle.onValueChanged.AddListener((isOn) =>
                {
                    tempColor = soundImage.color;
                    // Only alpha changes; the tint color is kept.
                    tempColor.a = isOn ? 1 : offAlpha;
                    soundImage.color = tempColor;
                });
                musicToggle.onValueChanged.AddListener((isOn) =>
                {
                    tempColor = musicImage.color;
                    tempColor.a = isOn ? 1 : offAlpha;
                    musicImage.color = tempColor;
                });
                break;
            //тогл меняет спрайты в Image при переключении
            case ToggleMode.SpriteSwap:
                soundToggle.onValueChanged.AddListener((isOn) => soundImage.sprite = isOn ? soundOn : soundOff);
                musicToggle.onValueChanged.AddListener((isOn) => musicImage.sprite = isOn ? musicOn : musicOff);
                // The listeners fire only on a change, so the first sprite is set here from the
                // current volume.
                soundImage.sprite = NTSound.volume == 0 ? soundOff : soundOn;
                musicImage.sprite = NTMusic.volume == 0 ? musicOff : musicOn;
                break;
        }


        //если изменить положение слайдера vol звука, то включится и выключится тогл
        soundSlider.onValueChanged.AddListener((v) =>
        {
            NTSound.volume = v;        
            // Only act when the on/off state disagrees with the slider, so dragging between
            // nonzero values never touches the toggle.
            if (soundToggle.isOn != v > 0)
            {
                isChangedBySliderSound = true;//чтобы переключение тогла не вызывало изменение слайдера
                soundToggle.isOn = v > 0;
                if (v > 0)
                {
                    sVol = v;
                }
            }       
        });
        //если переключить тогл, изменится положения слайдера. Если сохранили предыдущую громкость до нуля то возьмем её
        soundToggle.onValueChanged.AddListener((isOn) =>
        {
            if (isChangedBySliderSound)
            {
                isChangedBySliderSound = false; //если переключение тогла вызвано изменением слайдера, то выходим
              return;
            }
            isChangedBySliderSound = false;

            if (isOn)
            {
                if (sVol == 0)
                {
                    // Nothing remembered, so turning on restores half volume.
                    sVol = .5f;
                }
                // This runs the slider listener, which applies the volume; the toggle is already
                // on, so it does not fire again.
                soundSlider.value = sVol;
            }
            else
            {
                // Save before zeroing; reading the volume afterwards would store 0. Setting the
                // slider to 0 then runs the slider listener, which finds the toggle already off
                // and leaves it alone.
                sVol = NTSound.volume;
                NTSound.volume = 0f;
                soundSlider.value = 0;
            }
        });
        //same for music
        musicSlider.onValueChanged.AddListener((v) =>
        {
            NTMusic.volume = v;

            if (musicToggle.isOn != v > 0)
            {
                isChangedBySliderMusic = true;
                musicToggle.isOn = v > 0;
                if (v > 0)
                {
                    mVol = v;
                }
            }
        });
        musicToggle.onValueChanged.AddListener((isOn) =>
        {
            if (isChangedBySliderMusic)
            {
                isChangedBySliderMusic = false;
                return;
            }
            isChangedBySliderMusic = false;

            if (isOn)
            {
                if (mVol == 0)
                {
                    mVol = 0.5f;
                }
                musicSlider.value = mVol;
            }
            else
            {
                mVol = NTMusic.volume;
                NTMusic.volume = 0f;
                musicSlider.value = 0;
            }
        });
    }
    #endregion

    #region public funcs
    //call it when open "setting" window/
    public void OnOpenSoundPanel()
    {
        // Toggle first, slider second: turning the toggle on may move the slider to the remembered
        // volume, and the slider line then puts back the real volume, read before the toggle.
        float soundVolume = NTSound.volume;
        soundToggle.isOn = soundVolume != 0;
        soundSlider.value = soundVolume;

        float musicVolume = NTMusic.volume;
        musicToggle.isOn = musicVolume != 0;
        musicSlider.value = musicVolume;
    }
    #endregion

    #region enum
    public enum ToggleMode
    {
        Toggle, SpriteSwap, Alpha
    }
    #endregion
}
