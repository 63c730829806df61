/*
 * Drives one sprout on screen. SetMoyashi places and orients it, swipes are scored through
 * GameSystemManager, and the outcome plays an up, down or withered exit that ends in Dead. Setting
 * status_ to Move acts as a lock: once an exit starts, the timeout, the end-of-game kill and later
 * swipes all skip the sprout. Judging needs SetFirstHitDistance, then SetMoveHitDistance, then
 * MoyashiJude. MoyashiInit clears both distances.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Moyashi : MonoBehaviour {
	public enum State{
		Up		= 5,
		Right	= 6,
		Down	= 7,
		Left	= 8,
		Move	= 9
	}
	public enum Type{
		Normal		= 0,
		Wither		= 1,
		Regent		= 2,
		Itsutsugo	= 3,
		Neko		= 4,
		Slime		= 5,
		Moyai		= 6,
		Cucumber	= 7,
		Gariben		= 8,
		Kinoko		= 9,
		Yopparai	= 10,
		Oshirase	= 11,
		Yase
	}

	State status_;
	Type type_;
	/// <summary>
	/// Seconds since Start or since the last timeout; Update compares it with RandomHideTime_.
	/// </summary>
	float time_;
	float RandomHideTime_;
	/// <summary>
	/// headPosition and effectPosition_ are computed once in SetRotation. headPosition is the
	/// reference point for both swipe distances.
	/// </summary>
	Vector3 headPosition = new Vector3 (0,0,0);
	Vector3 tempPosition = new Vector3 (0,0,0);
	Vector3 effectPosition_ = new Vector3 (0, 0, 0);
	public GameObject yaseMoyashi_;
	public GameObject moyashiEffect_;
	bool down_  = false;
	bool up_    = false;
	bool miss_  = false;
	float firstHitDistance_ = 0;
	float moveHitDistance_  = 0;
	bool judged_;
	/// <summary>
	/// Set after the first 0.15 s so the material reset in Update runs only once.
	/// </summary>
	bool alphaOn_ = false;

	float moyashiScale;

	/// <summary>
	/// Set only by the end-of-game kill. It stops that kill from repeating and suppresses the miss
	/// effect in EffectKareMoyashi.
	/// </summary>
	bool isDead;

	Color regColor_;

	void Start () {
		time_ = 0;
	}
	void Update () {
		time_ += Time.deltaTime;
		// With several materials, every material is made opaque and then one is hidden again:
		// index 2 for Gariben, Kinoko and Yopparai, index 0 for the rest. UpdateFadeIn later fades
		// that same material back in.
		if (time_ > 0.15f && !alphaOn_) {
			alphaOn_ = true;
			Renderer moyashiAnim = GetComponentInChildren<Renderer>();

			if( moyashiAnim.materials.Length == 1){
				moyashiAnim.materials[0].color = new Color(1f,1f,1f,1f);
			}else{
				for(int i = 0; i < moyashiAnim.materials.Length; i++){
					moyashiAnim.materials[i].color = new Color(1f,1f,1f,1f);
					if( type_ == Type.Gariben ||
						type_ == Type.Kinoko  ||
						type_ == Type.Yopparai){
						moyashiAnim.materials[2].color = new Color(1f,1f,1f,0f);
					}else{
						moyashiAnim.materials[0].color = new Color(1f,1f,1f,0f);
					}
				}
			}
		}
		// A sprout left unswiped past its hide time dies during Play, and through MissDead this
		// costs a life.
		if ( time_ > RandomHideTime_ && status_ != Moyashi.State.Move && SingletonMonoBehaviour<GameSystemManager>.Instance.Status == GameSystemManager.GameStatus.Play) {
			time_=0;
			DeadAnimation ();
		}

		// When the game ends in failure, each remaining non-Yase sprout that is not already
		// exiting withers once. MissDead only acts during Play, so these deaths cost no life.
		if ( SingletonMonoBehaviour<GameSystemManager>.Instance.Status == GameSystemManager.GameStatus.End && 
		    SingletonMonoBehaviour<GameSystemManager>.Instance.success == GameSystemManager.Success.NO &&
		    type_ != Type.Yase && !isDead && status_ != Moyashi.State.Move) {
			DeadAnimation ();
			isDead = true;
		}
	}

	IEnumerator test(){
		yield return new WaitForSeconds(0.1f);
		DeadAnimation ();
	}

	void DeadAnimation(){
		miss_ = true;
		status_ = State.Move;
		GetComponent<Animator>().SetBool("missFlag_",miss_);
		GetComponent<Animator>().speed = 1.3f;
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE (SoundType.MoyashiDie);
		// The 0.3 s delay inside MissDead lets the miss animation play before life is taken and
		// the withered copy spawns.
		StartCoroutine ("MissDead");
	}

	IEnumerator MissDead(){
		yield return new WaitForSeconds(0.3f);
		// Life and GameJudge are only touched while the game is still in Play.
		if (SingletonMonoBehaviour<GameSystemManager>.Instance.Status == GameSystemManager.GameStatus.Play) {
			SingletonMonoBehaviour<GameSystemManager>.Instance.Life--;
			SingletonMonoBehaviour<GameSystemManager>.Instance.GameJudge ();
		}
		EffectKareMoyashi ();
	}

	/// <summary>
	/// Unlike DeadAnimation, this never touches Life: the life for a wrong swipe is taken by
	/// ChangeScore. Setting Move keeps the timeout from killing the sprout a second time.
	/// </summary>
	void MissAnimation(){
		miss_ = true;
		status_ = State.Move;
		GetComponent<Animator>().SetBool("missFlag_",miss_);
		GetComponent<Animator>().speed = 1.3f;
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE (SoundType.MoyashiDie);

		StartCoroutine ("MissDeadAnimation");
	}

	IEnumerator MissDeadAnimation(){
		yield return new WaitForSeconds(0.3f);
		EffectKareMoyashi ();
	}

	/// <summary>
	/// Multiplies the existing localScale and adds to the current rotation, so a second call would
	/// compound both. Head and effect positions are set only for the four direction states; Move
	/// leaves them at zero.
	/// </summary>
	public void SetMoyashi(State state, Type type, Vector3 position, float scale, float HideTime){
		tempPosition = position;
		transform.position = tempPosition;
		transform.localScale = transform.localScale * scale;
		moyashiScale = scale;
		status_ = state;
		type_   = type;
		RandomHideTime_ = HideTime;
		switch(status_){
			case State.Up:
				SetRotation(0, scale);
				break;
			case State.Down:
				SetRotation(180, scale);
				break;
			case State.Left:
				SetRotation(270, scale);
				break;
			case State.Right:
				SetRotation(90, scale);
				break;
		}
	}
	void SetRotation(float rotation, float scale){
		transform.Rotate (new Vector3 (0, 0, rotation));
		// Pulls the body 3 units back along its rotated up axis. Example for Up at scale 1 placed
		// at the origin: body at (0,-3,0), head at (0,7,0), effect at (0,2,0).
		transform.position = transform.position - transform.up * 3;
		headPosition = transform.position + transform.up * 10 * scale;
		effectPosition_ = transform.position + transform.up * 5 * scale;
	}

	public Vector3 GetMoyashiHead(){
		return headPosition;
	}
	public Type GetType(){
		return type_;
	}
	public State GetStatus(){
		return status_;
	}

	public void UpMove(bool isSuccess){
		// Move means an exit is already under way, so a repeated swipe does nothing.
		if (status_ != State.Move) {
			if (isSuccess) {
				if (type_ == Type.Cucumber) {
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE (SoundType.PickCucumber);
				} else {
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE (SoundType.PickNormal);
				}

				GameObject effect = Instantiate (moyashiEffect_ );
				effect.GetComponent<MoyashiEffect>().SetEffect( effectPosition_, true);
				Debug.Log("success_Effect");

				float from = 0f;
				float to   = 1f;
				// Fades the visible material in over 0.25 s through UpdateFadeIn. StartFadeOut
				// then fades it out over another 0.25 s and calls Dead.
				iTween.ValueTo(gameObject,iTween.Hash("from",from,
				                                      "to",to,
				                                      "time",0.25f,
				                                      "oncomplete","StartFadeOut",
				                                      "easetype",iTween.EaseType.easeInQuart,
				                                      "onupdate","UpdateFadeIn"));
				status_ = State.Move;
				up_ = true;
				GetComponent<Animator>().SetBool("upFlag_",up_);
			} else {
				MissAnimation ();
			}
		}
	}

	void UpdateFadeIn(float value){
		Renderer moyashiAnim = GetComponentInChildren<Renderer>();
		// Gariben, Kinoko and Yopparai fade material 2; other types fade material 0, matching the
		// material hidden in Update.
		if (type_ == Type.Gariben ||
			type_ == Type.Kinoko  ||
			type_ == Type.Yopparai) {
			moyashiAnim.materials[2].color = new Color(1f,1f,1f,value);
		}else{
			moyashiAnim.materials[0].color = new Color(1f,1f,1f,value);
		}
	}

	void StartFadeOut(){
		float from = 1f;
		float to   = 0f;
		iTween.ValueTo(gameObject,iTween.Hash("from",from,
		                                      "to",to,
		                                      "time",0.25f,
		                                      "oncomplete","Dead",
		                                      "onupdate","UpdateFadeOut"));

	}

	void UpdateFadeOut(float value){
		Renderer moyashiAnim = GetComponentInChildren<Renderer>();
		int matNum = moyashiAnim.materials.Length;

		if( matNum == 1){
			if (type_ == Type.Gariben ||
			    type_ == Type.Kinoko  ||
			    type_ == Type.Yopparai) {
				moyashiAnim.materials [2].color = new Color (1f, 1f, 1f, value);
			} else {
				moyashiAnim.materials [0].color = new Color (1f, 1f, 1f, value);
			}
		}else{
			// With several materials, every material except the last one is faded.
			for(int i =0; i < matNum-1; i++){
				moyashiAnim.materials[i].color = new Color(1f,1f,1f,value);
			}
		}
	}

	void Dead(){
		// Shrinking to zero hides the sprout at once, and the GameObject is destroyed one second
		// later.
		transform.localScale = new Vector3 (0, 0, 0);
		Destroy (gameObject,1);
	}

	public void DownMove(bool isSuccess){
		if (status_ != State.Move) {
			if (isSuccess) {
				GameObject effect = Instantiate (moyashiEffect_ );
				effect.GetComponent<MoyashiEffect>().SetEffect( effectPosition_, true);
				Debug.Log("success_Effect");
				status_ = State.Move;
				down_ = true;
				// DownDead hides the materials after 0.15 s and calls Dead 0.2 s after that.
				StartCoroutine("DownDead");
				GetComponent<Animator>().SetBool("downFlag_",down_);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE (SoundType.MoyashiFill);
			}else{
				MissAnimation();
			}
		}
	}

	IEnumerator DownDead(){
		yield return new WaitForSeconds(0.15f);
		Renderer moyashiAnim = GetComponentInChildren<Renderer>();

		if( moyashiAnim.materials.Length == 1){
			if (type_ == Type.Gariben ||
				type_ == Type.Kinoko  ||
				type_ == Type.Yopparai) {
				moyashiAnim.materials [2].color = new Color (1f, 1f, 1f, 0f);
			} else {
				moyashiAnim.materials [0].color = new Color (1f, 1f, 1f, 0f);
			}
		}else{
			for(int i = 0; i < moyashiAnim.materials.Length-1; i++){
				moyashiAnim.materials[i].color = new Color(1f,1f,1f,0f);
			}
		}
		yield return new WaitForSeconds(0.2f);
		Dead ();
	}

	void EffectKareMoyashi(){
		GameObject effect = Instantiate (yaseMoyashi_);
		// The withered copy appears 2 units along the sprout's up axis, with the same rotation and
		// its scale multiplied by the sprout's own scale factor.
		effect.gameObject.transform.position = gameObject.transform.position + transform.up * 2;
		effect.gameObject.transform.localRotation = gameObject.transform.localRotation;
		effect.gameObject.transform.localScale = effect.gameObject.transform.localScale * moyashiScale;
		// The miss effect appears for timeouts and wrong swipes, but not for the end-of-game kill.
		if( !isDead){
			GameObject effectsuccess = Instantiate (moyashiEffect_);
			effectsuccess.GetComponent<MoyashiEffect>().SetEffect(effectPosition_, false);
		}
		Debug.Log("kare_Effect");
		Dead ();
	}

	public void SetFirstHitDistance(Vector3 firstHitPosition){
		firstHitDistance_ = Vector3.Distance (headPosition, firstHitPosition);
	}

	public void SetMoveHitDistance(Vector3 moveHitPosition){
		// A zero first distance means no first hit since MoyashiInit, so moves are ignored until
		// one is recorded. MoyashiInit does not clear judged_.
		if(firstHitDistance_ != 0){
			moveHitDistance_ = Vector3.Distance (headPosition, moveHitPosition);
		}
	}
	
	public void MoyashiInit(){
		firstHitDistance_ = 0;
		moveHitDistance_ = 0;
		Debug.Log ("moyashiInit!!");
	}

	/// <summary>
	/// A swipe counts only once the head distance changes by more than 1 unit. Moving closer means
	/// Pull, moving away means Push. judged_ ensures that only the first qualifying swipe is scored.
	/// </summary>
	public void MoyashiJude(){
		if (!judged_) {
				// Example: first hit 5 units from the head. A move at 3.5 gives 5 > 4.5, so Pull
				// and UpMove. A move at 6.5 gives 5 + 1 < 6.5, so Push and DownMove. Anything in
				// between leaves the sprout unjudged. isSuccess_ is read after ChangeScore has
				// run.
				if (firstHitDistance_ > moveHitDistance_ + 1) {
					SingletonMonoBehaviour<GameSystemManager>.Instance.ChangeScore (SingletonMonoBehaviour<GameSystemManager>.Instance.MoyashiRule [type_].direction_, 
					                                                                GameSystemManager.SwipeDirection.Pull);
					UpMove (SingletonMonoBehaviour<GameSystemManager>.Instance.isSuccess_);
					judged_ = true;
				} else if (firstHitDistance_ + 1 < moveHitDistance_) {
					SingletonMonoBehaviour<GameSystemManager>.Instance.ChangeScore (SingletonMonoBehaviour<GameSystemManager>.Instance.MoyashiRule [type_].direction_, 
					                                                                GameSystemManager.SwipeDirection.Push);
					DownMove (SingletonMonoBehaviour<GameSystemManager>.Instance.isSuccess_);
					judged_ = true;
				}
		}
	}
}
