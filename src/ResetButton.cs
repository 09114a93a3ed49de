using UnityEngine;

public class ResetButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnTap()
    {
        // Stage state is reset before the panels so the panels rebuild from the fresh stage.
        Singleton<StageManager>.Instance.ResetStage();
        Singleton<PanelManager>.Instance.Reset();

        Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
    }
}
