/// <summary>
/// Shared values that the texture switchers read: 1, 2 or 3 picks the texture shown.
/// </summary>
public static class Variable
{
    public static int Three;
    public static int Four;
    public static int Five;
}
