/*
 * Drives the settings panel: the sound and music switches set mixer volumes and save the choice in
 * PlayerPrefs, the two language toggles set LanguageManager.Locale, and the password form sends a
 * change request and shows the reply in a popup. Awake wires the button and toggle listeners once.
 * OnEnable, run on each showing, refreshes the icons, name and toggles from saved state and
 * subscribes to the password reply, which OnDisable removes again.
 */
using System;
using CardGame.UI;
using SolvoZo.Enums;
using SolvoZo.Network;
using SolvoZo.Network.Messages;
using SolvoZo.UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class Settings : MonoBehaviour {
    /// <summary>
    /// The stored value is 1 when never set, 0 after switching on and -80 after switching off; only
    /// a negative value counts as off.
    /// </summary>
    public static int useMusic
    {
        get { return PlayerPrefs.GetInt("music", 1); }
        set { PlayerPrefs.SetInt("music", value); }
    }

    
    public static int useSound
    {
        get { return PlayerPrefs.GetInt("sound", 1); }
        set { PlayerPrefs.SetInt("sound", value); }
    }

    
    
    
    public Text username;
    public AudioMixer mixer;

    [Space]
    public InputField OldPassword;
    public InputField NewPassword;
    public InputField ConfirmPassword;

    public Button ChangePasswordButton;

    [Space]
    public Image musicOn;
    public Image musicOff;
    
    [Space]
    public Image soundOn;
    public Image soundOff;
    
    [Space]
    public Toggle EnButton;
    public Toggle IdButton;
    private void Awake()
    {
        // Only a toggle turning on changes the locale; turning one off leaves the locale as it is.
        EnButton.onValueChanged.AddListener((value) => {
            if (value)
            {
                LanguageManager.Locale = Locale.En;
            }
        });
        IdButton.onValueChanged.AddListener((value) => {
            if (value)
            {
                LanguageManager.Locale = Locale.Id;
            }
        });

        ChangePasswordButton.onClick.AddListener(() => {
            NetworkManager.ChangePassword(OldPassword.text, NewPassword.text, ConfirmPassword.text);
        });
    }
    
    
    private void OnEnable()
    {
        // Maps the saved value to an alpha: -80 gives 0 (off), while 0 or the default 1 gives 1
        // (on).
        float musicValue = (Settings.useMusic < 0) ? 0 : 1;
        float soundValue = (Settings.useSound < 0) ? 0 : 1;
        // The on and off icons get opposite alphas, so exactly one of each pair is visible.
        musicOn.color = new Color(1,1,1, musicValue);
        musicOff.color = new Color(1,1,1, 1-musicValue);
        
        soundOn.color = new Color(1,1,1, soundValue);
        soundOff.color = new Color(1,1,1, 1-soundValue);

        if (username != null && NetworkManager.UserData != null)
        {
            username.text = NetworkManager.UserData.Name;
        }

        // Setting isOn here can fire the Awake listeners, which only reassign the locale just
        // read.
        EnButton.isOn = LanguageManager.Locale == Locale.En;
        IdButton.isOn = LanguageManager.Locale == Locale.Id;
        
        // Added here and removed in OnDisable, so each showing of the panel holds a single
        // handler.
        NetworkCallback.OnChangePassword += OnChangePassword;
    }

    private void OnChangePassword(ChangePasswordMessage msg)
    {
        if (msg.IsError)
        {
            PopupPanel.Instance.Show("Error", "Password does not match.");
        } else {
            NetworkManager.SavedPassword = NewPassword.text;
            OldPassword.text = String.Empty;
            NewPassword.text = String.Empty;
            ConfirmPassword.text = String.Empty;
            PopupPanel.Instance.Show("Success", "Password changed.");
        }
    }

    private void OnDisable()
    {
        NetworkCallback.OnChangePassword -= OnChangePassword;
    }

    /// <summary>
    /// 0 dB is the mixer group's unchanged level and -80 dB is the Unity mixer minimum, effectively
    /// silent; the same number is saved so OnEnable can tell the state.
    /// </summary>
    public void ToggleSound(bool isTrue)
    {
        if (isTrue)
        {
            mixer.SetFloat("SoundVolume", 0);
        }
        else
        {
            mixer.SetFloat("SoundVolume", -80);
        }
        

        if (isTrue)
        {
            useSound = 0;
        }
        else
        {
            useSound = -80;
        }
    }

    public void ToggleMusic(bool isTrue)
    {
        if (isTrue)
        {
            mixer.SetFloat("MusicVolume", 0);
        }
        else
        {
            mixer.SetFloat("MusicVolume", -80);
        }
        
        if (isTrue)
        {
            useMusic = 0;
        }
        else
        {
            useMusic = -80;
        }
    }
}
