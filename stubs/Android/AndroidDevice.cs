// Stand-in for the Android side of the game (UnityPlayer activity): toast, web page, share, WeChat login, splash ad, second ad network, permissions.
using System;

namespace UnityEngine
{
    internal static class AndroidDevice
    {
        static int codeCounter;
        // The device's WeChat user: every login code carries it, as WeChat maps a user to one openid.
        const string WeChatUser = "wxuser1";

        /// <summary>Every AndroidJavaClass/AndroidJavaObject call and static field read lands here.</summary>
        public static object Call(string className, string method, object[] args)
        {
            if (method == "currentActivity") return new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            Console.WriteLine("[android] " + method + (args.Length > 0 ? " " + string.Join(" ", args) : ""));
            switch (method)
            {
                case "WeChatLogin":
                    UnitySendMessage("LoginWindow", "WxLoginWithCode", "code" + (++codeCounter) + Guid.NewGuid().ToString("N").Substring(0, 8) + "_" + WeChatUser);
                    break;
                case "YlbShowVideo":
                    UnitySendMessage("LSMutualManager", "YlbVideoResult", Engine.CloseNextVideoEarly ? "0" : "1");
                    Engine.CloseNextVideoEarly = false;
                    break;
            }
            return null;
        }

        /// <summary>As the device's UnitySendMessage: on the main thread, next frame.</summary>
        static void UnitySendMessage(string objectName, string method, string arg)
        {
            Engine.Post(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go == null) Debug.LogError("UnitySendMessage: no object " + objectName);
                else go.SendMessage(method, arg);
            });
        }
    }
}
