// Stand-in data for the sign-in service: the players of this machine, who are each other's friends.
using System;

namespace Prime31
{
    public class LocalPlayer
    {
        public string id;
        public string name;
    }

    public static class LocalPlayers
    {
        public static readonly LocalPlayer[] all =
        {
            new LocalPlayer { id = "100001", name = "Anna Field" },
            new LocalPlayer { id = "100002", name = "Ben Meadow" },
            new LocalPlayer { id = "100003", name = "Cara Brook" },
        };

        public static LocalPlayer Find(string id)
        {
            return Array.Find(all, p => p.id == id);
        }
    }
}
