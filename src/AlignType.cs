/// <summary>
/// Horizontal alignment choice in declared order, so LEFT is 0, CENTER 1 and RIGHT 2.
/// </summary>
public enum AlignType {
    LEFT,
    CENTER,
    RIGHT
}
