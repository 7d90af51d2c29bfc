using System;
using System.Collections.Generic;

/// <summary>
/// A worker from the Worker table and its level; 3 is the top.
/// </summary>
public class WorkerData
{
    public string Name;
    public string HeadRes;
    public int stage;
    public int level;

    private Dictionary<string, string> tmpl;

    public WorkerData(string id)
    {
        tmpl = GameData.getRecord("Worker", id);
        Name = tmpl["Name"];
        HeadRes = tmpl["HeadRes"];
        stage = int.Parse(tmpl["Stage"]);
    }

    public bool IsLevelMax()
    {
        return level >= 3;
    }

    /// <summary>
    /// The next level's price; at the top, the last one.
    /// </summary>
    public double GetUpgradeMoney()
    {
        return double.Parse(tmpl["Money" + Math.Min(level + 1, 3)]);
    }

    public string GetAccelerationText(int i)
    {
        return tmpl["Acceleration" + (i + 1)] + "%";
    }

    /// <summary>
    /// The level rises before the price is paid, so the money event already sees the new level.
    /// </summary>
    public void Upgrade(Action callback)
    {
        double money = GetUpgradeMoney();
        level++;
        CityManager.Instance().AddMoney(-money);
        callback();
    }
}
