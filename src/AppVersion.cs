// アプリのバージョン
public static class AppVersion
{
    // The build's version, e.g. "1.0.0" from the project's Version.
    public static string GetAppVersionName()
    {
        return typeof(AppVersion).Assembly.GetName().Version.ToString(3);
    }
}
