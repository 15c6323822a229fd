/*
 * Base of the draw-card form. In OnInit it looks up its baoxiang image, Eff_caidai effect, card
 * box, three cards and tip text by fixed child paths.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

public class UI_DrawCardComponent : UGui
{
    public GameObject baoxiang;
    public Eff_caidai Eff_caidai;
    public GameObject box;
    public GameObject card1;
    public GameObject card2;
    public GameObject card3;
    public Text Tips;
    protected override void OnInit(object userData)
    {
        base.OnInit(userData);

        // A renamed or moved child makes Find return null, and the member access that follows then
        // throws.
        baoxiang = transform.Find("SafeArea/shadow/baoxiang").gameObject;
        Eff_caidai = transform.Find("SafeArea/shadow/Eff_caidai").GetComponent<Eff_caidai>();
        box = transform.Find("SafeArea/shadow/box").gameObject;
        card1 = transform.Find("SafeArea/shadow/box/card1").gameObject;
        card2 = transform.Find("SafeArea/shadow/box/card2").gameObject;
        card3 = transform.Find("SafeArea/shadow/box/card3").gameObject;
        Tips = transform.Find("SafeArea/shadow/Tips").GetComponent<Text>();
    }
}
