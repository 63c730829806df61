/*
 * Spawns the model prefab for the selected type from Resources when the scene wakes, then shows or
 * hides the incentive panel. Because this runs in Awake, the clone, named after its prefab plus
 * "(Clone)", is already in the scene when WatchAnimation.Start searches for it by that name.
 */
using UnityEngine;

public class WatchMoyashi : MonoBehaviour
{
	void Awake ()
	{

		Debug.Log (SingletonMonoBehaviour<SceneManager>.Instance.SelectedMoyashi);
		// A type with no case spawns nothing; Resources.Load returns null for a missing path, and
		// Instantiate then throws.
		switch (SingletonMonoBehaviour<SceneManager>.Instance.SelectedMoyashi) {
		case Moyashi.Type.Normal:
			Instantiate (Resources.Load ("Prefabs/Chatactor/moyashi/moyashiObj"));
			break;
		case Moyashi.Type.Regent:
			Instantiate (Resources.Load ("Prefabs/Chatactor/regent_moyashi/regent_moyashiObj"));
			break;
		case Moyashi.Type.Itsutsugo:
			Instantiate (Resources.Load ("Prefabs/Chatactor/itsutsugo_moyashi/itsutsugo_moyashiObj"));
			break;
		case Moyashi.Type.Neko:
			Instantiate (Resources.Load ("Prefabs/Chatactor/neko_moyashi/neko_moyashiObj"));
			break;
		case Moyashi.Type.Slime:
			Instantiate (Resources.Load ("Prefabs/Chatactor/slime_moyashi/slime_moyashiObj"));
			break;
		case Moyashi.Type.Moyai:
			Instantiate (Resources.Load ("Prefabs/Chatactor/moyai/moyaiObj"));
			break;
		case Moyashi.Type.Cucumber:
			Instantiate (Resources.Load ("Prefabs/Chatactor/cucumber/cucumberObj"));
			break;
		case Moyashi.Type.Gariben:
			Instantiate (Resources.Load ("Prefabs/Chatactor/gariben_moyashi/gariben_moyashiObj"));
			break;
		case Moyashi.Type.Kinoko:
			Instantiate (Resources.Load ("Prefabs/Chatactor/kinoko_moyashi/kinoko_moyashiObj"));
			break;
		case Moyashi.Type.Oshirase:
			Instantiate (Resources.Load ("Prefabs/Chatactor/oshirase_moyashi/oshirase_moyashiObj"));
			break;
		case Moyashi.Type.Yopparai:
			Instantiate (Resources.Load ("Prefabs/Chatactor/yopparai_moyashi/yopparai_moyashiObj"));
			break;
		case Moyashi.Type.Yase:
			Instantiate (Resources.Load ("Prefabs/Chatactor/yase_moyashi/yase_moyasiObj"));
			break;
		}
		ShowInsentiveNoti();
	}

	void ShowInsentiveNoti()
	{
		// Needs an active WatchCanvas with an IncentiveNotiPanel child; the panel ends up active
		// exactly when a share reward is available.
		if (SingletonMonoBehaviour<DataManager>.Instance.CanShareReward == true)
		{
			GameObject.Find("WatchCanvas").transform.FindChild("IncentiveNotiPanel").gameObject.SetActive(true);
		}
		else
		{
			GameObject.Find("WatchCanvas").transform.FindChild("IncentiveNotiPanel").gameObject.SetActive(false);
		}
	}
}
