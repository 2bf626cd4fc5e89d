/*
 * Wraps the AnyThink rewarded-video SDK in a lazily created singleton that survives scene loads.
 * loadVideo and showVideo each install a new ATCallbackListener around the caller's callback, so
 * SDK events reach the callback of the latest call. showVideo may instead route the request to
 * LSMutualManager when its item offers a higher ecpm than LSAdManager's toponEcpm. Each close
 * reports the ad, asks LSAdManager to update its average and starts the next load.
 */
using AnyThinkAds.Api;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LSRewardAd : MonoBehaviour
{
    private static LSRewardAd _instance;

    public static LSRewardAd Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("LSRewardAd");
                _instance = go.AddComponent<LSRewardAd>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    public static LSRewardAd GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// Replaced on every load and show, and each replacement is handed to setListener.
    /// </summary>
    private ATCallbackListener callbackListener;

    /// <summary>
    /// The callback gets true on load and on a close after the reward, and false on load or play
    /// failure or a close before it. The same callback may therefore fire more than once for one
    /// request.
    /// </summary>
    private class ATCallbackListener : ATRewardedVideoListener
    {
        private System.Action<bool> callback;
        public ATCallbackListener(System.Action<bool> callback)
        {
            this.callback = callback;
        }

        public void onRewardedVideoAdLoaded(string placementId)
        {
            callback(true);
            Debug.Log("Developer onRewardedVideoAdLoaded------");
        }

        public void onRewardedVideoAdLoadFail(string placementId, string code, string message)
        {
            callback(false);
            Debug.Log("Developer onRewardedVideoAdLoadFail------:code"+code+"--message:"+message);
        }

        public void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayStart------");
            string jsonInfo = JsonMapper.ToJson(callbackInfo);
            Debug.Log("callbackInfo = "+jsonInfo);
        }

        public void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayEnd------");
        }

        public void onRewardedVideoAdPlayFail(string placementId,string code, string message)
        {
            callback(false);
            Debug.Log("Developer onRewardedVideoAdPlayFail------"+"code:"+code+"---message:"+message);
        }

        public void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayClosed------isReward:"+isReward.ToString());
            // A video closed before the reward gives the caller false.
            callback(isReward);
            // Runs after every close, rewarded or not. The broadcast, the price report and the
            // RequestToponAvg update all use this show's callback info.
            Messenger.Broadcast(MessageEventDef.PlayedRewardAndFull.ToString());
            string jsonInfo = JsonMapper.ToJson(callbackInfo);
            MonoBaseMgr<LSAdManager>.Instance().RequestToponAvg(jsonInfo);
            BaseMgr<LSReportManager>.Instance().GameEventKeyReport("video", callbackInfo.adsource_price.ToString() ?? "", (model) => { });
            // The reload swaps in a listener with an empty callback, so later events no longer
            // reach this show's caller.
            LSRewardAd.Instance.loadVideo((res) => { });
        }

        public void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardVideoAdPlayClicked------");
        }

        public void onReward(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onReward------");
        }
    }


    public void loadVideo(System.Action<bool> callback)
    {
        callbackListener = new ATCallbackListener(callback);
        Debug.Log("Developer init video....placementId:" + LSAdManager.placementId_Reward);
        ATRewardedVideo.Instance.setListener(callbackListener);
        Dictionary<string,string> dic = new Dictionary<string, string>();
        // The same fixed UserId and UserExtraData values go with every load request.
        dic.Add("UserId", "test_user_id");
        dic.Add("UserExtraData", "test_user_extra_data");
        ATRewardedVideo.Instance.loadVideoAd(LSAdManager.placementId_Reward, dic);
    }

    public void showVideo(bool common,System.Action<bool> callback)
    {
        if (common)
        {
            // common only controls this hint toast; both branches below run for either value.
            LSMutualManager.Ins.Toast("观看完整视频后即可获得奖励");
        }
        Debug.Log("TOPON ECPM = "+MonoBaseMgr<LSAdManager>.Instance().toponEcpm+"YLB ECPM = " + (LSMutualManager.Ins.itemModel != null ? LSMutualManager.Ins.itemModel.ecpm.ToString() : "null"));
        // The LSMutualManager path wins only when its item exists and toponEcpm is positive and
        // below the item's ecpm. Against an item ecpm of 20, a toponEcpm of 15 picks it, while 0
        // or 30 falls to the ATRewardedVideo branch.
        if(LSMutualManager.Ins.itemModel != null && MonoBaseMgr<LSAdManager>.Instance().toponEcpm > 0 && MonoBaseMgr<LSAdManager>.Instance().toponEcpm < LSMutualManager.Ins.itemModel.ecpm)
        {
            Debug.Log("播放优量宝");
            LSMutualManager.Ins.YlbShowVideo((res)=> {
                callback(res);
            });
        }
        else
        {
            Debug.Log("播放TopOn");
            Debug.Log("Developer show video....");
            //强制视频报点
            BaseMgr<LSReportManager>.Instance().Report("force_video");
            if (ATRewardedVideo.Instance.hasAdReady(LSAdManager.placementId_Reward))
            {
                // The listener is installed just before showAd so this show's events reach this
                // caller.
                callbackListener = new ATCallbackListener(callback);
                ATRewardedVideo.Instance.setListener(callbackListener);
                ATRewardedVideo.Instance.showAd(LSAdManager.placementId_Reward);
            }
            else
            {
                // No ad ready: the caller gets false at once, and a load starts for next time.
                callback(false);
                loadVideo((res) => { });
            }
        }
    }

}
