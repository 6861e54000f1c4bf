namespace Lantaro.MyChild.Model
{
	/// <summary>
	/// What a mail shows: text only, an image only, or both.
	/// </summary>
	public enum MailType
	{
		Text,
		Image,
		ImageAndText
	}
}
