namespace Net.Protocol
{
    /// <summary>
    /// Request codes carried by AdvancedResult that SystemConstants does not hold. The number is on
    /// the wire, so it must not change; it lies past SystemConstants' request codes (0 to 40).
    /// </summary>
    public static class AdvancedRequest
    {
        public const int USER_VALIDATE = 41;
    }
}
