/*
 * Shows how many items are still needed to reach the stage goal, read from GameSystemManager every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour{

	const string STRING_REST	= "残り";
	const string STRING_UNIT	= "本";

	Text		scoreText_;
	int 		lastScore_;
	
	// Use this for initialization
	void Start () {
		scoreText_ = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		int score	= SingletonMonoBehaviour<GameSystemManager>.Instance.Score;
		int goal	= SingletonMonoBehaviour<GameSystemManager>.Instance.GoalScore;
		int rest	= goal - score;

		// 変化があった時だけ計算する
		if(lastScore_ != rest){
			scoreText_.text = rest.ToString();
			lastScore_ = rest;

			// 拡大して元に戻すアニメーション
			iTween.ScaleTo(scoreText_.gameObject, iTween.Hash("x", 1.5, "y", 1.5, "time", 0.2f));
			// Its 0.2 s delay equals the first tween's time, so the text shrinks back right after
			// growing.
			iTween.ScaleTo(scoreText_.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "delay", 0.2f));
		}
	}
}
