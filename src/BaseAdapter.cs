/*
 * Abstract MonoBehaviour base for adapters; subclasses supply Init, Fini, JSON node Handle and
 * Error.
 */
using UnityEngine;
using SimpleJSON;

public abstract class BaseAdapter : MonoBehaviour, IAdapter
{

    public abstract void Init();

    public abstract void Fini();

    public abstract void Handle(JSONClass node);

    public abstract string Error();
}
