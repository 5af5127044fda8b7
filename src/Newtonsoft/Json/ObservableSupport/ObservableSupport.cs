/*
 * Change-notification contracts: interfaces that raise collection-changed and property-changing
 * events, the kinds of action a collection change can report, and the handler delegates these
 * events use.
 */
namespace Newtonsoft.Json.ObservableSupport
{
    /// <summary>
    /// Handler for an event carrying AddingNewEventArgs.
    /// </summary>
    public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);

    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }

    public interface INotifyPropertyChanging
    {
        event PropertyChangingEventHandler PropertyChanging;
    }

    public enum NotifyCollectionChangedAction
    {
        Add,
        Remove,
        Replace,
        Move,
        Reset
    }

    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
