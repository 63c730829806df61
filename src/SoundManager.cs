/*
 * SoundVolume holds the user's sound levels and mute flag. SoundManager, a persistent singleton,
 * adds one looping BGM source plus 16 SE and 16 voice sources to its object, then copies the
 * levels and mute into them every frame. Start loads the BGM and SE levels from user params and
 * starts the main BGM.
 */
using UnityEngine;

[System.Serializable]
public class SoundVolume
{
	public float BGM;
	public float Voice;
	public float SE;
	public bool Mute;

	public SoundVolume(){
	}

	public void Init ()
	{
		// Zeroes all levels and unmutes.
		BGM = 0f;
		Voice = 0f;
		SE = 0f;
		Mute = false;
	}
}

// timing.mdで説明している特性個所です

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{

	private const string SQL_SE_VOLUME = "se_volume";
	private const string SQL_BGM_VOLUME = "bgm_volume";

	protected static SoundManager instance;
	public SoundVolume volume = new SoundVolume ();

	private AudioSource BGMsource;
	public AudioClip[] BGM;
	
	/// <summary>
	/// Sixteen sources means at most 16 sound effects overlap; PlaySE drops any beyond that.
	/// </summary>
	private AudioSource[] SEsources = new AudioSource[16];
	public AudioClip[] SE;
	
	private AudioSource[] VoiceSources = new AudioSource[16];
	public AudioClip[] Voice;
	
	//
	// Awake
	//
	void Awake ()
	{
		if (this != SingletonMonoBehaviour<SoundManager>.Instance) { 
			Destroy(this.gameObject); 
			return;
		}
		
		DontDestroyOnLoad(this.gameObject);
		
		BGMsource = gameObject.AddComponent<AudioSource> ();
		BGMsource.loop = true;

		for (int i=0; i<SEsources.Length; i++) {
			SEsources [i] = gameObject.AddComponent<AudioSource> ();
		}
		
		for (int i=0; i<VoiceSources.Length; i++) {
			VoiceSources [i] = gameObject.AddComponent<AudioSource> ();
		}
		
		// Sources start silent until the first Update copies the real levels in.
		BGMsource.volume = 0f;
		
		foreach (var item in SEsources) {
			item.volume = 0f;
		}
		
		foreach (var item in VoiceSources) {
			item.volume = 0f;
		}
	}
	
	//
	// Update
	//
	void Update ()
	{
		BGMsource.mute = volume.Mute;
		
		foreach (var item in SEsources) {
			item.mute = volume.Mute;
		}
		
		foreach (var item in VoiceSources) {
			item.mute = volume.Mute;
		}


		// BGM plays at half the stored level; a level of 0.8 gives 0.4.
		BGMsource.volume = volume.BGM*0.5f;
		
		foreach (var item in SEsources) {
			item.volume = volume.SE;
		}
		
		foreach (var item in VoiceSources) {
			item.volume = volume.Voice;
		}
	}
	
	public void PlayBGM (SoundType soundType)
	{
		int type = (int)soundType;
		// Out-of-range types are ignored.
		if (0 > type || BGM.Length <= type)
			return;
		
		// If the same clip is already assigned, the track is not restarted, so repeated calls
		// across scenes keep it playing.
		if (BGMsource.clip == BGM [type])
			return;
		
		BGMsource.Stop ();
		BGMsource.clip = BGM [type];
		BGMsource.Play ();
	}
	
	public void StopBGM ()
	{
		BGMsource.Stop ();
		// Clearing the clip lets the next PlayBGM of the same track pass the same-clip check and
		// start again.
		BGMsource.clip = null;
	}
	
	public void PlaySE (SoundType soundType)
	{
		int type = (int)soundType;
		if (0 > type || SE.Length <= type)
			return;
		
		foreach (var item in SEsources) {
			// Takes the first idle source.
			if (!item.isPlaying) {
				item.clip = SE [type];
				item.Play ();
				return;
			}
		}
		
		return; //全て使用中の場合は再生しない
	}
	
	public void StopSE ()
	{
		foreach (var item in SEsources) {
			item.Stop ();
			item.clip = null;
		}
	}

	public void PlayVoice (int index)
	{
		if (0 > index || Voice.Length <= index)
			return;
		
		foreach (var item in VoiceSources) {
			if (!item.isPlaying) {
				item.clip = Voice [index];
				item.Play ();
				return;
			}
		}
		
		return; //全て使用中の場合は再生しない
	}
	
	public void StopVoice ()
	{
		foreach (var item in VoiceSources) {
			item.Stop ();
			item.clip = null;
		}
	}

	public void Start() {

		SqliteDAO.SetEncryptFlag (false);
		// Needs DataManager's UserParams, which DataManager creates in its Awake; the voice level
		// is not loaded here.
		this.volume.BGM = SingletonMonoBehaviour<DataManager>.Instance.UserParams.GetUserParamForFloat(SQL_BGM_VOLUME);
		this.volume.SE= SingletonMonoBehaviour<DataManager>.Instance.UserParams.GetUserParamForFloat(SQL_SE_VOLUME);
		SqliteDAO.SetEncryptFlag (true);

		this.PlayBGM (SoundType.MainBGM);
	}
}
