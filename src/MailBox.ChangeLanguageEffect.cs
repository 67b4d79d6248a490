/// <summary>
/// The text under a letter for its effect, from the "MailBox" section named "effect" of the
/// language file, one entry per effect id.
/// </summary>
public partial class MailBox
{
	public string ChangeLanguageEffect(string effect, int point)
	{
		string text = Localization.getString("MailBox", "effect", effect.ToLower());
		// Only the relation, money and fame effects carry an amount, written after their text.
		if (effect.ToLower() == "none" || effect.ToLower() == "gift")
			return text;
		return text + point;
	}
}
