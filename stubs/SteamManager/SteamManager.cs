// Stand-in for the storefront's platform wrapper (absent here). It answers as an offline user: no
// subscribed workshop items. Not the storefront's code.
using System.Collections.Generic;

public static class SteamManager
{
    public static List<string> getSubscribedWorkshopItems()
    {
        return new List<string>();
    }
}
