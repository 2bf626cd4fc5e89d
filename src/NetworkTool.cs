/*
 * Builds UnityWebRequests for the game server and runs each one in a coroutine on this manager.
 * GET puts the dictionary in the query string and POST serialises it to a JSON body. PostBodyJson
 * sends a body made by the caller, with the dictionary as the query. GETURL hands back raw text
 * without reading the envelope. Send and SendText add the headers just before sending and dispose
 * the request when the coroutine ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Requests to the game server. Every request carries the headers token, uid, imei and pkg; the
/// answer is the envelope Response&lt;T&gt;. ok gets the text and data when code is 200, fail gets
/// the server's text otherwise, or the transport error when the server did not answer. Callbacks
/// run in the coroutine, on the main thread.
/// </summary>
public class NetworkTool : MonoBaseMgr<NetworkTool>
{
    public void GET<T>(string url, Dictionary<string, object> query, Action<string, T> ok, Action<string> fail)
    {
        UnityWebRequest request = UnityWebRequest.Get(url + QueryString(url, query));
        StartCoroutine(Send(request, ok, fail));
    }

    public void POST<T>(string url, Dictionary<string, object> query, Action<string, T> ok, Action<string> fail)
    {
        // A null dictionary still sends an empty JSON object, so the server always gets a body.
        string body = query != null ? JsonMapper.ToJson(query) : "{}";
        StartCoroutine(Send(JsonRequest(url, body), ok, fail));
    }

    public void PostBodyJson<T>(string url, Dictionary<string, object> query, string body, Action<string, T> ok, Action<string> fail)
    {
        // The dictionary goes into the URL, not the body, and body must already be JSON text,
        // since the Content-Type header says so.
        StartCoroutine(Send(JsonRequest(url + QueryString(url, query), body), ok, fail));
    }

    /// <summary>
    /// 普通文本请求，不解析返回结构
    /// </summary>
    public void GETURL(string url, Dictionary<string, object> query, Action<string> ok, Action<string> fail)
    {
        UnityWebRequest request = UnityWebRequest.Get(url + QueryString(url, query));
        StartCoroutine(SendText(request, ok, fail));
    }

    private UnityWebRequest JsonRequest(string url, string body)
    {
        // A request made with only a method has no handlers, so both are set here; Send reads
        // downloadHandler.text and needs the buffer.
        UnityWebRequest request = new UnityWebRequest(url, "POST");
        request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body));
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        return request;
    }

    private string QueryString(string url, Dictionary<string, object> query)
    {
        if (query == null || query.Count == 0)
        {
            return "";
        }
        StringBuilder sb = new StringBuilder();
        foreach (var item in query)
        {
            // The first pair starts with '?', or with '&' when url already has a query; every
            // later pair uses '&'. For example, url "a?x=1" with {p:2, q:null} gives "&p=2&q=",
            // and the request goes to "a?x=1&p=2&q=".
            sb.Append(sb.Length == 0 ? (url.Contains("?") ? "&" : "?") : "&");
            sb.Append(item.Key).Append("=").Append(Uri.EscapeDataString(item.Value != null ? item.Value.ToString() : ""));
        }
        return sb.ToString();
    }

    private void SetHeaders(UnityWebRequest request)
    {
        // Null or empty values are left out rather than sent as empty headers, so while token or
        // uid is unset the request goes without them.
        SetHeader(request, "token", AppConfig.Instance.token);
        SetHeader(request, "uid", AppConfig.Instance.uid);
        SetHeader(request, "imei", Constant.Instance.imei);
        SetHeader(request, "pkg", Constant.Instance.Pkg);
    }

    private void SetHeader(UnityWebRequest request, string name, string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            request.SetRequestHeader(name, value);
        }
    }

    private IEnumerator Send<T>(UnityWebRequest request, Action<string, T> ok, Action<string> fail)
    {
        using (request)
        {
            SetHeaders(request);
            yield return request.SendWebRequest();

            string text = request.downloadHandler.text;
            // A failed request that still has a body falls through to parsing, so the server's own
            // error text reaches fail; request.error is passed only when there is no body.
            if (request.result != UnityWebRequest.Result.Success && string.IsNullOrEmpty(text))
            {
                Debug.Log("请求失败 " + request.url + " error = " + request.error);
                fail(request.error);
                yield break;
            }
            Response<T> response = null;
            try
            {
                // Text that does not parse into the envelope leaves response null and ends in fail
                // with the raw text.
                response = JsonMapper.ToObject<Response<T>>(text);
            }
            catch (Exception e)
            {
                Debug.Log("解析失败 " + request.url + " " + e.Message);
            }
            // An HTTP success whose envelope code is not 200 also goes to fail.
            if (response != null && response.code == 200)
            {
                ok(text, response.data);
            }
            else
            {
                fail(text);
            }
        }
    }

    private IEnumerator SendText(UnityWebRequest request, Action<string> ok, Action<string> fail)
    {
        using (request)
        {
            SetHeaders(request);
            yield return request.SendWebRequest();

            // Unlike Send, any result other than success goes to fail with request.error, even
            // when the server sent a body.
            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("请求失败 " + request.url + " error = " + request.error);
                fail(request.error);
                yield break;
            }
            ok(request.downloadHandler.text);
        }
    }
}
