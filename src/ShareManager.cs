using UnityEngine;

/**
 * 基本的にシェア機能を短絡しているクラス
 */
public class ShareManager : SingletonMonoBehaviour<ShareManager>
{
	public enum ShareType 
	{
		RELEASE_MOYASHI,
		RESEARCH,
		RESULT
	}

	// シェアの種類
	public ShareType Share { get; set; }	

	// 報酬の受け渡し判定
	public bool CanGiveReward() {
		// Always returns false, so no share reward is given through this method.
		bool ret = false;
		return ret;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
 }
