/*
 * Drives one research card in the lab list. initialize fills the thumbnail, name, level and price
 * from a data row, and Update then keeps the research button in step with the player's money every
 * frame. Pressing the research button raises the level, writes it through DataManager with DB
 * encryption switched off around the write, and redraws the level and price. conditionArr_ holds
 * the prices for reaching level 2 and level 3, indexed by the current level minus one. Locked
 * cards, at level 0, show a black silhouette and their release condition instead of the detail
 * panel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Card : MonoBehaviour {

	/// <summary>
	/// Levels run from 0 (locked) to 3. At 3 the button, the arrow and the next-level panel are
	/// hidden and no price is looked up.
	/// </summary>
	const int MAX_RESEARCH_LEVEL = 3;
	const string NONE_NAME = "？？？";

	private Image		image_;
	private Image		name_;
	private Text		researchLevelTxt_;
	private Text		researchNextLevelTxt_;
	private Text		priceTxt_;
	private Text		lackTxt_;
	/// <summary>
	/// This is the price text colour as set in the prefab. Awake captures it so that Update can
	/// restore it after turning the text red.
	/// </summary>
	private Color		priceColor_;

	/// <summary>
	/// This is true when the card was initialised with a research level above 0. While it is false,
	/// Update does nothing.
	/// </summary>
	private bool		releaseFlag_;

	private GameObject	moyashiDatail_;
	private GameObject	releaseInfo_;


	private int			moyashiID_;
	private int			researchLevel_;
	private int[]		conditionArr_;
	private Moyashi.Type moyashiType_;


	/// <summary>
	/// Child lookups use fixed paths inside the card prefab. If a child there is renamed, FindChild
	/// returns null and the GetComponent call throws.
	/// </summary>
	void Awake(){
		// アタッチしておく
		image_			= transform.FindChild("Image").GetComponent<Image>();
		name_			= transform.FindChild("MoyashiName").GetComponent<Image>();
		researchLevelTxt_ = transform.FindChild("MoyashiDetail/LevelBG/ResearchLevel").GetComponent<Text>();
		researchNextLevelTxt_ = transform.FindChild("MoyashiDetail/NextLevelBG/ResearchLevel").GetComponent<Text>();
		priceTxt_		= transform.FindChild("MoyashiDetail/ResearchButton/Price").GetComponent<Text>();
		lackTxt_		= transform.FindChild("MoyashiDetail/ResearchButton/Lack").GetComponent<Text>();
		priceColor_		= priceTxt_.color;

        moyashiDatail_  = transform.FindChild("MoyashiDetail").gameObject;
        releaseInfo_    = transform.FindChild("ReleaseInfo").gameObject;
	}

	void Update(){
		if(!releaseFlag_){
			return;
		}

		// 次の研究レベルに足りない場合の処理
		if(researchLevel_ >= MAX_RESEARCH_LEVEL){
			return;
		}
		// Level 1 reads index 0 (the level 2 price) and level 2 reads index 1 (the level 3 price).
		// The MAX check above keeps the index inside the two-entry array, and releaseFlag_ keeps
		// level 0 from reaching index -1.
		int nextLevelCondition = this.conditionArr_[researchLevel_ - 1];
		int currentUserMoney = SingletonMonoBehaviour<DataManager>.Instance.UserMoney;
		if(currentUserMoney < nextLevelCondition){
			// 赤色に
			(this.transform.FindChild("MoyashiDetail/ResearchButton/Price").GetComponent<Text>()).color = Color.red;
			(this.transform.FindChild("MoyashiDetail/ResearchButton/Lack").GetComponent<Text>()).color = Color.red;

			//Buttonをinteractable = falseに
			(this.transform.FindChild("MoyashiDetail/ResearchButton").GetComponent<Button>()).interactable = false;

			// While the shortage text is shown, the price moves to the top of the button. The else
			// branch centres it again.
			priceTxt_.GetComponent<Text>().alignment = TextAnchor.UpperCenter;

            //不足テキスト表示
            transform.FindChild("MoyashiDetail/ResearchButton/Lack").gameObject.SetActive(true);
		}else{
			// Enough money again undoes the red colour and the disabled button.
			priceTxt_.color = priceColor_;
			(this.transform.FindChild("MoyashiDetail/ResearchButton").GetComponent<Button>()).interactable = true;
			priceTxt_.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;

            // 不足テキスト非表示
            transform.FindChild("MoyashiDetail/ResearchButton/Lack").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 初期化。アタッチしたいデータを渡して初期化
	/// </summary>
	/// <param name="id">モヤシID</param>
	/// <param name="moyashiType">モヤシの種類</param>
	/// <param name="name">モヤシ名</param>
	/// <param name="researchLevel">研究レベル</param>
	/// <param name="starCondition">図鑑登録に必要な星の数</param>
	/// <param name="conditionArr">次の研究レベルに必要な金額</param>
	public void initialize(int id, Moyashi.Type moyashiType, string name, int researchLevel, int starCondition, int[] conditionArr)
    {
        this.moyashiID_ = id;

        this.releaseFlag_ = researchLevel > 0 ? true : false;
        this.researchLevel_ = researchLevel;
		this.moyashiType_ = moyashiType;
		this.conditionArr_ = conditionArr;

        // SetImage reads releaseFlag_ to blacken locked thumbnails, so the flag must be assigned
        // before this call.
        SetImage(moyashiType);

        if(releaseFlag_){
            //研究レベルが1以上だったら
            SetName(moyashiType);
            SetPrice();
            SetResearchLevel();
            this.moyashiDatail_.SetActive(true);
        }else{
            //0 だったら
            releaseInfo_.SetActive(true);
            SetReleaseInfo(starCondition);
        }
	}

    private void SetImage(Moyashi.Type moyashiType){
        // 画像のパス
        string imagePath = MoyashiUtil.GetMoyashiImage(moyashiType, ImageType.LabThumbnail);
        // 取得
        string folder = MoyashiUtil.IMAGE_MOYASHI_FOLDER;
        image_.sprite = Resources.Load<Sprite>(folder + imagePath);

        if(!releaseFlag_){
            image_.color = Color.black;
        }
    }

    private void SetReleaseInfo(int condition){
        // Oshirase cards hide the star icon and show a placeholder instead of the star count.
        if(moyashiType_ == Moyashi.Type.Oshirase){
            releaseInfo_.transform.FindChild("Text").GetComponent<Text>().text = "????";
            releaseInfo_.transform.FindChild("Star").gameObject.SetActive(false);
        }else{
            string releaseInfo = string.Format("{0}で図鑑登録",condition.ToString());
            releaseInfo_.transform.FindChild("Text").GetComponent<Text>().text = releaseInfo;
        }
    }

    private void SetName(Moyashi.Type moyashiType){
        string imagePath = MoyashiUtil.GetMoyashiImage(moyashiType, ImageType.NameImage);
        string folder = MoyashiUtil.IMAGE_NAME_FOLDER;
        name_.sprite = Resources.Load<Sprite>(folder + imagePath);
    }

    private void SetPrice(){
        string printPrice = string.Empty;

        // Below MAX the price shown is the cost of the next level; for example, level 2 shows
        // conditionArr_[1]. At MAX both the price and the shortage texts are hidden.
        if (researchLevel_ < MAX_RESEARCH_LEVEL)
        {
            int condition = conditionArr_[researchLevel_ - 1];
            printPrice = string.Format("{0}えん", condition.ToString());
            priceTxt_.GetComponent<Text>().text = printPrice;
        }
        else
        {
            lackTxt_.gameObject.SetActive(false);
            priceTxt_.gameObject.SetActive(false);
        }
    }

    private void SetResearchLevel() {
        if (this.researchLevel_ >= MAX_RESEARCH_LEVEL)
        {
            this.researchLevelTxt_.text = "研究レベルMAX";
            transform.FindChild("MoyashiDetail/ResearchButton").gameObject.SetActive(false);
            transform.FindChild("MoyashiDetail/LevelArrow").gameObject.SetActive(false);
            transform.FindChild("MoyashiDetail/NextLevelBG").gameObject.SetActive(false);
        }
        else
        {
            this.researchLevelTxt_.text = string.Format("研究レベル{0}", this.researchLevel_.ToString());
            // GetNextLevel turns level 1 into 2 and level 2 into MAX.
            this.researchNextLevelTxt_.text = string.Format("研究レベル{0}", GetNextLevel(this.researchLevel_));
        }
    }

	private string GetNextLevel(int currentLevel) {
		// This tests the field, not currentLevel. The only caller passes researchLevel_, so the
		// two always agree.
		if (this.researchLevel_ >= 2)
        {
            return "MAX";
        }
        else
        {
            return (currentLevel + 1).ToString();
		}

	}

    public void OnWatchButton() {
        // SE
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SoundType.SEButton);

        // 遷移先に渡すのはMoyashi.Typeの型
        SingletonMonoBehaviour<SceneManager>.Instance.SelectedMoyashi = this.moyashiType_;
        // The moyashi is marked as browsed by its ID before switching to the watch scene.
        SingletonMonoBehaviour<DataManager>.Instance.UserMoyashies.DoneBrowsedMoyashi(this.moyashiID_);
        SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene("WatchScene");
    }

    /// <summary>
    /// The level is raised by one first, and then the price of the level just reached is passed on;
    /// going from 1 to 2 gives index 2 - 2 = 0, the level 2 price. Encryption is switched off
    /// before the DataManager write and on again after UpdateUserMoney(0) refreshes the money
    /// shown. SetPrice runs after the level change, so the button shows the next price or hides at
    /// MAX.
    /// </summary>
    public void OnResearchLevelUpButton() {
        // There is no money check here, because Update makes the button non-interactable when the
        // player cannot pay.
        if(this.researchLevel_ >= MAX_RESEARCH_LEVEL){
			return;
		}

        // SE
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SoundType.SECoin);

        //研究レベルアップ処理
        this.researchLevel_ = this.researchLevel_ + 1;

        // DBをいじる前に
        SqliteDAO.SetEncryptFlag(false);

        // DB情報を変更
        SingletonMonoBehaviour<DataManager>.Instance.UserMoyashies.ResearchLevelUp(moyashiID_, this.researchLevel_, conditionArr_[researchLevel_ - 2]);

		//Cardの表示を変更
		SetResearchLevel();

        // 所持金情報を画面に反映
        SingletonMonoBehaviour<DataManager>.Instance.UpdateUserMoney(0);
                
        // DBをいじり終わったら暗号化する
        SqliteDAO.SetEncryptFlag(true);
		
		// 値段の変更
		SetPrice();

        // 共通ポップアップで説明文を出す
        string message = string.Empty;
        // Reaching MAX picks a different popup text from DataManager's text table than an ordinary
        // level-up does.
        if(researchLevel_ >= MAX_RESEARCH_LEVEL){
            message = SingletonMonoBehaviour<DataManager>.Instance.Text["levelup_text_2"];
        }else{
            message = SingletonMonoBehaviour<DataManager>.Instance.Text["levelup_text_1"];
        }

        MoyashiUtil.ShowCommonPopup(message);
    }
}
