/*
 * Drives the settings popup: it opens and closes through an animator bool, and its two toggles
 * write audio and vibration flags into GameData. Start copies the current flags onto the toggles
 * and caches the label Text components. Each change handler stores its flag and then refreshes the
 * matching ON/OFF label.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;

public class SettingsPopupScript : MonoBehaviour
{

    Animator anim;

    bool opened = false;

    Toggle audioToggle, vibrationToggle;

    Text audioText, vibrationText;

    public Button settingsButton;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();

        audioToggle = transform.Find("audio_toggle").GetComponent<Toggle>();
        vibrationToggle = transform.Find("vibration_toggle").GetComponent<Toggle>();
        
        GameData gd = GameData.getInstance();
        audioToggle.isOn = gd.audioOn;
        vibrationToggle.isOn = gd.vibrationOn;

        audioText = audioToggle.transform.Find("audio_label").GetComponent<Text>();
        vibrationText = vibrationToggle.transform.Find("vibrate_label").GetComponent<Text>();

        setAudioLabel();
        setVibrateLabel();
    }

    void setVibrateLabel() {

        // Looks the label up again if it isn't cached, so this also works when called before Start
        // has stored it.
        if (!vibrationText) {
            vibrationText = transform.Find("vibration_toggle").Find("vibrate_label").GetComponent<Text>();
        }

        if(GameData.getInstance().vibrationOn) {
            vibrationText.text = "VIBRATE (ON)";
        } else {
            vibrationText.text = "VIBRATE (OFF)";
        }
    }

    void setAudioLabel() {
        if (!audioText) {
            audioText = transform.Find("audio_toggle").Find("audio_label").GetComponent<Text>();
        }

        if (GameData.getInstance().audioOn) {
            audioText.text = "AUDIO (ON)";
        } else {
            audioText.text = "AUDIO (OFF)";
        }
    }

    public void clickedSettingsButton() {
        // Each click flips the state, so two clicks return the popup to where it began.
        opened = !opened;
        anim.SetBool("settings_opened", opened);
        //trigger a little vibration
        if (GameData.getInstance().vibrationOn) {
            // The haptic only plays when vibration is enabled in GameData.
            MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
        }
    }

    public void audioValueChanged(bool on) {
        // Stores the flag before refreshing, because setAudioLabel reads GameData rather than the
        // argument.
        GameData.getInstance().audioOn = on;
        setAudioLabel();
    }

    public void vibrationValueChanged(bool on) {
        GameData.getInstance().vibrationOn = on;
        setVibrateLabel();
    }

    /// <summary>
    /// Disables the settings button; setButtonActive below turns it back on.
    /// </summary>
    public void setButtonInActive() {
        settingsButton.interactable = false;
    }

    public void setButtonActive() {
        settingsButton.interactable = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
