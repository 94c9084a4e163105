/// <summary>
/// Whether a cloth slot holds an item.
/// </summary>
public enum TypeCell
{
    Empty,
    Filled
}
