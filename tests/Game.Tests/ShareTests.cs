/*
 * Watch releases the first character and opens its watch scene from the lab, then each test
 * presses the camera and share buttons. Captures lists the PNG files that appear in the device's
 * DCIM folder. The tests also check the save popup, the post popup's text and capture, and the
 * post recorded by SNSNativeBridge.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShareTests
{
    private static DataManager Data => DataManager.Instance;
    /// <summary>
    /// FindChild from the canvas transform also reaches inactive children, which GameObject.Find
    /// cannot, so panels checked as inactive can still be found.
    /// </summary>
    private static GameObject Canvas(string path) => GameObject.Find("WatchCanvas").transform.FindChild(path).gameObject;

    /// <summary>
    /// The watch scene of the first character, as its lab card opens it.
    /// </summary>
    private static void Watch()
    {
        World.StartAtStageSelect();
        Data.UserMoyashies.ReleaseMoyashi(1);
        SceneManager.Instance.ChangeScene("LabScene");
        World.Do("wait 1", "click WatchButton", "wait 1");
        Assert.Equal("WatchScene", Host.SceneName);
    }

    /// <summary>
    /// The captures taken for sharing (TakeScreenShot names each after the time).
    /// </summary>
    private static string[] Captures()
    {
        string dcim = Path.Combine(World.DataPath, "sdcard", "DCIM");
        // A file named exactly screenshot.png is left out. An empty array is returned while DCIM
        // does not exist, as after World.Start deletes the sdcard folder.
        return Directory.Exists(dcim) ? Directory.GetFiles(dcim, "screenshot*.png").Where(f => !f.EndsWith("screenshot.png")).ToArray() : new string[0];
    }

    [Fact]
    public void OnePressInTheShareMenuTakesOneCapture_AndTheSaveCallBackSaysSo_PressesElsewhereNone()
    {
        Watch();
        World.Do("click CameraButton");
        // The camera button only opens the share menu and takes no capture.
        Assert.Empty(Captures());

        World.Do("click TwitterButton");
        // One press of the Twitter button writes exactly one file.
        Assert.Single(Captures());
        Assert.True(World.RunUntil(() => GameObject.Find("CommonPopup(Clone)") != null, 1f));
        Assert.Equal(Data.Text["save_complete_text"],
            GameObject.Find("CommonPopup(Clone)").transform.FindChild("CommonPopup/PopupBackground/Text").GetComponent<Text>().text);
        Assert.False(SceneManager.Instance.ActivePanel.activeSelf);

        // Closing, leaving the post and going back write no further capture.
        World.Do("click CloseButton", "click ClosePostButton", "click BackButton", "wait 1");
        Assert.Single(Captures());
    }

    [Fact]
    public void Share_PostsTheTypedTextWithTheCaptureToTwitter_OrClosesWithoutPosting()
    {
        Watch();
        World.Do("click CameraButton");
        Assert.True(Canvas("ModalPanel").activeSelf);

        World.Do("click TwitterButton");
        Assert.False(Canvas("ModalPanel").activeSelf);
        GameObject popup = Canvas("ShareMenu/PostPopup(Clone)");
        Assert.Equal(Data.Text["share_def_text"] + " " + Data.Text["share_hash_tag"] + " " + Data.Text["share_url"],
            popup.transform.FindChild("PostInputField").GetComponent<InputField>().text);
        Assert.NotNull(popup.transform.FindChild("capture").GetComponent<RawImage>().texture);

        // The recorded post is cleared so the checks below see only this test's post.
        SNSNativeBridge.LastPost = null;
        World.Do("type PostInputField もやし", "wait 1", "click PostButton(Clone)");
        Assert.Equal("Twitter", SNSNativeBridge.LastPost.Service);
        Assert.Equal("もやし", SNSNativeBridge.LastPost.Text);
        // Both sides are full paths because ImagePath may be given relative to the working folder.
        Assert.Equal(Captures().Single(), Path.GetFullPath(SNSNativeBridge.LastPost.ImagePath));
        Assert.Null(GameObject.Find("PostPopup(Clone)"));

        SNSNativeBridge.LastPost = null;
        World.Do("click FacebookButton");
        // The Facebook post field starts empty, unlike the Twitter default built from the share
        // texts.
        Assert.Equal("", GameObject.Find("PostPopup(Clone)").transform.FindChild("PostInputField").GetComponent<InputField>().text);
        World.Do("click ClosePostButton", "click CloseModalButton");
        Assert.Null(GameObject.Find("PostPopup(Clone)"));
        // Closing the post popup without posting records nothing, and closing the modal hides the
        // whole share menu.
        Assert.Null(SNSNativeBridge.LastPost);
        Assert.False(Canvas("ShareMenu").activeSelf);
    }
}
