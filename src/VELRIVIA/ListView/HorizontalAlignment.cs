/*
 * Two alignment values; Left is 0 and therefore the default.
 */
namespace VELRIVIA.ListView
{
    public enum HorizontalAlignment
    {
        Left,
        Right
    }
}
