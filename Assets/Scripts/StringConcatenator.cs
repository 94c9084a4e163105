using System.Text;

/// <summary>
/// Shared builder: Add chains pieces, getString returns them and starts a new string.
/// </summary>
public class StringConcatenator
{
    public static readonly StringConcatenator Instance = new StringConcatenator();

    private readonly StringBuilder builder = new StringBuilder();

    public StringConcatenator Add(string text)
    {
        builder.Append(text);
        return this;
    }

    public string getString()
    {
        string result = builder.ToString();
        builder.Length = 0;
        return result;
    }
}
