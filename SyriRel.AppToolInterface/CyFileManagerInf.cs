/*
 * Exposes file path and logging helpers as static pass-through calls to CyFilePathManager and
 * CyFileReadWrite, adding no logic of its own.
 */
using System;
using SyriRel.FileManager;

public static class CyFileManagerInf
{
    public static string RemoveExtension(string file)
    {
        return CyFilePathManager.RemoveExtension(file);
    }
    public static bool CheckFilePathExist(string path)
    {
        return CyFilePathManager.CheckFilePathExist(path);
    }
    /// <summary>
    /// Get environment 'MyComputer' path
    /// </summary>
    /// <returns>Returns Complete 'MyComputer' path</returns>
    public static string GetMyComputerPath()
    {
        return CyFilePathManager.GetMyComputerPath();
    }
    public static string GetChmHelpPath()
    {
        return CyFilePathManager.GetChmHelpPath();
    }

    public static string GetConfigFolderPath()
    {
        return CyFilePathManager.GetConfigFolderPath();
    }

    public static string GetWebPageUriString()
    {
        return CyFilePathManager.GetWebPageUriString();
    }

    public static string GetUserManualPath()
    {
        return CyFilePathManager.GetUserManualPath();
    }

    /// <summary>
    /// Both logging members go to CyFileReadWrite, while every other member calls
    /// CyFilePathManager.
    /// </summary>
    public static void WriteMessageLog(string fileName, string data)
    {
        CyFileReadWrite.WriteMessageLogFile(fileName, data);
    }

    /// <summary>
    /// The name differs from the call it wraps: this forwards to CyFilePathManager.GetFileName.
    /// </summary>
    public static string GetFileNameFromPath(string fullPath)
    {
        return CyFilePathManager.GetFileName(fullPath);
    }

    public static string GetExtension(string fileName)
    {
        return CyFilePathManager.GetExtension(fileName);
    }

    /// <summary>
    /// The exception is passed on unchanged, and nothing here catches a failure raised while
    /// logging.
    /// </summary>
    public static void WriteToErrorLogFile(Exception ex)
    {
        CyFileReadWrite.WriteToErrorLogFile(ex);
    }
}
