using UnityEngine;

public static class MoyashiUtil
{
    public const string IMAGE_MOYASHI_FOLDER = "Images/Characters/";
    public const string IMAGE_NAME_FOLDER = "Images/Names/Zukan_name/";

    private const string COMMON_POPUP_PREFAB = "Prefabs/UI/CommonPopup";

    // マスタデータのnameからもやしの種類へ
    public static Moyashi.Type GetMoyashiTypeFromName(string name)
    {
        switch (name)
        {
            case "moyashi": return Moyashi.Type.Normal;
            case "regent_moyashi": return Moyashi.Type.Regent;
            case "itsutsugo_moyashi": return Moyashi.Type.Itsutsugo;
            case "neko_moyashi": return Moyashi.Type.Neko;
            case "slime_moyashi": return Moyashi.Type.Slime;
            case "moyai": return Moyashi.Type.Moyai;
            case "cucumber": return Moyashi.Type.Cucumber;
            case "gariben_moyashi": return Moyashi.Type.Gariben;
            case "kinoko_moyashi": return Moyashi.Type.Kinoko;
            case "yopparai_moyashi": return Moyashi.Type.Yopparai;
            case "oshirase_moyashi": return Moyashi.Type.Oshirase;
            case "yase_moyashi": return Moyashi.Type.Yase;
            default: return Moyashi.Type.Normal;
        }
    }

    // もやしの種類からマスタデータのnameへ
    public static string GetNameFromMoyashiType(Moyashi.Type type)
    {
        switch (type)
        {
            case Moyashi.Type.Normal: return "moyashi";
            case Moyashi.Type.Regent: return "regent_moyashi";
            case Moyashi.Type.Itsutsugo: return "itsutsugo_moyashi";
            case Moyashi.Type.Neko: return "neko_moyashi";
            case Moyashi.Type.Slime: return "slime_moyashi";
            case Moyashi.Type.Moyai: return "moyai";
            case Moyashi.Type.Cucumber: return "cucumber";
            case Moyashi.Type.Gariben: return "gariben_moyashi";
            case Moyashi.Type.Kinoko: return "kinoko_moyashi";
            case Moyashi.Type.Yopparai: return "yopparai_moyashi";
            case Moyashi.Type.Oshirase: return "oshirase_moyashi";
            case Moyashi.Type.Yase: return "yase_moyashi";
            default: return null;
        }
    }

    // 画像ファイル名（フォルダは呼び出し側）
    public static string GetMoyashiImage(Moyashi.Type type, ImageType imageType)
    {
        string name = GetNameFromMoyashiType(type);
        switch (imageType)
        {
            case ImageType.RuleThumbnail: return "Rule_" + name;
            case ImageType.LabThumbnail: return "Lab_" + name;
            default: return "Zukan_TextName_" + name;
        }
    }

    // 共通ポップアップを表示する
    public static void ShowCommonPopup(string message)
    {
        GameObject popup = (GameObject)Object.Instantiate(Resources.Load(COMMON_POPUP_PREFAB));
        popup.GetComponent<CommonPopup>().SetText(message);
    }
}
