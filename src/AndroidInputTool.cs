/*
 * On Android only, passes oldstr with the number appended (oldstr "ab" and a 5 give "ab5") to the
 * current Unity activity's ShowChatActivity and logs the same text; on other platforms it does
 * nothing.
 */
using UnityEngine;

/// <summary>
/// 安卓快聊助手
/// </summary>
public class AndroidInputTool 
{
    public static void Input(int a, string oldstr = "")
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = up.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ShowChatActivity", oldstr + a.ToString());
                    Debug.LogWarning(oldstr + a.ToString());
                }
            }
        }
    }

}
