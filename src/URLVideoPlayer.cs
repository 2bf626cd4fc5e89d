/*
 * Shows a VideoPlayer's output in a RawImage on the same GameObject by copying the player's
 * current texture into the image every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class URLVideoPlayer : MonoBehaviour
{
    private RawImage rawImage;
    private VideoPlayer videoPlayer;

    void Start()
    {
        //获取自己的组件
        rawImage = GetComponent<RawImage>();
        //获取视频播放组件
        videoPlayer = GetComponent<VideoPlayer>();
    }

    void Update()
    {
        //将视频播放贴图赋值
        rawImage.texture = videoPlayer.texture;
    }
}
