/*
 * Binds the idle-earnings form's texts, buttons, animation anchor and triple-reward window by
 * hierarchy path when the form initialises.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TipsComponent : UGui {
  public Text GuajiTime;
  public GameObject money;
  public GameObject btn_guajiJintiao;
  public Text Text_unguajijintiao;
  public RectTransform AniPos;
  public GameObject btn_unguajiJintiao;
  public Text Text_guajijintiao;
  public GameObject window;
  public Text Text_X3;

  protected override void OnInit(object userData)
  {
    base.OnInit(userData);
    GuajiTime = transform.Find("SafeArea/guaji/Time").GetComponent<Text>();
    money = transform.Find("SafeArea/guaji/money").gameObject;
    btn_guajiJintiao = transform.Find("SafeArea/guaji/btn_guajiJintiao").gameObject;
    // The label under btn_guajiJintiao is stored in Text_unguajijintiao, and the label under
    // btn_unguajiJintiao is stored in Text_guajijintiao; UI_Tips writes the same cost text to
    // both.
    Text_unguajijintiao = transform.Find("SafeArea/guaji/btn_guajiJintiao/Text1").GetComponent<Text>();
    AniPos = transform.Find("SafeArea/guaji/AniPos").GetComponent<RectTransform>();
    btn_unguajiJintiao = transform.Find("SafeArea/guaji/btn_unguajiJintiao").gameObject;
    Text_guajijintiao = transform.Find("SafeArea/guaji/btn_unguajiJintiao/Text1").GetComponent<Text>();
    window = transform.Find("SafeArea/window").gameObject;
    Text_X3 = transform.Find("SafeArea/window/Text").GetComponent<Text>();
  }
}
