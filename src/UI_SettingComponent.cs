/*
 * Caches the two toggles of the settings form during OnInit. MusicImage and SoundImage sit on the
 * toggle roots, while MusicOnOff and SoundOnOff are their OnOff children, the knobs that
 * UI_Setting moves.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SettingComponent : UGui
{
    public Image MusicImage;
    public GameObject MusicOnOff;
    public Text Text_Music;
    public Image SoundImage;
    public GameObject SoundOnOff;
    public Text Text_Sound;
    protected override void OnInit(object userData)
    {
        base.OnInit(userData);
        MusicImage = transform.Find("SafeArea/MusicOnOff").GetComponent<Image>();
        MusicOnOff = transform.Find("SafeArea/MusicOnOff/OnOff").gameObject;
        Text_Music = transform.Find("SafeArea/MusicOnOff/Text").GetComponent<Text>();
        SoundImage = transform.Find("SafeArea/SoundOnOff").GetComponent<Image>();
        SoundOnOff = transform.Find("SafeArea/SoundOnOff/OnOff").gameObject;
        Text_Sound = transform.Find("SafeArea/SoundOnOff/Text").GetComponent<Text>();
    }
}
