/*
 * Lets the player turn, raise and zoom the displayed model by touch, and drives its bow and high
 * animations. Update runs the one-finger swipe and two-finger pinch handlers only above research
 * level 1, then copies isBow_ and isHigh_ into the Animator every frame. Swipes rotate about the Y
 * axis and move local height within 0 to 1.5. Pinches move world z within -4.5 to -2.5.
 */
using UnityEngine;
using System.Collections;

public class WatchInput : MonoBehaviour
{
	private Vector2 firstTapPosition_ = new Vector2(0, 0);
	private Vector2 moveTapPosition_ = new Vector2(0, 0);
	/// <summary>
	/// Finger spacing from the previous pinch frame, compared with the current spacing.
	/// </summary>
	private float tempDistance_;
	private float fingerDistance;

	private float angle;
	private float pint_;

	//もやしモデルのツヤを切り替えるUI
	public GameObject changeMode_;
	//Fuzzyによる処理
	//もやしを研究所レベルによってUI動作を制限する
	int researchLevel_;
	//モーション判定
	bool isBow_;
	bool isHigh_;

	void Awake ()
	{

		Moyashi.Type moyashiType = SingletonMonoBehaviour<SceneManager>.Instance.SelectedMoyashi;
		// Read once in Awake, so a later level change takes effect only on a new instance.
		researchLevel_ = SingletonMonoBehaviour<DataManager>.Instance.UserMoyashies.GetReserachLevel(moyashiType);
		Debug.Log(moyashiType);
		Debug.Log(researchLevel_);
	}

	// Use this for initialization
	void Start()
	{
		changeMode_ = GameObject.Find("ChangeModeButton");
	}

	// Update is called once per frame
	void Update()
	{
		if (researchLevel_ > 1)
		{
			InputSwaip();
			InputPintInOut();
		}
		GetComponent<Animator>().SetBool("isBow_", isBow_);
		GetComponent<Animator>().SetBool("isHigh_", isHigh_);
	}

	void InputSwaip()
	{
		if (Input.touchCount > 0
			&& Input.touchCount <= 1)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				// deltaPosition is the movement since the last frame, so these values are
				// per-frame deltas rather than screen positions.
				firstTapPosition_ = Input.GetTouch(0).deltaPosition;
				Debug.Log("first" + firstTapPosition_.x);
			}
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				moveTapPosition_ = Input.GetTouch(0).deltaPosition;
				Debug.Log("move" + moveTapPosition_.x);

				// Example: a first delta of (0,0) and a move delta of (10,0) give power 10; 0+5>10
				// fails and 0-5<10 passes, turning the model by -10 degrees.
				float swipePower = Mathf.Clamp(Vector2.Distance(firstTapPosition_, moveTapPosition_), 0, 100);

				if (firstTapPosition_.x + ((swipePower * 0.5f)) > moveTapPosition_.x)
				{
					AngleController(swipePower, new Vector3(0, 1, 0));
				}
				if ((firstTapPosition_.x - ((swipePower * 0.5f))) < moveTapPosition_.x)
				{
					AngleController(-(swipePower), new Vector3(0, 1, 0));
				}
				float swipePowerY = Mathf.Clamp(Vector2.Distance(firstTapPosition_, moveTapPosition_), 0, 100);
				// Both vertical tests can pass together; for the example above they move 0.02 in
				// opposite directions.
				if (firstTapPosition_.y - ((swipePowerY * 0.5f)) < moveTapPosition_.y)
				{
					PositionController((swipePowerY * 0.002f), new Vector3(0, 1, 0));
				}
				if (firstTapPosition_.y + ((swipePowerY * 0.5f)) > moveTapPosition_.y)
				{
					PositionController((swipePowerY * 0.002f), new Vector3(0, -1, 0));
				}

			}
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				angle = 0;
				firstTapPosition_ = new Vector2(0, 0);
				moveTapPosition_ = new Vector2(0, 0);
			}
		}
	}

	void InputPintInOut()
	{
		if (Input.touchCount > 1)
		{

			Vector2 finger1 = Input.GetTouch(0).position;
			Vector2 finger2 = Input.GetTouch(1).position;
			if (Input.GetTouch(1).phase == TouchPhase.Began) 
			{
				tempDistance_ = Vector2.Distance(finger1, finger2);
			}
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				if (Input.GetTouch(1).phase == TouchPhase.Moved) 
				{
					fingerDistance = Vector2.Distance(finger1, finger2);
					// Fingers spreading set a step of -0.05 and closing fingers set +0.05; equal
					// spacing reuses the previous step.
					if (tempDistance_ < fingerDistance)
					{
						pint_ = -0.05f;
					} 
					else if (tempDistance_ > fingerDistance) 
					{
						pint_ = 0.05f;
					}
					transform.position += new Vector3(0.0f, 0.0f, pint_);
					Vector3 pos = new Vector3 (transform.position.x, transform.position.y, Mathf.Clamp (transform.position.z, -4.5f, -2.5f));
					transform.position = pos;

					tempDistance_ = fingerDistance;
				}
			}
		}
	}

	void AngleController(float angleSpeed, Vector3 rotate)
	{
		angle = angleSpeed;
		// The pivot is half the up vector above the model's origin.
		this.transform.RotateAround(transform.position + (transform.up / 2f), rotate, angle);
	}

	void PositionController(float speed, Vector3 Direction)
	{
		var pos = this.transform.localPosition + (Direction * speed);
		var changePos = new Vector3(pos.x, Mathf.Clamp(pos.y, 0, 1.5f), pos.z);
		this.transform.localPosition = changePos;
	}

	public void BowAnimation()
	{
		isBow_ = true;
		StartCoroutine("EndAnimation");
	}

	public void HighAnimation()
	{
		isHigh_ = true;
		StartCoroutine("EndAnimation");
	}

	/// <summary>
	/// Clears both flags whichever call started it, so a bow and a high started within half a
	/// second end together.
	/// </summary>
	IEnumerator EndAnimation()
	{
		yield return new WaitForSeconds(0.5f);
		isBow_ = false;
		isHigh_ = false;
	}

	public void SetAnimationSpeed(float Speed)
	{
		GetComponent<Animator>().speed = Speed;
	}

	void ShowInsentiveNoti()
	{
		// Shows the incentive panel in WatchCanvas only when a share reward is available.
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
