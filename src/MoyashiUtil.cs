/*
 * Maps sprout kinds to the name column of the master data and back, builds image file names from
 * those names, and shows the shared popup. Both lookups go through the one NAMES table, so a kind
 * missing from it has no name.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MoyashiUtil
{
    public const string IMAGE_MOYASHI_FOLDER = "Images/Characters/";
    public const string IMAGE_NAME_FOLDER = "Images/Names/Zukan_name/";

    private const string COMMON_POPUP_PREFAB = "Prefabs/UI/CommonPopup";

    // もやしの種類とマスタデータのname
    private static readonly Dictionary<Moyashi.Type, string> NAMES = new Dictionary<Moyashi.Type, string>
    {
        { Moyashi.Type.Normal, "moyashi" },
        { Moyashi.Type.Regent, "regent_moyashi" },
        { Moyashi.Type.Itsutsugo, "itsutsugo_moyashi" },
        { Moyashi.Type.Neko, "neko_moyashi" },
        { Moyashi.Type.Slime, "slime_moyashi" },
        { Moyashi.Type.Moyai, "moyai" },
        { Moyashi.Type.Cucumber, "cucumber" },
        { Moyashi.Type.Gariben, "gariben_moyashi" },
        { Moyashi.Type.Kinoko, "kinoko_moyashi" },
        { Moyashi.Type.Yopparai, "yopparai_moyashi" },
        { Moyashi.Type.Oshirase, "oshirase_moyashi" },
        { Moyashi.Type.Yase, "yase_moyashi" },
    };

    // マスタデータのnameからもやしの種類へ（知らない名前はNormal）
    public static Moyashi.Type GetMoyashiTypeFromName(string name)
    {
        // Linear scan that returns the first kind whose name matches; a null or unknown name falls
        // through to Normal.
        foreach (KeyValuePair<Moyashi.Type, string> pair in NAMES)
        {
            if (pair.Value == name) return pair.Key;
        }
        return Moyashi.Type.Normal;
    }

    // もやしの種類からマスタデータのnameへ
    public static string GetNameFromMoyashiType(Moyashi.Type type)
    {
        string name;
        // A kind not in the table, such as Wither, gives null rather than throwing.
        return NAMES.TryGetValue(type, out name) ? name : null;
    }

    // 画像ファイル名（フォルダは呼び出し側）
    public static string GetMoyashiImage(Moyashi.Type type, ImageType imageType)
    {
        string name = GetNameFromMoyashiType(type);
        switch (imageType)
        {
            case ImageType.RuleThumbnail: return "Rule_" + name;
            case ImageType.LabThumbnail: return "Lab_" + name;
            // Any image type other than the two thumbnails gets the name-text prefix. With a null
            // name the concatenation still works, so Wither with RuleThumbnail gives just "Rule_".
            default: return "Zukan_TextName_" + name;
        }
    }

    // 共通ポップアップを表示する
    public static void ShowCommonPopup(string message)
    {
        // The popup is a new root object; its CommonPopup component must exist on the prefab or
        // SetText throws.
        GameObject popup = (GameObject)Object.Instantiate(Resources.Load(COMMON_POPUP_PREFAB));
        popup.GetComponent<CommonPopup>().SetText(message);
    }
}
