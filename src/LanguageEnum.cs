/// <summary>
/// Supported languages with fixed numbers, English being zero.
/// </summary>
public enum LanguageEnum
{
	English = 0,
	Russian = 1,
	Ukranian = 2
}
