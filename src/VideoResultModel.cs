/// <summary>
/// Serializable holder for a single message string from a response.
/// </summary>
[System.Serializable]
public class VideoResultModel
{
    public string msg;
}
