/*
 * Base for UI screens: Show activates the object, scale-opens panels, then runs OnShow; Hide only
 * calls OnHide, whose default deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseUI : MonoBehaviour
{
    public UIType type;
    protected BaseUI()
    {

    }

    void Awake()
    {
        OnAwake();
    }

    public void UIInit()
    {
        OnInit();
    }

    public void Show(object[] data = null)
    {
        gameObject.SetActive(true);
        if (type == UIType.Panel)
        {
            UIAnimationUtil.UIScaleOpen(transform);
        }
        OnShow(data);
    }

    public void Hide()
    {
        OnHide();
    }

    protected virtual void OnAwake()
    {

    }

    protected virtual void OnInit()
    {

    }

    protected virtual void OnShow(object[] param)
    {

    }

    /// <summary>
    /// Overrides must call base.OnHide, or Hide leaves the object active.
    /// </summary>
    protected virtual void OnHide()
    {
        gameObject.SetActive(false);
    }
}
