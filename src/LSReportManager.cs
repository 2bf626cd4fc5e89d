/*
 * Sends event and game-data reports to the server, each through NetworkTool.POST with a JSON body
 * built from a dictionary. Report discards both the answer and the error. GameReport and
 * GameEventKeyReport pass the parsed VideoResultModel to the caller's callback. On a failed
 * request they only log, so the callback is never called and a caller waiting on it gets no
 * answer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event reports to the server. Report ignores the answer; GameReport and GameEventKeyReport hand
/// the server's model to the callback on success only.
/// </summary>
public class LSReportManager : BaseMgr<LSReportManager>
{
    //打点上报
    public void Report(string eventName)
    {
        Debug.Log("Report event = " + eventName);
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["event"] = eventName;
        NetworkTool.Instance().POST<BaseModel>(HttpManager.URL_REPORT, dic, (string res, BaseModel model) =>
        {
        }, (string error) =>
        {
        });
    }

    //游戏数据上报  video: 1 看了视频  0 没有
    public void GameReport(string key, string source, int video, Action<VideoResultModel> callback)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["key"] = key;
        dic["source"] = source;
        dic["video"] = video;
        NetworkTool.Instance().POST<VideoResultModel>(HttpManager.URL_GAME_REPORT, dic, (string res, VideoResultModel model) =>
        {
            Debug.Log("URL_GAME_REPORT = " + res);
            // callback is called without a null check, so passing null throws here once the
            // request succeeds.
            callback(model);
        }, (string error) =>
        {
            Debug.Log("URL_GAME_REPORT error = " + error);
        });
    }

    //事件值上报
    public void GameEventKeyReport(string key, string value, Action<VideoResultModel> callback)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["key"] = key;
        dic["value"] = value;
        NetworkTool.Instance().POST<VideoResultModel>(HttpManager.URL_EVENT_KEY_REPORT, dic, (string res, VideoResultModel model) =>
        {
            // Unlike GameReport, the answer text is not logged before the callback runs.
            callback(model);
        }, (string error) =>
        {
            Debug.Log("URL_EVENT_KEY_REPORT error = " + error);
        });
    }
}
