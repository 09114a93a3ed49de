using UnityEngine;

public class TextureAnimation : MonoBehaviour {
	private float _Time;
	private MeshRenderer _Mesh;

	public float Speed = 1f;
	// Use this for initialization
	void Start () {
		_Mesh = GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		_Time += Time.deltaTime * Speed;
		var Offset = new Vector2(0f, _Time);
		// Reading material gives this renderer its own copy, so shared renderers don't scroll.
		_Mesh.material.SetTextureOffset("_MainTex", Offset);
	}
}
