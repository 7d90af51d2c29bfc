using System;

/// <summary>
/// The wheel's rules: the spin price, the random slot and each slot's prize.
/// </summary>
public static class AdvanceLogic
{
    public static int progress;
    public static event Action ProgressEvent;

    private static Random random = new Random();

    public static void Init(string id)
    {
        progress = 0;
    }

    public static void Clear()
    {
        progress = 0;
    }

    public static double GetAdvanceMoney(string id)
    {
        return double.Parse(GameData.getRecord("ProductAdvance", id)["Cost"]);
    }

    /// <summary>
    /// Pays the price and gives a slot 1 to 6, or 0 and pays nothing when money is short.
    /// </summary>
    public static int Advance(string id)
    {
        double money = GetAdvanceMoney(id);
        if (CityManager.Instance().GetActiveCity().data.money < money)
        {
            return 0;
        }
        CityManager.Instance().AddMoney(-money);
        return AdvanceWithVideo();
    }

    public static int AdvanceWithVideo()
    {
        return random.Next(1, 7);
    }

    /// <summary>
    /// An odd slot pays its value times the price, an even slot adds its value to progress.
    /// </summary>
    public static void GetAdvanceAward(string id, int index)
    {
        double item = double.Parse(GameData.getRecord("ProductAdvance", id)["Item" + index]);
        if (index % 2 == 1)
        {
            CityManager.Instance().AddMoney(item * GetAdvanceMoney(id));
        }
        else
        {
            progress += (int)item;
            ProgressEvent?.Invoke();
        }
    }
}
