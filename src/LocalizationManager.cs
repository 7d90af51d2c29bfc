public class LocalizationManager
{
    private static LocalizationManager instance;

    public static LocalizationManager Instance()
    {
        return instance ?? (instance = new LocalizationManager());
    }

    public string GetText(string id)
    {
        return GameData.getRecord("Localization", id)["Text"];
    }
}
