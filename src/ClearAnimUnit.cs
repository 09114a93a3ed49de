/*
 * Fades an image in at three alpha per second, about a third of a second to full, while _IsPlay is
 * set; otherwise, and on every enable, it stays transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearAnimUnit : MonoBehaviour {
	[SerializeField] bool			_IsPlay	= false;
	Image							_Image;
	// Use this for initialization
	void Awake () {
		_Image		= GetComponent<Image>();
	}
	
	void Start () {
	}
	void Update () {
		Color		col	= _Image.color;
		if(_IsPlay) {
			col.a	= Mathf.Min(col.a + Time.deltaTime * 3.0f, 1.0f);
		} else {
			col.a	= 0.0f;
		}
		_Image.color	= col;
	}
	void UpdateWait() {

	}

	void OnEnable() {
		_IsPlay	= false;
		Color		col	= _Image.color;
		col.a	= 0.0f;
		_Image.color	= col;
	}
}
