/*
 * Static checks over the framework's loaded UI forms: one closes the top form, the other tells
 * whether the main screen is on top.
 */
using System;
using System.Collections.Generic;
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// UIManager
/// </summary>
public class UIManager : MonoBehaviour
{
    private static readonly List<UIForm> m_UIForms = new List<UIForm>();
    public static bool CloseTopUI()
    {
        UIForm[] forms = UnityGameFramework.Runtime.GameEntry.GetComponent<UIComponent>().GetAllLoadedUIForms();
        if (forms.Length > 1)
        {
            // While UI_Shadow is available nothing closes and the result is false; with one or no
            // forms loaded, the result is true and nothing closes.
            if (UI_Shadow.inst != null&& UI_Shadow.inst.Available) return false;
              
            // The last form in the loaded array is treated as the top one.
            ((UGui)forms[forms.Length - 1].Logic).CloseUI();
            return true;
        }
        else
        {
            return true;
        }
    }

    public static bool MainTop()
    {
        if (GameEntry.UI.GetAllLoadingUIFormSerialIds().Length > 0)
        {
            return false;
        }
        GameEntry.UI.GetAllLoadedUIForms(m_UIForms);
        if (m_UIForms.Count > 1)
        {
            // True only if every visible form is the guide or the main screen; a form still
            // loading already returned false above.
            return !m_UIForms.Exists(p => p.Logic.Visible && !p.UIFormAssetName.Equals("Assets/GameMain/UI/UI_Guide/UI_Guide.prefab") && !p.UIFormAssetName.Equals("Assets/GameMain/UI/UI_Main/Resources/UI_Main.prefab"));
        }

        return true;
    }
}
