namespace SyriRel.HAL
{
    /// <summary>
    /// Enum defining different MTK states
    /// </summary>
    public enum CyMtkState
    {
        CableAttached = 0,
        Configuring = 1,
        Testing = 2,
        Passed = 3,
        CableDetached = 4,
        Failed = 5,
    }    
}
