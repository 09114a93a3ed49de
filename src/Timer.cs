using UnityEngine;

public class Timer : MonoBehaviour {

	// タイマー
	private float _Timer;

	// コールバック
	private System.Action _Callback;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Counts down by frame time, so the callback fires on the first frame the remaining time
		// reaches zero or below; a sec of 0 fires on the first Update.
		_Timer -= Time.deltaTime;
		if(_Timer <= 0.0f)
		{
			_Callback();
			// The whole host object is destroyed, so each Timer fires exactly once and cleans up
			// the GameObject made by Utility.SetTimer.
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// タイマーをセットする
	/// </summary>
	/// <param name="sec">Sec.</param>
	/// <param name="cb">Cb.</param>
	public void Set(float sec, System.Action cb)
	{
		_Timer = sec;
		_Callback = cb;
	}
}
