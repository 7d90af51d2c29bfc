using UnityEngine.UI;

/// <summary>
/// Asks before a panel closes; the first parameter names the panel that asked.
/// </summary>
public class WarningPanel : BaseUI
{
    public Button confirmBtn;
    public Button cancelBtn;

    private string panelName;

    protected override void OnInit()
    {
        base.OnInit();
        confirmBtn.onClick.AddListener(OnConfirm);
        cancelBtn.onClick.AddListener(OnCancel);
    }

    protected override void OnShow(object[] param)
    {
        panelName = param[0] as string;
    }

    private void OnConfirm()
    {
        OnCancel();
        UIManager.Instance().Close(panelName);
    }

    private void OnCancel()
    {
        UIManager.Instance().Close(gameObject.name);
    }
}
