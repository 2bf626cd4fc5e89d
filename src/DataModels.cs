/// <summary>
/// Serializable config rows whose num marks the last game number that each row's tile rates or
/// customer ranges apply to.
/// </summary>
[System.Serializable]
public class DishesRule
{
    public int other;
    public int bottom;
    public int num;
}
[System.Serializable]
public class CustomerRule
{
    public int customerMin;
    public int customerMax;
    public int num;
    public int dishesMin;
    public int dishesMax;
}
