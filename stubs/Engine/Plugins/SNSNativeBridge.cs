// Stands in for SNSNativeBridge, the native share plug-in (Twitter / Facebook share sheets): a
// post is logged with its text and image path and kept in LastPost; nothing is sent anywhere.
using System.IO;
using UnityEngine;

public static class SNSNativeBridge
{
    public class Post
    {
        public string Service;
        public string Text;
        public string ImagePath;
        public bool ImageExists;

        public override string ToString()
        {
            return Service + ": \"" + Text + "\" image " + ImagePath + (ImageExists ? "" : " (missing)");
        }
    }

    /// <summary>The last post handed to the bridge, or null.</summary>
    public static Post LastPost;

    public static void twitter(string text, string imagePath)
    {
        Share("Twitter", text, imagePath);
    }

    public static void facebook(string text, string imagePath)
    {
        Share("Facebook", text, imagePath);
    }

    static void Share(string service, string text, string imagePath)
    {
        LastPost = new Post
        {
            Service = service,
            Text = text,
            ImagePath = imagePath,
            ImageExists = !string.IsNullOrEmpty(imagePath) && File.Exists(imagePath),
        };
        Debug.Log("SNSNativeBridge: post to " + LastPost);
    }
}
