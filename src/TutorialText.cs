/*
 * Types a tutorial message into a UI Text at 25 characters per second and tracks taps. Show resets
 * the state and starts the typing. Update advances it each frame and turns on the cursor arrow at
 * the end if Show asked for it. A tap during typing jumps to the full text, and a tap afterwards
 * sets IsTap. Hide clears the text and stops taps from being accepted.
 */
using UnityEngine;

public class TutorialText : MonoBehaviour
{
	public	GameObject	Object;

	UnityEngine.UI.Text	_TextTutorial;

	GameObject	_Arrow;

	bool		_IsEnableTap;						// タップを受け付けるかどうか
	bool		_IsTap;								// タップした時
	string		_Message;							// メッセージ
	float		_Timer;								// タイマー

	bool		_FinishedDisplay;					// 文字表示を終えたかどうか
	bool		_IsArrow;							// 矢印を表示するかどうか

	public bool IsTap
	{
		get{ return _IsTap; }
		set{ _IsTap = value; }
	}

	void Start()
	{
		_TextTutorial = Object.transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>();
		_Arrow = Object.transform.FindChild("cursor").gameObject;
	}

	void Update()
	{
		if(_IsEnableTap && Input.GetMouseButtonUp(0))
		{
			// A tap during typing sets the timer to the message length, so the check below
			// finishes the message on this same frame.
			if(_FinishedDisplay == true)	_IsTap = true;
			else							_Timer = _Message.Length;
		}

		if(_FinishedDisplay == false && _Message != null)
		{
			// Example: 0.2 s after Show the timer is 5, so the first 5 characters are shown.
			_Timer += Time.deltaTime * 25.0f;
			var strLen = (int)_Timer;
			
			if(strLen >= _Message.Length)
			{
				strLen = _Message.Length;
				_FinishedDisplay = true;

				if(_IsArrow)
				{
					_Arrow.SetActive(true);
				}
			}

			var current = _Message.Substring( 0, strLen );

			var lastIndex = current.LastIndexOf("<");
			// When the visible text ends exactly at a "<", the rest of a rich-text tag would
			// otherwise show as raw markup. Instead the timer jumps past the ">" of the following
			// closing tag, so the whole tagged span appears at once.
			if( lastIndex >= 0 && lastIndex == (current.Length - 1) )
			{
				lastIndex = _Message.IndexOf("</", lastIndex + 1);
				lastIndex = _Message.IndexOf(">", lastIndex + 1);
				_Timer = lastIndex + 1;
				current = _Message.Substring( 0, (int)_Timer );
			}

			_TextTutorial.text = current;
		}
	}

	/// <summary>
	/// メッセージを表示する
	/// </summary>
	/// <param name="text">Text.</param>
	public void Show(string text, bool arrow = false)
	{
		Object.SetActive(true);
		_Arrow.SetActive(false);
		_Message = text;
		_TextTutorial.text = "";
		_Timer = 0.0f;
		_IsEnableTap = true;
		_IsTap = false;
		_FinishedDisplay = false;
		_IsArrow = arrow;
	}

	/// <summary>
	/// メッセージを非表示にする
	/// </summary>
	public void Hide()
	{
		_TextTutorial.text = null;
		_IsEnableTap = false;
		_IsTap = false;
		Object.SetActive(false);
		_Arrow.SetActive(false);
		_IsArrow = false;
	}

	/// <summary>
	/// 強制で矢印を表示する
	/// </summary>
	public void SetArrow()
	{
		_Arrow.SetActive(true);
	}

	/// <summary>
	/// フォントサイズ指定
	/// </summary>
	/// <param name="size">Size.</param>
	public void SetFontSize(int size)
	{
		_TextTutorial.text = "";
		_TextTutorial.fontSize = size;
	}

	/// <summary>
	/// メッセージ表示終了するかどうか
	/// </summary>
	public bool IsFinishMessage
	{
		get{ return _FinishedDisplay; }
	}
}
