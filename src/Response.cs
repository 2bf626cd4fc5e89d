/// <summary>
/// The server's envelope: code 200 means success, data holds the payload.
/// </summary>
[System.Serializable]
public class Response<T>
{
    public int code;
    public string message;
    public T data;
}
