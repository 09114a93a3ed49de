/*
 * Fits the camera viewport to the design aspect ratio once at startup, pillarboxing or
 * letterboxing with a centered rect on black, then removes itself.
 */
using UnityEngine;

public class Aspect : MonoBehaviour {
	void Awake() {
		Camera	cam = gameObject.GetComponent<Camera> ();
		cam.backgroundColor	= Color.black;

		float		base_sx		= Define.BASE_SCREEN_HEIGHT / Define.BASE_SCREEN_WIDTH;
		float		cur_sx		= (float)Resolution.height / (float)Resolution.width;
		float		new_rate;
		if (base_sx > cur_sx) {
			new_rate		= cur_sx / base_sx;
			cam.rect		= new Rect (( 1.0f - new_rate) * 0.5f, 0f, new_rate, 1);
		} else {
			new_rate		= base_sx / cur_sx;
			cam.rect		= new Rect (0, (1.0f - new_rate) * 0.5f, 1, new_rate);
		}

		Destroy (this);
	}
}
