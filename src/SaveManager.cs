/*
 * Holds the persistent settings and per-stage flags and stores them in one fixed-layout binary
 * file. Awake keeps a single instance across scenes, writes defaults through InitData when no file
 * exists, and then loads. Load and Save walk the same offsets: the config block at byte 0, then
 * one record per stage every STAGE_SIZE bytes from byte 256. ClearStage marks a stage cleared,
 * releases the next group of ten once seven of the current group are cleared, saves, and may queue
 * alert popups.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using UTJ.UnityEditorUtils;
using System.Collections.Generic;

/// <summary>
/// セーブデータ管理を行う.
/// </summary>
public class SaveManager : Singleton<SaveManager>
{
	[Button("Save", "セーブ")]public int SaveButton;
    [Button("Load", "ロード")]public int LoadButton;
    [Button("Reset", "リセット")]public int ResetButton;

    /// <summary>
    /// Written into Config.Version only when InitData builds a fresh save.
    /// </summary>
    static long _Version = 1;

    /// <summary>
    /// Bytes reserved for the config block; it writes three bools of one byte each plus an 8-byte
    /// long, so 11 bytes are used and the rest is skipped.
    /// </summary>
    private static readonly int CONFIG_SIZE = 256;
    /// <summary>
    /// Stride between stage records; each record writes 3 bytes, so stage i starts at byte 256 + 16
    /// * i, e.g. entry 3 at 304.
    /// </summary>
    private static readonly int STAGE_SIZE = 16;
    private static readonly int STAGE_MAX = 128;

    [Serializable]
    public class ConfigData
    {
        public bool IsSound = true;
        public bool IsTutorial1 = false;
        public bool IsReview = false;

        public long Version;

        /// <summary>
        /// The write order must match Load exactly, since the file has no field markers.
        /// </summary>
        public void Save(BinaryWriter w)
        {
            w.Write(IsSound);
            w.Write(IsTutorial1);
            w.Write(IsReview);

            w.Write(Version);
        }

        public void Load(BinaryReader r)
        {
            IsSound = r.ReadBoolean();
            IsTutorial1 = r.ReadBoolean();
            IsReview = r.ReadBoolean();

            Version = r.ReadInt64();
        }
    }

    public ConfigData Config;

	[Serializable]
	public class StageData
	{
		public bool IsClear;
		public bool IsReleased;
        public bool IsHint;

		/// <summary>
		/// データ保存.
		/// </summary>
        public void Save(BinaryWriter w)
		{
			w.Write(IsClear);
			w.Write(IsReleased);
            w.Write(IsHint);
		}

		/// <summary>
		/// データ読込.
		/// </summary>
        public void Load(BinaryReader r)
		{
			IsClear = r.ReadBoolean();
			IsReleased = r.ReadBoolean();
            IsHint = r.ReadBoolean();
		}

        /// <summary>
        /// データコピー.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dest"></param>
        public static void Copy(StageData src,ref StageData dest)
        {
            // A new object is assigned to dest, so the caller's reference is replaced and src is
            // never shared with it.
            dest = new StageData();
            dest.IsClear = src.IsClear;
            dest.IsHint = src.IsHint;
            dest.IsReleased = src.IsReleased;
        }
	}
	/// <summary>
	/// Starts filled with nulls; Reset fills every slot with a fresh StageData before Load or
	/// InitData touches it.
	/// </summary>
	public StageData[] Stage = new StageData[STAGE_MAX];

    // Use this for initialization
    void Awake()
    {
		// Only the instance that Singleton resolves survives; a second copy, e.g. from reloading a
		// scene, destroys itself before loading.
		if (Singleton<SaveManager>.Instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);

		// On first run InitData writes defaults, so the FileMode.Open in Load finds a file.
		if (!File.Exists(Define.SAVE_FILE))
		{
			InitData();
		}

		Load();
    }
    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// セーブデータを保存する.
    /// </summary>
    public void Save()
    {
        // OpenOrCreate does not truncate; because the layout is fixed, each save overwrites the
        // same offsets.
        using (var fs = new FileStream(Define.SAVE_FILE, FileMode.OpenOrCreate, FileAccess.Write))
        using (var bw = new BinaryWriter(fs))
        {
            int start = 0;

            Config.Save(bw);
            start += CONFIG_SIZE;
            // Skips to byte 256 so the stage records begin at the same offset whatever size the
            // config actually wrote.
            bw.Seek(start, SeekOrigin.Begin);
            foreach(var it in Stage)
            {
                it.Save(bw);
                start += STAGE_SIZE;
                bw.Seek(start, SeekOrigin.Begin);
            }
        }
    }
    
    /// <summary>
    /// セーブデータを読み込む.
    /// </summary>
    public void Load()
    {
        // Reset runs first so every Stage entry exists before its Load is called.
        Reset();

        using (var fs = new FileStream(Define.SAVE_FILE, FileMode.Open, FileAccess.Read))
        using (var br = new BinaryReader(fs))
        {
            int start = 0;

            Config.Load(br);
            start += CONFIG_SIZE;
            fs.Seek(start, SeekOrigin.Begin);
            foreach (var it in Stage)
            {
                it.Load(br);
                start += STAGE_SIZE;
                fs.Seek(start, SeekOrigin.Begin);
            }
        }
    }

    /// <summary>
    /// データをリセットする.
    /// </summary>
	private void Reset()
	{
        Config = new ConfigData();

		// データのリセット
		Stage = new StageData[STAGE_MAX];
		for (int i = 0; i < STAGE_MAX; ++i)
		{
			Stage[i] = new StageData();
		}
	}

    /// <summary>
    /// データを初期化.
    /// </summary>
    public void InitData()
    {
        Reset();

        Config.Version = SaveManager._Version;

        Config.IsSound = true;

        // Stage numbers index the array directly from 1, so stages 1 to 10 are released and entry
        // 0 keeps its defaults.
        for (int i = 1; i <= 10; ++i)
        {
            Stage[i].IsReleased = true;
        }

        Save();
    }

    /// <summary>
    /// ステージをクリアする.
    /// </summary>
    /// <param name="stage_no"></param>
    public void ClearStage(int stage_no)
    {
        Stage[stage_no].IsClear = true;

        bool isShowPopup = false;
        int count = 0;
        // Worked example: stage_no 13 gives group 1, start 11, end 20, and the check looks at
        // stage 21, the first of the next group.
        int group = (stage_no - 1) / 10;
        int start = group * 10 + 1;
        int end = (group + 1) * 10;

        // 10ステージ新規公開か
        if (!Stage[start + 10].IsReleased)
        {
            // 10ステージ始めならば
            for (int c = start; c <= end; ++c)
            {
                if (Stage[c].IsClear)
                {
                    count += 1;
                }
            }

            // 7つクリア
            if (count >= 7)
            {
                // The range shifts to the next group, e.g. 21 to 30, which is then released.
                start += 10;
                end += 10;

                for (int rel = start; rel <= end; ++rel)
                {
                    Stage[rel].IsReleased = true;
                }
                isShowPopup = true;
                // No popup when the shifted range goes beyond Define.MAX_STAGE.
                if (start > Define.MAX_STAGE || end > Define.MAX_STAGE)
                {
                    isShowPopup = false;
                }
            }
        }
        // Saves before any popup so the release is stored whatever happens next.
        Save();

        if (isShowPopup)
		{
            StartCoroutine(ShowPopup(group,start, end));
		}
    }

    IEnumerator ShowPopup(int group,int start,int end)
    {
        // Groups 0 and 2 show the review prompt, group 1 shows a share alert and waits until it is
        // dismissed, and every group then gets the release alert naming start and end.
        switch (group)
        {
            case 0:
            case 2:
                Plugins.ShowReviewAndPlusOne(Define.TEXT_REVIEW, Define.TEXT_REVIEW_YES, Define.TEXT_REVIEW_NO);
                break;
            case 1:
                Singleton<UIManager>.Instance.ShowAlert(Define.TEXT_RECOMAND_SHARE, "OK");
                while (Singleton<UIManager>.Instance.IsShowAlert)
                {
                    yield return new WaitForEndOfFrame();
                }
                break;
        }

        Singleton<UIManager>.Instance.ShowAlert(string.Format(Define.STAGE_RELEASE, start, end), "OK");
    }
}
