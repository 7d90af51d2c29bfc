using System;

/// <summary>
/// Holds the active city and tells listeners when its money changes.
/// </summary>
public class CityManager
{
    private static CityManager instance;
    private City activeCity = new City("1");
    private event Action moneyEvent;

    public static CityManager Instance()
    {
        return instance ?? (instance = new CityManager());
    }

    public City GetActiveCity()
    {
        return activeCity;
    }

    public void AddMoneyEvent(Action callback)
    {
        moneyEvent += callback;
    }

    public void RemoveMoneyEvent(Action callback)
    {
        moneyEvent -= callback;
    }

    /// <summary>
    /// A negative amount pays.
    /// </summary>
    public void AddMoney(double money)
    {
        activeCity.data.money += money;
        moneyEvent?.Invoke();
    }
}
