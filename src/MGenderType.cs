/// <summary>
/// Gender of a character and of its gear; the names are the folders of the gender's resources
/// </summary>
public enum MGenderType
{
    Female = 0,
    Male = 1,
    Unknown = 2
}
