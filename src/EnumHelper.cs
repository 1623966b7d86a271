/*
 * Extension helpers: HasFlag reports whether two enum values share any bit after casting both to
 * int, and ParseGender maps a case-insensitive string to MGenderType.
 */
using System;
// ReSharper disable once CheckNamespace
public static class EnumHelper
{
    public static bool HasFlag(this Enum self, Enum flag)
    {
        var v1 = (int)(object)self;
        var v2 = (int)(object)flag;
        // Any shared bit counts, so a flag made of several bits matches when only one of them is
        // set.
        return (v1 & v2) != 0;
    }

    public static MGenderType ParseGender(string value)
    {
        switch (value.ToLower())
        {
            case "male":
                {
                    return MGenderType.Male;
                }
            case "female":
                {
                    return MGenderType.Female;
                }
            default:
                {
                    return MGenderType.Unknown;
                }
        }
    }
}
