/*
 * An IAdapter that does nothing: every method returns at once, and Error always returns null.
 */
using UnityEngine;
using SimpleJSON;

public class NullAdapter : IAdapter
{
    public void Init()
    {

    }

    public void Fini()
    {

    }

    public void Handle(JSONClass node)
    {

    }

    public void DebugPrint(string msg)
    {

    }

    public string Error()
    {
        return null;
    }
}
