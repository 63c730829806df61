/*
 * Makes a ScrollRect snap to whole pages after a drag. OnEndDrag measures how far the drag moved
 * from the current page, NextPage or PrevPage step HIndex, and GetSnapPosition turns the index
 * into a normalized target that Update eases toward while no drag is running.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollSnapSelector : ScrollRect
{
	private const float MOVE_THRESHOLD = 0.2f;
	private const float SCROLL_VIEW_WIDTH = 960f;
	private const float SCROLL_VIEW_HARF_WIDTH = SCROLL_VIEW_WIDTH / 2f;
	
	private Vector2 targetPosition;
	private float hPerPage;
	private float vPerPage;
	
	private bool dragging;

	public int HIndex { get; private set; }
	public int VIndex { get; private set; }

	//	横スクロールのとき1に設定
	public int horizontalPages = 3;

	//	縦スクロールのとき1に設定
	public int verticalPages = 1;

	public float smooth = 10;

	private GameObject scrollView_;

	//施設を増やした時点のを見てるのを修正する為の変数
	public bool forcePositionUpdate = false;

	void Awake()
	{
		// With 3 pages the pages are 0.5 apart, giving stops at 0, 0.5 and 1.
		hPerPage = 1f / (horizontalPages - 1);
		vPerPage = 1f / (verticalPages - 1);
	}

	void Start()
	{
		targetPosition = GetSnapPosition();
		scrollView_ = transform.FindChild("StageSelectButtons").gameObject;
	}

	void Update()
	{
		// おまじない
		float scrollView_Position = scrollView_.transform.localPosition.x + SCROLL_VIEW_HARF_WIDTH;

		Vector3 vec = scrollView_.transform.localPosition;
		int sub = SingletonMonoBehaviour<StageSelectControlelr>.Instance.releaseFacilityNumber_;

		// With sub 2 the child's x is held between -480 and -2400.
		if (scrollView_Position >= 0) {
			scrollView_.transform.localPosition = new Vector3(- SCROLL_VIEW_HARF_WIDTH, vec.y, vec.z);
		} else if (scrollView_Position <= - (SCROLL_VIEW_WIDTH * sub)) {
			scrollView_.transform.localPosition = new Vector3(-(SCROLL_VIEW_WIDTH * sub) - SCROLL_VIEW_HARF_WIDTH, vec.y, vec.z);
		}

		// Snaps exactly once the distance is under 0.009, so the two positions become equal and
		// the easing stops.
		if (!dragging && normalizedPosition != targetPosition)
		{
			normalizedPosition = Vector2.Lerp(normalizedPosition, targetPosition, smooth * Time.deltaTime);

			if (Vector2.Distance(normalizedPosition, targetPosition) < 0.009f)
			{
				normalizedPosition = targetPosition;
			}
		}

		// Lets other code request a recomputed target, which also re-clamps HIndex.
		if (forcePositionUpdate) 
		{
			forcePositionUpdate = false;
			targetPosition = GetSnapPosition();
		}
	}
	
	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
		// Suspends the easing in Update so it does not fight the user's drag.
		dragging = true;
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		UpdateIndex();
		dragging = false;
	}
	
	void UpdateIndex()
	{
		if (horizontal && horizontalPages > 0)
		{
			// At page 1 of 3 with x at 0.62: 0.62 / 0.5 - 1 = 0.24, which is above 0.2, so it
			// advances.
			float x = (normalizedPosition.x / hPerPage) - HIndex;

			if (x > MOVE_THRESHOLD)
			{
				NextPage();
			}
			else if (x < -MOVE_THRESHOLD)
			{
				PrevPage();
			}
		}
	}
	
	public void NextPage()
	{
		// Does nothing on the last page.
		if (HIndex < horizontalPages - 1)
		{
			HIndex++;
			targetPosition = GetSnapPosition();
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SoundType.MainBGM);
		}
	}
	
	public void PrevPage()
	{
		if (HIndex > 0)
		{
			HIndex--;
			targetPosition = GetSnapPosition();
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SoundType.MainBGM);
		}
	}

	/// <summary>
	/// Sets both the target and the current position, so the jump skips easing.
	/// </summary>
	public void ForcusScroll(int hIindex)
	{
		HIndex = hIindex;
		targetPosition = GetSnapPosition();
		normalizedPosition = targetPosition;
	}
	
	/// <summary>
	/// Clamps HIndex to releaseFacilityNumber_; disabled axes keep their current position.
	/// </summary>
	private Vector2 GetSnapPosition()
	{
		//施設を選択している時は開いている施設の範囲内に
		while (HIndex > SingletonMonoBehaviour<StageSelectControlelr>.Instance.releaseFacilityNumber_) 
		{
			HIndex--;
		}

		float x = horizontal && horizontalPages > 0 ? HIndex * hPerPage : normalizedPosition.x;
		float y = vertical && verticalPages > 0 ? VIndex * vPerPage : normalizedPosition.y;

		return new Vector2(x, y);
	}


}
