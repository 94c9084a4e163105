/// <summary>
/// The subject side of an observer pattern: observers are added and removed, then all are told of a
/// change together.
/// </summary>
public interface IObservable
{
    void AddObserver(IObserver o);
    void RemoveObserver(IObserver o);
    void NotifyObservers();
}
