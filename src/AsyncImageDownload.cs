/*
 * Sets a UI Image's sprite from a URL, downloading the texture on a coroutine the first time and
 * reusing the cached sprite for later calls with the same URL. The singleton's object is created
 * on first use and kept across scene loads, so the cache lasts the whole run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Lazily created singleton that survives scene loads. Downloads an image once per URL and
/// keeps its sprite.
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    private static AsyncImageDownload _instance;

    public static AsyncImageDownload Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("AsyncImageDownload");
                _instance = go.AddComponent<AsyncImageDownload>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    private Dictionary<string, Sprite> spriteDic = new Dictionary<string, Sprite>();

    public void SetAsyncImage(string url, Image image)
    {
        // Two calls for one URL before the first download ends both start a download, and the
        // later one overwrites the cache entry.
        if (spriteDic.ContainsKey(url))
        {
            image.sprite = spriteDic[url];
            return;
        }
        StartCoroutine(DownloadImage(url, image));
    }

    IEnumerator DownloadImage(string url, Image image)
    {
        using (UnityWebRequest request = UnityWebRequestTexture.GetTexture(url))
        {
            yield return request.SendWebRequest();
            // A failed download caches nothing, so the next call for that URL tries again.
            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("图片下载失败 " + url + " error = " + request.error);
                yield break;
            }
            Texture2D texture = DownloadHandlerTexture.GetContent(request);
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            spriteDic[url] = sprite;
            // The image may have gone with its pop-up while the download ran.
            if (image != null)
            {
                image.sprite = sprite;
            }
        }
    }
}
