/*
 * Opens the URL stored under "wall_url_android" in the DataManager's text table.
 */
using UnityEngine;

public class WallButton : CommonButton {

    // meta
    private const string WALL_URL_KEY = "wall_url_android";

	public void OpenWall() {
        // The key must be present in the Text table; the URL is read at click time.
        Application.OpenURL(SingletonMonoBehaviour<DataManager>.Instance.Text[WALL_URL_KEY]);
	}
}
