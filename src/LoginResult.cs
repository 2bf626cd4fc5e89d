/// <summary>
/// Answer of the game login: the token sent with every later request and the user id.
/// </summary>
[System.Serializable]
public class LoginResult
{
    public string token;
    public int uid;
}
