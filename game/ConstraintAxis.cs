/// <summary>
/// Constraint axis.
/// </summary>
public enum ConstraintAxis
{
    /// <summary>
    /// Declaration order gives X the underlying value 0, Y 1, Z 2.
    /// </summary>
    X,
    Y,
    Z
}
