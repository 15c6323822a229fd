/*
 * Binds the unlock form's message, the affordable and unaffordable unlock buttons and each
 * button's cost text by hierarchy path during form initialisation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_UnLockComponent : UGui
{
  public Text Text_Message;
  public GameObject btn_unlock;
  public Text Text_num;
  public GameObject btn_nounlock;
  public Text Text_nonum;

  protected override void OnInit(object userData)
  {
    base.OnInit(userData);
    // Paths are relative to this form, and a missing node makes the access throw.
    Text_Message = transform.Find("SafeArea/Message").GetComponent<Text>();
    btn_unlock = transform.Find("SafeArea/btn_unlock").gameObject;
    Text_num = transform.Find("SafeArea/btn_unlock/num").GetComponent<Text>();
    btn_nounlock = transform.Find("SafeArea/btn_nounlock").gameObject;
    Text_nonum = transform.Find("SafeArea/btn_nounlock/num").GetComponent<Text>();
  }
}
