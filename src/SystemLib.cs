/// <summary>
/// Achievement thresholds, each reached when the counter it is compared with gets to it, and the
/// leaderboard that player fame is reported to.
/// </summary>
public static class SystemLib
{
	public const int harvest = 100; //units of one crop harvested
	public const int allHavest = 1000; //units harvested of all crops
	public const int order = 50; //orders delivered
	public const int selling = 1000; //units sold
	public const int richman = 100000; //money held
	public const int millionare = 1000000; //money held
	public const int goldenEgg = 5; //golden eggs in the warehouse, one comes each season
	public const string leaderboardID = "fame";
}
