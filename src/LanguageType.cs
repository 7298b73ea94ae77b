/// <summary>
/// The "LanguageType" preference: which TranslateTable column is shown.
/// </summary>
public enum LanguageType
{
    Chinese = 0,
    Fanti = 1,
    English = 2
}
