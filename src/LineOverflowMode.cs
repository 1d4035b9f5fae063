/// <summary>
/// Ways to handle line overflow: round, shrink, or extend, with Round as the default zero.
/// </summary>
public enum LineOverflowMode
{
    Round,
    Shrink,
    Extend,
}
