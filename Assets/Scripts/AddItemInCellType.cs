/// <summary>
/// Highlight of the cloth slots: Allowed (the default) shows green, One red, Clear none.
/// </summary>
public enum AddItemInCellType
{
    Allowed,
    One,
    Clear
}
