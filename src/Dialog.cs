/// <summary>
/// DialogBox priorities by kind of text (higher shows first): the year's verdict as an ordinary
/// text, the happy follow-up after it.
/// </summary>
public static class Dialog
{
	public static class TypeOfContent
	{
		public const int NATURAL = 1;
		public const int HAPPY = 0;
	}
}
