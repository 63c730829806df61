/*
 * Captures screenshots into a DCIM folder, loads them back as textures, and passes text plus the
 * current file path to a native share bridge. It also runs the save flow: SaveCaptureScreen shows
 * ActivePanel with a grey tint, ScanMedia asks the Android media scanner to index the file, and
 * CompletedSaveListener shows a popup and hides the panel again. The static FILE_NAME and
 * FILE_PATH are shared by every method. Awake gives them a default, and each TakeScreenShot
 * replaces them, so Post and GetTexture act on the most recent capture.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Runtime.InteropServices;
using System.IO;
using Assets.Script;

namespace Jallavik.Share
{
    public class SNSConnector : MonoBehaviour
    {
        public enum SNSType
        {
            FACEBOOK, TWITTER
        }

        /// <summary>
        /// Full path of the current screenshot; it stays null until some instance's Awake runs.
        /// </summary>
        static string FILE_PATH;
        /// <summary>
        /// Key looked up in DataManager's Text table for the save-complete message.
        /// </summary>
        static string SAVE_COMPLETE_TEXT = "save_complete_text";
        static string FILE_NAME = "screenshot.png";

        static SNSConnector _instance;
        

        void Awake()
        {
            // This runs before the duplicate check, so any instance's Awake resets FILE_PATH to
            // the default file name.
            FILE_PATH = Application.persistentDataPath + "/../../../../DCIM/" + FILE_NAME;
            // The first instance is kept; a later one destroys only this component and leaves its
            // GameObject alive.
            if (_instance == null)
            {
                _instance = this;
            }
            else
            {
                Destroy(this);
                return;
            }
        }

        /**
         * SNSに投稿します
         */
        public static void Post(string text,SNSType type)
        {
            // Both branches send the text and FILE_PATH to the bridge. The default case does
            // nothing.
            switch(type){
                case SNSType.FACEBOOK:
                    PostFacebook(text);
                    Debug.Log("post");
                    break;
                case SNSType.TWITTER:
                    PostTwitter(text);
                    Debug.Log("post");
                    break;
                default:
                    break;
            }
        }

        /**
         * スクリーンショット画像を取得します
         */
        public static Texture2D GetTexture()
        {
            // File.ReadAllBytes throws if no file exists at FILE_PATH. LoadImage resizes the 0×0
            // texture to the size of the decoded PNG.
            var bytes = File.ReadAllBytes(FILE_PATH);
            var texture = new Texture2D(0,0 );
            texture.LoadImage(bytes);
            return texture;
        }

        /// <summary>
        /// スクリーンショットを行う
        /// </summary>
        public static void TakeScreenShot()
        {          
             // The tick count makes a fresh name on each call, so every capture gets its own file
             // instead of overwriting the last one.
             FILE_NAME = "screenshot" + DateTime.Now.Ticks.ToString() + ".png";

            FILE_PATH = Application.persistentDataPath + "/../../../../DCIM/" + FILE_NAME;
            // On Android the capture call takes a path relative to the persistent data folder, so
            // this relative form names the same file as FILE_PATH.
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.CaptureScreenshot("../../../../DCIM/" + FILE_NAME);
            }
            else
            {
                // Elsewhere the full path, so the file lands where FILE_PATH (GetTexture, Post) reads it.
                Application.CaptureScreenshot(FILE_PATH);
            }
        }
        

        static void PostTwitter(string text)
        {
            SNSNativeBridge.twitter(text,FILE_PATH);
        }

        static void PostFacebook(string text)
        {
            SNSNativeBridge.facebook(text, FILE_PATH);
        }

        /// <summary>
        /// キャプチャ保存終了時にファイルをスキャン
        /// </summary>
        /// <param name="fileName">保存されたファイル名</param>
        public static void ScanMedia(string fileName)
        {
            using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var activity = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (var context = activity.Call<AndroidJavaObject>("getApplicationContext"))
            using (var conn = new AndroidJavaClass("android.media.MediaScannerConnection"))
            using (var env = new AndroidJavaClass("android.os.Environment"))
            using (var direcory = env.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
            {
                // This builds the external-storage path, e.g. fileName "screenshot5.png" gives
                // "<storage>/DCIM/screenshot5.png".
                string filePath = direcory.Call<string>("toString") + "/DCIM/" + fileName;
                // The file is registered as image/png with no completion callback, and
                // CompletedSaveListener runs straight after the request.
                conn.CallStatic("scanFile", context, new string[] { filePath }, new string[] { "image/png" }, null);
                CompletedSaveListener();
            }
        }

        /// <summary>
        /// キャプチャ保存終了時にファイルをスキャン
        /// </summary>
        /// <param name="filePath">ファイルのパス</param>
        public static void ScanMediaIOS(string filePath)
        {
        }

        /// <summary>
        /// 写真アルバムに画像を書き込み
        /// </summary>
        /// <param name="path">Path.</param>
        [DllImport("__Internal")]
        private static extern void _WriteImageToAlbum(string path);

        /// <summary>
        /// スクリーンキャプチャ保存終了時のコールバック
        /// </summary>
        public void SaveCaptureScreen()
        {
            // パネルアクティブ化
            SingletonMonoBehaviour<SceneManager>.Instance.ActivePanel.SetActive(true);
            // 画面フェード
            SingletonMonoBehaviour<SceneManager>.Instance.ActivePanel.GetComponentInChildren<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            // ScanMedia ends by calling CompletedSaveListener, which undoes the tint and panel set
            // just above.
            ScanMedia(FILE_NAME);

        }

        /// <summary>
        /// ネイティブから呼び出されるスクリーンショットのコールバック
        /// </summary>
        public static void CompletedSaveListener()
        {
            Debug.Log("call back");
            // ポップアップ表示
            string saveCompleteText = SingletonMonoBehaviour<DataManager>.Instance.Text[SAVE_COMPLETE_TEXT];
            // The text comes from the Text lookup with the key above.
            MoyashiUtil.ShowCommonPopup(saveCompleteText);
            // パネル非アクティブ化
            SingletonMonoBehaviour<SceneManager>.Instance.ActivePanel.GetComponentInChildren<Image>().color = new Color(0f, 0f, 0f, 0f);
            SingletonMonoBehaviour<SceneManager>.Instance.ActivePanel.SetActive(false);
        }

        /// <summary>
        /// Runs the same steps as the static CompletedSaveListener, as an instance method that
        /// takes a string.
        /// </summary>
        public void CompletedSaveListener(string callback)
        {
            Debug.Log("call back");
            // ポップアップ表示
            string saveCompleteText = SingletonMonoBehaviour<DataManager>.Instance.Text[SAVE_COMPLETE_TEXT];
            MoyashiUtil.ShowCommonPopup(saveCompleteText);
            // パネル非アクティブ化
            SingletonMonoBehaviour<SceneManager>.Instance.ActivePanel.GetComponentInChildren<Image>().color = new Color(0f, 0f, 0f, 0f);
            SingletonMonoBehaviour<SceneManager>.Instance.ActivePanel.SetActive(false);
        }

        /// <summary>
        /// スクリーンショットを削除するためのメソッド
        /// </summary>
        public static void DeleteTempScreenShot()
        {
        }
    }
}
