/*
 * Drives the music and sound toggles of the settings form from the mute flags of the
 * BackgroundMusic and Sound groups. OnOpen places each knob and label instantly to match the
 * current flag, and Music or Sound animates the knob, flips the flag and saves it. Positions are
 * mirrored: muted puts the knob at -50 and the label at +23.5 with OFF, unmuted the reverse with
 * ON.
 */
using DG.Tweening;
using GameFramework.Sound;
using UnityEngine;
using UnityEngine.UI;

public class UI_Setting : UI_SettingComponent
{
    private static UI_Setting _inst;

    /// <summary>
    /// anniu is the knob's x offset and txt the label's; the label always sits on the side opposite
    /// the knob.
    /// </summary>
    private float anniu = 50f, txt = 23.5f;

    public static UI_Setting inst
    {
        get { return _inst; }
    }

    private UnityGameFramework.Runtime.SettingComponent settingComponent;

    private UnityGameFramework.Runtime.SoundComponent soundComponent;

    private ISoundGroup music, sound;

    protected override void OnInit(object userData)
    {
        _inst = this;
        base.OnInit(userData);
        soundComponent = UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.SoundComponent>();
        settingComponent =
            UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.SettingComponent>();
        music = soundComponent.GetSoundGroup("BackgroundMusic");
        sound = soundComponent.GetSoundGroup("Sound");
    }

    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        // Positions are set directly rather than tweened, so reopening shows the current state
        // without motion.
        if (music.Mute)
        {
            MusicOnOff.transform.localPosition = new Vector3(-anniu, 0, 0);
            MusicImage.sprite = UILoadSprite.inst.GetSprite("img_shezhi_di2");
            Text_Music.text = "OFF";
            Text_Music.GetComponent<RectTransform>().localPosition = new Vector3(txt,0,0);
        }
        else
        {
            MusicOnOff.transform.localPosition = new Vector3(anniu, 0, 0);
            MusicImage.sprite = UILoadSprite.inst.GetSprite("img_shezhi_di");
            Text_Music.text = "ON";
            Text_Music.GetComponent<RectTransform>().localPosition = new Vector3(-txt,0,0);
        }

        if (sound.Mute)
        {
            SoundOnOff.transform.localPosition = new Vector3(-anniu, 0, 0);
            SoundImage.sprite = UILoadSprite.inst.GetSprite("img_shezhi_di2");
            Text_Sound.text = "OFF";
            Text_Sound.GetComponent<RectTransform>().localPosition = new Vector3(txt,0,0);
        }
        else
        {
            SoundOnOff.transform.localPosition = new Vector3(anniu, 0, 0);
            SoundImage.sprite = UILoadSprite.inst.GetSprite("img_shezhi_di");
            Text_Sound.text = "ON";
            Text_Sound.GetComponent<RectTransform>().localPosition = new Vector3(-txt,0,0);
        }
    }

    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
    }

    public void Music()
    {
        // The branch reads the flag before it is flipped below, so a muted group is shown turning
        // ON. The knob slides over 0.2 s while the label and sprite change at once.
        if (music.Mute)
        {
            MusicOnOff.transform.DOLocalMoveX(anniu, 0.2f);
            MusicImage.sprite = UILoadSprite.inst.GetSprite("img_shezhi_di");
            Text_Music.text = "ON";
            Text_Music.GetComponent<RectTransform>().localPosition = new Vector3(-txt,0,0);
        }
        else
        {
            MusicOnOff.transform.DOLocalMoveX(-anniu, 0.2f);
            MusicImage.sprite = UILoadSprite.inst.GetSprite("img_shezhi_di2");
            Text_Music.text = "OFF";
            Text_Music.GetComponent<RectTransform>().localPosition = new Vector3(txt,0,0);
        }

        music.Mute = !music.Mute;
        // The stored value is the new mute flag, so true means the music is off.
        settingComponent.SetBool("Music", music.Mute);
    }

    public void Sound()
    {
        if (sound.Mute)
        {
            SoundOnOff.transform.DOLocalMoveX(anniu, 0.2f);
            SoundImage.sprite = UILoadSprite.inst.GetSprite("img_shezhi_di");
            Text_Sound.text = "ON";
            Text_Sound.GetComponent<RectTransform>().localPosition = new Vector3(-txt,0,0);
        }
        else
        {
            SoundOnOff.transform.DOLocalMoveX(-anniu, 0.2f);
            SoundImage.sprite = UILoadSprite.inst.GetSprite("img_shezhi_di2");
            Text_Sound.text = "OFF";
            Text_Sound.GetComponent<RectTransform>().localPosition = new Vector3(txt,0,0);
        }

        sound.Mute = !sound.Mute;
        // Same rule as Music: the saved Sound value is true when sounds are muted.
        settingComponent.SetBool("Sound", sound.Mute);
    }

    public void Close()
    {
        CloseUI();
    }

    /// <summary>
    /// Unlike UI_RookieGift, closing does not touch UI_Main.
    /// </summary>
    public override void CloseUI()
    {
        UI.CloseUIForm(UIForm);
    }
}
