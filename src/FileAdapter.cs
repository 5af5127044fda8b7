using System.IO;
using UnityEngine;
using SimpleJSON;

public class FileAdapter : BaseAdapter
{
    public string logfilePrefix;

    private StreamWriter m_out;

    bool m_inited;
    string m_error;

    public override void Init()
    {
    }

    public override void Fini()
    {
    }

    public override void Handle(JSONClass node)
    {
    }

    /// <summary>
    /// Returns the stored error text, which stays null until m_error is assigned.
    /// </summary>
    public override string Error()
    {
        return m_error;
    }
}
