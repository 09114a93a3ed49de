using UnityEngine;

/// <summary>
/// 床板.
/// </summary>
public class Floor : MonoBehaviour {
	public GameObject	Upper;		///< 上部
	public GameObject 	Lower;		///< 下部

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update() {
	}

	/// <summary>
	/// Puts the parts.
	/// </summary>
	public void OnPutParts(bool put) {
		// Upper is optional; when a part is placed, the top is hidden.
		if( Upper != null ) {
			Upper.SetActive(!put);
		}
	}
}
