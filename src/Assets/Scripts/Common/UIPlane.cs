using UnityEngine;

/// <summary>
/// 界面基类：显示、隐藏与过渡黑幕
/// </summary>
/// <remarks>
/// @internal
/// </remarks>
public class UIPlane : MonoBehaviour
{
    public ShadeUI m_ShadeUI;                           // 界面过渡的黑幕

    /// <summary>
    /// 显示界面
    /// </summary>
    public void Show()
    {
        // Activated before OnShow, so the hook runs with the plane already active. Hide likewise
        // deactivates before OnHide.
        gameObject.SetActive(true);
        OnShow();
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        OnHide();
    }

    /// <summary>
    /// 显示过渡黑幕
    /// </summary>
    protected void ShadeShow()
    {
        m_ShadeUI.Show();
    }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnHide()
    {
    }
}
