/// <summary>
/// The Bazaar store's build; this build is not Bazaar's.
/// </summary>
public class InAppStoreBazaar
{
    public static InAppStoreBazaar Instance = new InAppStoreBazaar();

    public bool isBazaarBuild = false;

    public string priceByID(string packageName)
    {
        return string.Empty;
    }
}
