using UnityEngine;

/// <summary>
/// Draws one icon per life and animates removal of each icon from the index equal to the new life
/// count up.
/// </summary>
public class LifeGauge : MonoBehaviour {

	const int INIT_LIFE = 3;
	const int LIFE_OFFSET_LEFT = 50;
	const int LIFE_MARGIN_LEFT = 10;
	private GameObject lifeObject_;
	private int lastLife_;
	private float lifeObjectWidth_;
	private GameObject[] lifes_;
	// Use this for initialization
	void Awake () {
		lastLife_ = INIT_LIFE;
		lifes_ = new GameObject[INIT_LIFE];
		lifeObject_ = (GameObject)Resources.Load ("Prefabs/UI/Life");
		lifeObjectWidth_ = lifeObject_.GetComponent<RectTransform>().rect.width;
		InitLifeGauge ();
	}
	
	// Update is called once per frame
	void Update () {
		int life = SingletonMonoBehaviour<GameSystemManager>.Instance.Life;
		// Only a drop is handled, one icon for each life lost; a rise in Life adds no icons.
		while (life < lastLife_) {
			lastLife_--;
			DegreeLife();
		}
	}

	/// <summary>
	/// ライフゲージを初期化
	/// </summary>
	void InitLifeGauge(){
		for (int i = 0; i < lastLife_; i++) {
			GameObject lifeObject = GameObject.Instantiate(lifeObject_);
			lifeObject.transform.SetParent(transform, false);
			// Example: with icon width 40, icons sit at x = 50, 100, 150.
			Vector3 position = new Vector3 (LIFE_OFFSET_LEFT + (LIFE_MARGIN_LEFT + lifeObjectWidth_) * i, 0, 0);
			lifeObject.transform.localPosition = position;
			lifes_[i] = lifeObject;
		}
	}

	void DegreeLife(){
		// Guards against Life reaching -1, or anything above the initial count, which would index
		// outside the array.
		if (lifes_.Length <= 0 || lastLife_ < 0 || lastLife_ >= lifes_.Length){
			return;
		}
		GameObject lifeObject = lifes_ [lastLife_].gameObject;
		iTween.MoveBy (lifeObject, iTween.Hash ("y", -6, "time", 0.2f, "easetype", "easeOutCubic"));
		iTween.ValueTo (lifeObject, iTween.Hash ("from", 1, "to", 0, "time", 0.5f, "onupdate", "FadeOut", "oncomplete", "DestroyLife"));
	}
}
