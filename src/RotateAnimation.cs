using UnityEngine;

public class RotateAnimation : MonoBehaviour {

    /// <summary>
    /// 回転速度.
    /// </summary>
    public float Speed;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Speed is seconds per full turn, for example 2 gives 180 degrees per second; zero gives
        // infinity.
        float speed = 1f / Speed;
        transform.rotation *= Quaternion.AngleAxis(speed * 360f * Time.deltaTime, Vector3.up);
	}
}
