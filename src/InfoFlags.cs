using Net.Protocol;

/// <summary>
/// InfoFromClient flags of the free-chips (ads bonus) requests
/// </summary>
public enum InfoFlags
{
    // asks for the ads bonus state: the answer carries AdsBonusId and AdsBonusSecondsLeft
    IF_Bonuses = (int)InfoFromClientFlags.CanGetAdsBonus,
    IF_AdsBonus = (int)InfoFromClientFlags.AcquireAdsBonus,
    IF_AdsBonusX2 = (int)InfoFromClientFlags.AcquireAdsBonusX2
}
