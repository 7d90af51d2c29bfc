// Stand-in for the analytics SDK: an event is written to the console, not sent.
public static class FacebookAppEvent
{
    public static void AdvanceVideoClick() => System.Console.WriteLine("event: AdvanceVideoClick");
}
