/// <summary>
/// Told by an IObservable (TextController) after its data changed.
/// </summary>
public interface IObserver
{
    void UpdateObserver();
}
