/*
 * Gives global access to one logger, which is created as a Logger on the first read of instance.
 */
using UnityEngine;
using SimpleJSON;

public class TheLogger
{
    private static ILogger o_instance;

    public static ILogger instance
    {
        get
        {
            if (o_instance == null)
            {
                o_instance = new Logger();
            }
            return o_instance;
        }
    }
}
