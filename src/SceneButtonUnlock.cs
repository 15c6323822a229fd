/*
 * Base for unlock buttons. Subclasses receive a field's data through SetFieldData, react in
 * OnDataUpdate and set UnlockEnabled, whose setter also swaps which of the two state objects is
 * shown.
 */
using Restaurant.Game;
using UnityEngine;

public abstract class SceneButtonUnlock : SceneButton
{
    [SerializeField] protected GameObject m_ObjStateEnabled;
    [SerializeField] protected GameObject m_ObjStateDisabled;
    protected ShopFieldData FieldData;

    bool m_Enabled;

    protected bool UnlockEnabled
    {
        get { return m_Enabled; }
        set
        {
            m_Enabled = value;
            SetEnable(value);
        }
    }

    public void SetFieldData(ShopFieldData data)
    {
        FieldData = data;
        OnDataUpdate();
    }

    protected abstract void OnDataUpdate();

    /// <summary>
    /// Exactly one of the two state objects is active at a time, and both must be assigned in the
    /// inspector.
    /// </summary>
    void SetEnable(bool enabled)
    {
        if (!enabled)
        {
            m_ObjStateEnabled.SetActive(false);
            m_ObjStateDisabled.SetActive(true);
        }
        else
        {
            m_ObjStateEnabled.SetActive(true);
            m_ObjStateDisabled.SetActive(false);
        }
    }
}
