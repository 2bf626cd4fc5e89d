/// <summary>
/// Empty model for requests whose data is not read.
/// </summary>
[System.Serializable]
public class BaseModel
{
}
