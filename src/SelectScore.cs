/*
 * Shows the play count and clear rate of stage No, read from StageDatabase when it exists;
 * otherwise the texts keep the prefab's contents.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectScore : MonoBehaviour {

    public int No
    {
        get;
        set;
    }

    private Text _TextCount = null;
    private Text _TextClear = null;

    // Use this for initialization
    void Awake () {

        // Found in Awake so the text references exist before Start, which runs after SelectScene
        // has set No.
        _TextCount = transform.FindChild("TextCount").GetComponent<Text>();
        _TextClear = transform.FindChild("TextClear").GetComponent<Text>();
    }

    void Start()
    {
        if (Singleton<StageDatabase>.Instance != null)
        {

            _TextCount.text = string.Format("{0}人", Singleton<StageDatabase>.Instance.GetPlayTotal(No));
            // One decimal place, e.g. 12.34 shows as 12.3%.
            _TextClear.text = string.Format("{0:f1}%", Singleton<StageDatabase>.Instance.GetClearRate(No));
        }
    }

    // Update is called once per frame
    void Update () {
    }
}
