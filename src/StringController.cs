/// <summary>
/// Thin wrapper that passes the format and its arguments straight to string.Format.
/// </summary>
public static class StringController
{
    public static string Format(string format, params object[] args)
    {
        return string.Format(format, args);
    }
}
