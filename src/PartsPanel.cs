/*
 * Mirrors the count that PanelManager holds for one panel index, shows a cursor while that index
 * is selected, and turns touch events into selecting or cancelling it. Each frame Update re-reads
 * the count and follows PanelManager.IndexSelected, and OnGUI keeps the cursor in step with
 * _IsSelected. The touch handlers go through OnTouchPanel, which cancels any other selection
 * before asking PanelManager to select this index. During a tutorial only the panel named by the
 * current TapPanel step reacts.
 */
using UnityEngine;

public class PartsPanel : MonoBehaviour
{
    private int  _Index = 0;
    private bool _Enable = false;
    /// <summary>
    /// True only while the panel's count is above zero; every handler returns early while it is
    /// false, so empty panels ignore touches.
    /// </summary>
    private bool _IsUpdate = false;
    private UnityEngine.UI.Text _Num = null;
    private bool _IsSelected = false;
    private UnityEngine.UI.Image _Image = null;
    private GameObject _Cursor = null;
    /// <summary>
    /// Set by OnTouchDown and cleared on release or pointer exit; a release cancels only when the
    /// press also started on this panel.
    /// </summary>
    private bool _IsTouchDown = false;

    private void Start()
    {
        _Num     = transform.FindChild("num").GetComponent<UnityEngine.UI.Text>();
        _Image   = transform.FindChild("mesh").GetComponent<UnityEngine.UI.Image>();
        _Cursor  = transform.FindChild("cursor").gameObject;
        // パネル名からインデックスを整数化
        _Index = int.Parse(gameObject.name.Substring("Panel".Length));

        // _Index has already been read from the object name after the Panel prefix, so Panel3
        // reads slot 3; int.Parse throws if the rest of the name is not a number.
        UpdatePanelInfo();
    }

    private void Update()
    {
        UpdatePanelInfo();

        // 更新されていなければ、処理を終了する.
        if (!_IsUpdate)
            return;

        // パネルが選択されたら、処理を一度だけ行う.
        var panel = Singleton<PanelManager>.Instance;
        // The selection can change elsewhere through PanelManager, so this compares against its
        // IndexSelected rather than relying on local state.
        if (_Index == panel.IndexSelected)
        {
            if (!_IsSelected)
            {
                OnTouchPanel();
            }
        }
        else
        {
            // Another index took the selection, so this panel drops its flag and hides its cursor
            // without calling OnCancel.
            if (_IsSelected)
            {
                _IsSelected = false;
                _Cursor.SetActive(false);
            }
        }
    }

    public void OnGUI()
    {
        // 更新されていなければ、処理を終了する.
        if (!_IsUpdate)
            return;

        if (_Cursor.activeSelf != _IsSelected)
        {
            _Cursor.SetActive(_IsSelected);
        }
    }

    /// <summary>
    /// パネルに関する更新を行う.
    /// </summary>
    public void UpdatePanelInfo()
    {
        int num = Singleton<PanelManager>.Instance.Panel[_Index].num;
        if (num > 0)
        {
            _Num.text = num.ToString();
            _IsUpdate = true;
            _Enable = true;
            // Full opacity only while GameManager.IsAction is false; during an action a non-empty
            // panel is drawn at half alpha.
            SetPanelImageAlpha(!Singleton<GameManager>.Instance.IsAction);
        }
        else
        {
            // An empty panel is also deselected and its cursor hidden, so it cannot keep the
            // selection after its count drops to zero.
            _Enable = false;
            _Num.text = string.Empty;
            _IsUpdate = false;
            _Cursor.SetActive(false);
            _IsSelected = false;
            SetPanelImageAlpha(false);
        }
    }

    /// <summary>
    /// パネルがタッチされた時の処理.
    /// </summary>
    private void OnTouchPanel()
    {
        // 更新されていなければ、処理を終了する.
        if (!_IsUpdate)
            return;

        var param = Singleton<PanelManager>.Instance.Panel[_Index];
        // Blocks a second selection and a count that fell to zero since the last refresh.
        if (!_IsSelected && _Enable && param.num > 0)
        {
            // 選択されているパネルを取り消す.
            Singleton<PanelManager>.Instance.OnCancel();

            // 対象のパネルを選択する.
            _IsSelected = true;
            // _IsSelected is set before OnPanel so that Update does not select again next frame;
            // the second callback clears the flag, and both refresh the display.
            Singleton<PanelManager>.Instance.OnPanel(_Index, () =>
                                                             {
                                                                 UpdatePanelInfo();
                                                             },
                                                             () =>
                                                             {
                                                                 _IsSelected = false;
                                                                 UpdatePanelInfo();
                                                             });
            // チュートリアル判定
            if (IsTutorialTarget())
            {
                Singleton<TutorialManager>.Instance.IsEndAction = true;
            }
        }
    }
    
    /// <summary>
    /// 対象のパネルかどうかを取得する.
    /// </summary>
    private bool IsTutorialTarget()
    {
        if (Singleton<TutorialManager>.Instance.IsTutorial)
        {
            if (Singleton<TutorialManager>.Instance.CurrentCmd == TutorialCommand.Cmd.TapPanel)
            {
                int param = (int)Singleton<TutorialManager>.Instance.CurrentParam;
                // CurrentParam is cast to int and compared with the panel index, e.g. a TapPanel
                // step whose param is 2 accepts only Panel2.
                if (_Index == param)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void OnTouchRelease()
    {
        // 更新されていなければ、処理を終了する.
        if (!_IsUpdate)
            return;

        if (Singleton<TutorialManager>.Instance.IsTutorial)
        {
            if (!IsTutorialTarget())
            {
                return;
            }
        }

        // A press and release on an already selected panel toggles it off; otherwise the release
        // selects it and plays the select sound, which plays even when OnTouchPanel declines.
        if (_IsSelected && _IsTouchDown)
        {
            // パネルを取消.
            _IsSelected = false;
            Singleton<PanelManager>.Instance.OnCancel();
        }
        else
        {
            OnTouchPanel();

            Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.SelectObject);
        }
        _IsTouchDown = false;
    }

    public void OnTouchDown()
    {
        // 更新されていなければ、処理を終了する.
        if (!_IsUpdate)
            return;

        if (Singleton<TutorialManager>.Instance.IsTutorial)
        {
            if (!IsTutorialTarget())
            {
                return;
            }
        }

        _IsTouchDown = true;
    }

    public void OnPointerExit()
    {
        // 更新されていなければ、処理を終了する.
        if (!_IsUpdate)
            return;

        if (Singleton<TutorialManager>.Instance.IsTutorial)
        {
            if (!IsTutorialTarget())
            {
                return;
            }
        }

        // A press that started here and then leaves the panel selects it, as a release would.
        if (_IsTouchDown)
        {
            OnTouchPanel();

            Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.SelectObject);
        }
        _IsTouchDown = false;
    }

	/// <summary>
	/// パネル画像のアルファ値を設定する.
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	private void SetPanelImageAlpha(bool active)
	{
		if (_Image == null) {
			return;
		}

		// Only the alpha changes, to 1 or 0.5; the colour's RGB is kept.
		var c = _Image.color;
		if (active) {
			c.a = 1f;
		} else {
			c.a = 0.5f;
		}
		_Image.color = c;
	}
}
