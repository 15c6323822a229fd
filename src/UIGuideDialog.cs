/*
 * A guide text bubble that is shown centred or a quarter of the screen height above or below
 * centre, and can hide itself after a delay. Show returns the dialog so SetText can be chained.
 * Each Show cancels the previous auto-hide coroutine, so only the latest duration applies.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIGuideDialog : MonoBehaviour
{
    [SerializeField]
    private Text m_Text;

    [SerializeField]
    private RectTransform m_RectTransform;

    /// <summary>
    /// These are filled in Awake, so Show and Hide need the object to have been awake at least
    /// once.
    /// </summary>
    private GameObject CachedGameObject;
    private RectTransform CachedRectTransform;

    Coroutine m_HideCoroutine;

    void Awake()
    {
        CachedGameObject = gameObject;
        CachedRectTransform = transform as RectTransform;
    }

    public string text
    {
        get
        {
            return m_Text.text;
        }
        set
        {
            m_Text.text = value;
        }
    }

    public void Hide()
    {
        // Cancels a pending auto-hide so it cannot fire later on a dialog that has been shown
        // again.
        if (m_HideCoroutine != null)
        {
            StopCoroutine(m_HideCoroutine);
            m_HideCoroutine = null;
        }

        CachedGameObject.SetActive(false);
    }

    void SetPosition(Position pos)
    {
        switch (pos)
        {
            case Position.Top:
            case Position.Bottom:
                {
                    // The integer division happens before CeilToInt, so a 1920-pixel screen gives
                    // y = 480: Top places the dialog at +480 and Bottom at -480.
                    int y = Mathf.CeilToInt(Screen.height / 4);
                    CachedRectTransform.anchoredPosition = new Vector3(0, pos == Position.Bottom ? -y : y, 0);
                }
                break;
            default:
                CachedRectTransform.anchoredPosition = Vector3.zero;
                break;
        }
    }

    public UIGuideDialog Show()
    {
        return Show(Position.Center, 0);
    }

    /// <summary>
    /// Show() with no arguments binds to the parameterless overload. This one takes an explicit
    /// duration and always centres the dialog.
    /// </summary>
    public UIGuideDialog Show(float duration = 0f)
    {
        return Show(Position.Center, duration);
    }

    public UIGuideDialog Show(Position pos = Position.Center, float duration = 0f)
    {
        SetPosition(pos);
        CachedGameObject.SetActive(true);

        if (m_HideCoroutine != null)
        {
            StopCoroutine(m_HideCoroutine);
        }

        // With a duration of 0 or less, the dialog stays up until Hide is called.
        if (duration > 0)
        {
            m_HideCoroutine = StartCoroutine(DelayHide(duration));
        }

        return this;
    }

    public IEnumerator DelayHide(float duration)
    {
        yield return new WaitForSeconds(duration);

        Hide();
    }

    public UIGuideDialog SetText(string str)
    {
        text = str;
        return this;
    }

    public enum Position
    {
        Center,
        Top,
        Bottom,
    }

}
