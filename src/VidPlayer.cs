/*
 * Plays a video from StreamingAssets on start, building its path from the serialized file name.
 */
using UnityEngine;
using UnityEngine.Video;
using System.IO;

public class VidPlayer : MonoBehaviour
{
    [SerializeField] private string videoFileName;
    
    private void Start(){
        PlayVideo();
    }
    
    public void PlayVideo(){
        VideoPlayer videoPlayer = GetComponent<VideoPlayer>();
        // Nothing plays when no VideoPlayer component is attached.
        if(videoPlayer){
            string videoPath = Path.Combine(Application.streamingAssetsPath, videoFileName);
            Debug.Log(videoPath);
            
            videoPlayer.url = videoPath;
            videoPlayer.Play();
        }
    }
}
