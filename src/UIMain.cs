using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main screen and the game's start: fills the worker row and opens the wheel.
/// </summary>
public class UIMain : MonoBehaviour
{
    public static UIMain instance;

    public UnlockEffect unlockEffect;
    public WorkerItem workerItem;
    public Button advanceBtn;
    public GameObject managerTip;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        City city = CityManager.Instance().GetActiveCity();
        workerItem.Refresh(city.worker);
        workerItem.AddMoneyEvent();
        advanceBtn.onClick.AddListener(() => UIManager.Instance().Open("AdvancePanel", new object[] { city.pipeline }));
        SetManagerToggleState();
    }

    public void SetManagerToggleState()
    {
        managerTip.SetActive(!CityManager.Instance().GetActiveCity().worker.IsLevelMax());
    }
}
