/*
 * Startup scene that sets a 30 fps target, starts the tracking SDKs, creates the thumbnail
 * directory if it is missing, then loads the top scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 起動シーン処理
/// </summary>
public class Init : MonoBehaviour
{
    /// <summary>
    /// 開始処理
    /// </summary>
	void Start()
    {
        Application.targetFrameRate = 30;

        Partytrack.start(Define.PARTY_TRACK_ID, Define.PARTY_TRACK_KEY);

        IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();

        // ディレクトリがなければ作る
        if (!System.IO.Directory.Exists(Define.DIC_THUMBNAIL))
        {
            System.IO.Directory.CreateDirectory(Define.DIC_THUMBNAIL);
        }
    }

	void Update()
    {
        // Update first runs after Start has finished, so setup is complete before the top scene
        // loads.
        SceneManager.LoadScene("top");
    }
}
