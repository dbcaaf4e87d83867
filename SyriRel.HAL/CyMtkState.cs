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

        // Names the test kit page uses.
        CABLE_ATTACHED = CableAttached,
        CONFIGURING = Configuring,
        TESTING = Testing,
        PASSED = Passed,
        PASS = Passed,
        CABLE_DETACHED = CableDetached,
        FAILED = Failed,
        // States of the page's own: a row's first state, and a cable id received.
        CABLE_ID = 6,
        PROGRAMMED = 7,
    }    
}
