/// <summary>
/// Language codes by MainController.CurrentLanguage; 14 is Iraq (Arabic script, reversed text).
/// </summary>
public enum LangNumbers
{
    EN = 0,
    RU = 1,
    DE = 2,
    FR = 3,
    ES = 4,
    IT = 5,
    PT = 6,
    TR = 7,
    PL = 8,
    KR = 9,
    JP = 10,
    CN = 11,
    UA = 12,
    IR = 13,
    IQ = 14
}
