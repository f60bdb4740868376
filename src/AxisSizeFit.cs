/// <summary>
/// Selects the axes a size is fitted along: X only, Y only, both (XY), or None.
/// </summary>
public enum AxisSizeFit { X, Y, XY, None }
