/// <summary>
/// Gender options numbered from one, so the default zero matches neither.
/// </summary>
public enum Gender
{
    Male = 1,
    Female = 2,
}
