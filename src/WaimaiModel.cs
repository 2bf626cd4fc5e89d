/// <summary>
/// Serializable wrapper holding one WaimaiDetailModel in its waimaiImgUrl field.
/// </summary>
[System.Serializable]
public class WaimaiModel
{
    public WaimaiDetailModel waimaiImgUrl;
}
