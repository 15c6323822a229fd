/*
 * Runs a loading screen whose background slides by a DOTween animation, with two modes chosen by
 * UILoadingDto.isLoading. In mode 0 it plays an envelope-and-letter intro when the guide step is 1
 * or lower, and otherwise starts the background tween at once. In mode 1 it first fades in an
 * opaque black shadow, and CompleteShadow then hides it and starts the background tween.
 * CompleteBG closes the form and passes magicBean to the main UI only in mode 1, and it sets
 * Finished in both modes. The static inst is assigned in OnInit, so other code can reach the
 * screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_Loading : UI_LoadingComponent
{
    private static UI_Loading _inst;
    public UILoadingDto dto;

    [SerializeField] private GameObject envelopeObj;
    [SerializeField] private GameObject letterObj;
    [SerializeField] private GameObject jiantouObj;
    [SerializeField] private GameObject tipsObj;
    [SerializeField] private GameObject objAirBoll;
    public bool Finished { get; private set; }
    public static UI_Loading inst { get { return _inst; } }

    private bool canOpen = false;
    protected override void OnInit(object userData)
    {
        _inst = this;
        base.OnInit(userData);
        // Width is at least 1080, and height is either twice the screen height or 3840 (twice
        // 1920); for example, a 1440x2560 screen gives 1440x5120 and a 720x1280 screen gives
        // 1080x3840.
        BG.sizeDelta = new Vector2(Screen.width > 1080 ? Screen.width : 1080, Screen.height > 1920 ? Screen.height * 2 : 3840);
    }

    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        // Places the background 1920 up on every open, so a repeated open replays the slide from
        // the same start.
        BG.localPosition = new Vector3(0, 1920, 0);
        // Unboxing cast: userData must be a UILoadingDto, or this line throws.
        dto = (UILoadingDto)userData;
        // Reset on each open, so code polling Finished sees false until CompleteBG runs again.
        Finished = false;
        if (dto.isLoading == 0)
        {
            if (Restaurant.Guide.GuideManager.CurrentStep <= 1)//有引导
            {
                ShowEnvelope();
            }
            else
            {
                ResumeLoading();
            }
        }
        else
        {
            UtilsGameObject.SetActive(logo, false);
            UtilsGameObject.SetActive(Role, true);
            UtilsGameObject.SetActive(Shadow, true);
            // Forces the shadow to fully opaque black before restarting its tween, so each run
            // starts from the same colour.
            Shadow.GetComponent<Image>().color = new Color32(0, 0, 0, 255);
            Shadow.DORestart();
        }
    }

    private void PauseLoading()
    {
        BG.GetComponent<DG.Tweening.DOTweenAnimation>().DOPause();
    }
    private void ResumeLoading()
    {
        envelopeObj.SetActive(false);
        jiantouObj.SetActive(false);
        letterObj.SetActive(false);
        tipsObj.SetActive(false);
        objAirBoll.SetActive(true);
        BG.GetComponent<DG.Tweening.DOTweenAnimation>().DORestart();
    }

    public void OnGuideFinish()
    {
        GameEntry.Setting.SetInt(Restaurant.Constant.DataSaveKey.GuideStep, 1);
        ResumeLoading();
    }

    private void ShowEnvelope()
    {
        canOpen = false;
        envelopeObj.SetActive(true);
        // Slides the envelope to y 0 over 2 seconds; EnvelopeComplete runs only after that move
        // ends.
        envelopeObj.transform.DOLocalMoveY(0, 2).OnComplete(EnvelopeComplete);
    }
    public void EnvelopeComplete()
    {
        envelopeObj.GetComponent<DG.Tweening.DOTweenAnimation>().DORestart();
        jiantouObj.SetActive(true);
        StartCoroutine(Delayjiantou());
    }

    System.Collections.IEnumerator Delayjiantou(float duration = 2)
    {
        yield return new WaitForSeconds(duration);
        // OpenEnvelope ignores taps until this turns true, 2 seconds after the arrow appears and
        // about 4 seconds after ShowEnvelope.
        canOpen = true;
    }
    System.Collections.IEnumerator DelayFinishGuide(float duration = 3)
    {
        yield return new WaitForSeconds(duration);
        tipsObj.SetActive(true);
    }
    public void OpenEnvelope()
    {
        if (canOpen)
        {
            envelopeObj.SetActive(false);
            letterObj.SetActive(true);
            jiantouObj.SetActive(false);
            // The tips object appears 3 seconds after the letter is shown.
            StartCoroutine(DelayFinishGuide());
        }
    }
    public void CompleteShadow()
    {
        UtilsGameObject.SetActive(Shadow, false);
        BG.GetComponent<DG.Tweening.DOTweenAnimation>().DORestart();
    }
    public void CompleteBG()
    {
        // Only mode 1 closes the form here; in mode 0 the form stays open and only Finished
        // changes.
        if (dto.isLoading == 1)
        {
            UI_Main.inst.AnimationDouzi(dto.magicBean);
            GameEntry.UI.CloseUIForm(this.UIForm);
        }
        Finished = true;
    }
    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
    }
    public struct UILoadingDto
    {
        public int isLoading;
        public int magicBean;
    }
}
