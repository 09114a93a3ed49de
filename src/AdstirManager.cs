/*
 * Persistent singleton that sets up the video reward SDK for one spot, tracks whether a video is
 * loaded, and forwards each SDK event to Obj by SendMessage. Load requests a video only when none
 * is loaded. Show plays only when one is loaded and turns interstitials off; OnClose clears the
 * flag, requests the next video and turns interstitials back on.
 */
using UnityEngine;

public class AdstirManager : Singleton<AdstirManager> {
	public GameObject			Obj { get; set; }
	public bool					IsLoad { get { return _IsLoad; } }


	private bool				_IsLoad;


	void		Awake			() {
		// A second copy destroys itself, so the callbacks stay bound to one instance that survives
		// scene loads.
		if(Instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);

		AdstirVideoReward.SetMediaUserID ("player@mail.example");
		AdstirVideoReward.Init (Define.ADSTIR_MEDIA_ID, new int[]{ Define.ADSTIR_SPOT } );
		
		AdstirVideoReward.OnLoad				= OnLoad;
		AdstirVideoReward.OnFailToLoad			= OnFailToLoad;
		AdstirVideoReward.OnComplete			= OnComplete;
		AdstirVideoReward.OnCancel				= OnCancel;
		AdstirVideoReward.OnClose				= OnClose;
		AdstirVideoReward.OnStart				= OnStart;
	}
	void		Start			() {}
	void		Update			() {}

	public void	Load			() {
		if(!_IsLoad) {
			AdstirVideoReward.Load (Define.ADSTIR_SPOT);
		}
	}
	public void	Show			() {
		if(_IsLoad) {
			AdInterstitial.IsDisable	= true;
			AdstirVideoReward.Show (Define.ADSTIR_SPOT);
		}
	}

	void		OnStart			(int spot) {
		Debug.Log ("Adstir OnStart.");
		if(Obj != null) {
			Obj.SendMessage("CB_Start");
		}
	}
	void		OnLoad			(int spot) {
		Debug.Log("Adstir OnLoad.");
		_IsLoad	= true;

		if(Obj != null) {
			Obj.SendMessage("CB_Load");
		}
	}
	void		OnFailToLoad	(int spot) {
		Debug.Log("Adstir OnFailToLoad.");
		_IsLoad	= false;

		if(Obj != null) {
			Obj.SendMessage("CB_FailToLoad");
		}
	}
	void		OnComplete		(int spot) {
		Debug.Log("Adstir OnComplete.");
		_IsLoad	= false;

		if(Obj != null) {
			Obj.SendMessage("CB_Complete");
		}
	}
	void		OnCancel		(int spot) {
		Debug.Log("Adstir OnCancel.");
		_IsLoad	= false;

		if(Obj != null) {
			Obj.SendMessage("CB_Cancel");
		}
	}
	void		OnClose			(int spot) {
		Debug.Log("Adstir OnClose.");
		// The flag is cleared first so that the Load call below actually sends a request.
		_IsLoad	= false;
		Load();
		if(Obj != null) {
			Obj.SendMessage("CB_Close");
		}
		AdInterstitial.IsDisable	= false;
	}
}
