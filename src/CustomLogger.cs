using UnityEngine;

/// <summary>
/// Static Methods for Custom Logging
/// </summary>
public static class CustomLogger
{
    static string defaultTag = "CL: ";
    static string errorTag = "[ERROR]: ";	

	public static void Log(string msg)
    {            
        Debug.Log(defaultTag + msg);
    }

    public static void Error(string msg)
    {            
        Debug.LogError(errorTag + msg);
    }
}

/// <summary>
/// Short version for <see cref="CustomLogger"/> 
/// </summary>
public static class CL
{
    public static void L(string msg)
    {
        CustomLogger.Log(msg);
    }

    public static void E(string msg)
    {
        CustomLogger.Error(msg);
    }
}
