/*
 * Writes logged JSON nodes to a file. Init opens one append-mode file named from the prefix and
 * the start time. Handle writes each node as one line and flushes it, and Fini closes the file.
 */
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
        if (m_inited)
            return;
        try
        {
            // The timestamp is local time to the second, so a second Init within the same second
            // appends to the same file.
            string path = Path.Combine(Application.persistentDataPath, logfilePrefix + System.DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".log");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            m_out = new StreamWriter(path, true);
            m_inited = true;
        }
        catch (IOException e)
        {
            // On an IOException m_inited stays false, so Handle ignores nodes and Error returns
            // this message.
            m_error = e.Message;
        }
    }

    public override void Fini()
    {
        if (!m_inited)
            return;
        m_out.Close();
        m_inited = false;
    }

    public override void Handle(JSONClass node)
    {
        if (!m_inited)
            return;
        m_out.WriteLine(node.ToString());
        m_out.Flush();
    }

    public override string Error()
    {
        return m_error;
    }
}
