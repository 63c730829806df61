// Stands in for CaptureScreenAndroid, the native screen-capture plug-in: CaptureScreen writes the
// capture (a blank PNG, as there is no renderer) where SNSConnector reads it, DCIM/screenshot.png
// four folders above Application.persistentDataPath, then calls back SaveCaptureScreen by message
// on the object named "SNSConnector" a moment later, as the native side would once it has saved.
using System;
using System.IO;
using UnityEngine;

public static class CaptureScreenAndroid
{
    const string FileName = "screenshot.png";
    const string CallbackObject = "SNSConnector";
    const string CallbackMethod = "SaveCaptureScreen";

    /// <summary>The full path of the last capture written, or null.</summary>
    public static string LastCapturePath;

    public static void CaptureScreen(MonoBehaviour caller)
    {
        string path;
        try
        {
            path = Path.GetFullPath(Application.persistentDataPath + "/../../../../DCIM/" + FileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }
        catch (Exception e)
        {
            Debug.Log("CaptureScreenAndroid: cannot make the DCIM folder: " + e.Message);
            return;
        }
        Application.CaptureScreenshot(path);
        if (!File.Exists(path))
        {
            Debug.Log("CaptureScreenAndroid: capture not written at " + path);
            return;
        }
        LastCapturePath = path;
        Debug.Log("CaptureScreenAndroid: captured " + path + (caller != null ? " for " + caller.name : ""));

        PluginScheduler.After(0f, "capture", () =>
        {
            GameObject target = GameObject.Find(CallbackObject);
            if (target == null)
            {
                Debug.Log("CaptureScreenAndroid: no object named " + CallbackObject + " to call back");
                return;
            }
            target.SendMessage(CallbackMethod);
        });
    }
}
