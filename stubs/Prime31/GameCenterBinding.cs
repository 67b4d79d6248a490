// Stand-in for Prime31's GameCenterBinding: the player counts as signed in; achievements and
// scores are recorded.
using System.Collections.Generic;

public static class GameCenterBinding
{
    public static readonly Dictionary<string, float> achievements = new Dictionary<string, float>();
    public static readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

    public static bool isPlayerAuthenticated() { return true; }

    // As Game Center does, an achievement keeps the highest percent reported.
    public static void reportAchievement(string identifier, float percentComplete)
    {
        float had;
        if (!achievements.TryGetValue(identifier, out had) || percentComplete > had)
            achievements[identifier] = percentComplete;
    }

    public static void reportScore(long score, string leaderboardId)
    {
        scores.Add(new KeyValuePair<string, long>(leaderboardId, score));
    }

    // Asks for the recorded achievements; src does not read the answer.
    public static void getAchievements() { }
}
