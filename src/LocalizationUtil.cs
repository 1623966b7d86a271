/// <summary>
/// Extension shortcuts that translate a string used as a key, optionally formatting it with
/// arguments.
/// </summary>
public static class LocalizationUtil
{
    public static string Tr(this string self)
    {
        return Localization.Get(self);
    }

    public static string Tr(this string self, params object[] args)
    {
        return string.Format(Localization.Get(self), args);
    }
}
