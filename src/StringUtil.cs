using System.Globalization;

/// <summary>
/// Money as shown: its whole part below 1000, else two decimals and a unit.
/// </summary>
public static class StringUtil
{
    private static string[] units = { "K", "M", "B", "T" };

    public static string MoneyFormat(string money)
    {
        return MoneyFormat(double.Parse(money));
    }

    public static string MoneyFormat(double money, bool sign = false)
    {
        int unit = -1;
        while (money >= 1000 && unit < units.Length - 1)
        {
            money /= 1000;
            unit++;
        }
        string text = unit < 0 ? ((long)money).ToString(CultureInfo.InvariantCulture) : money.ToString("0.00", CultureInfo.InvariantCulture) + units[unit];
        return sign ? "$" + text : text;
    }
}
