/// <summary>
/// Lists three interface languages: English and two Chinese script variants.
/// </summary>
enum ELang
{
    English,
    ChineseSimplified,
    ChineseTraditional
}
