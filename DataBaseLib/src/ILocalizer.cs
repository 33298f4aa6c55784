/*
 * Abstracts lookup of localized text by LocalizedTextType and the formatting of localized numbers.
 */
namespace DataBaseLib
{
	public interface ILocalizer
	{
		string GetLocalizedText(LocalizedTextType type);
		string GetLocalizedNumber(int number);
	}
}
