/*
 * Contracts that resolve a serialization contract for each type and get or set member values on a
 * target, plus an object-building delegate.
 */
using System;

namespace Newtonsoft.Json.Serialization
{
    public interface IContractResolver
    {
        JsonContract ResolveContract(Type type);
    }

    internal interface IMetadataTypeAttribute
    {
        Type MetadataClassType { get; }
    }

    public interface IValueProvider
    {
        void SetValue(object target, object value);
        object GetValue(object target);
    }

    public delegate object ObjectConstructor<T>(params object[] args);
}
