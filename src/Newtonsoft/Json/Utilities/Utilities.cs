/*
 * Internal helper delegates and wrapper interfaces: each wrapped collection, dictionary or list
 * exposes the object it wraps, and MethodCall invokes on a target with arguments.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
    internal delegate T Creator<T>();

    public delegate object D1();

    internal interface IWrappedCollection : IList
    {
        object UnderlyingCollection { get; }
    }

    internal interface IWrappedDictionary : IDictionary
    {
        object UnderlyingDictionary { get; }
    }

    internal interface IWrappedList : IList
    {
        object UnderlyingList { get; }
    }

    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
