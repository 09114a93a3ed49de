/*
 * Forwards each received push notification on Android to a Java helper, passing the current
 * activity and the raw payload string.
 */
using UnityEngine;
using Parse;

/// <summary>
/// 通知受け取る処理
/// </summary>
public class ParsePushReceiver : MonoBehaviour
{
    /// <summary>
    /// 開始処理
    /// </summary>
    void Awake()
    {
        // Subscribing in Awake attaches the handler as soon as this object is created.
        ParsePush.ParsePushNotificationReceived += (sender, args) =>
        {
            AndroidJavaClass pushHelperClass = new AndroidJavaClass("com.parse.ParsePushUnityHelper");
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            pushHelperClass.CallStatic("handleParsePushNotificationReceived", currentActivity, args.StringPayload);
        };
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
    }
}
