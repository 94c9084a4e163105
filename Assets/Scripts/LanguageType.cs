/// <summary>
/// One language of the locale list: its server id, code and English name.
/// </summary>
public class LanguageType
{
    public int ID;
    public string Code;
    public string Name;

    public LanguageType(int id, string code, string name)
    {
        ID = id;
        Code = code;
        Name = name;
    }
}
