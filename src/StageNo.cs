/*
 * Shows the current stage number in the label, formatted with Define.STAGE_NO.
 */
using UnityEngine;

using UnityEngine.UI;

public class StageNo : MonoBehaviour
{
	public Text TextStageNo;

	void Start ()
	{
		TextStageNo.text = string.Format( Define.STAGE_NO, Singleton< StageManager >.Instance.StageNo );
	}

	void Update ()
	{
	}
}
