/// <summary>
/// The player; VIP comes with a purchase, which this code does not hold.
/// </summary>
public class Player
{
    private static Player instance;

    public bool VIP;

    public static Player Instance()
    {
        return instance ?? (instance = new Player());
    }
}
