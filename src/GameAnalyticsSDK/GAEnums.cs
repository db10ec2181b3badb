/*
 * Enumerations used with GameAnalytics calls, such as GAProgressionStatus.Complete in
 * devMenuScript.ClickBackHome. Every member has an explicit value, so reordering members keeps
 * their numbers.
 */
namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Debug = 1,
        Info = 2,
        Warning = 3,
        Error = 4,
        Critical = 5
    }

    public enum GAGender
    {
        Male = 1,
        Female = 2
    }

    public enum GAPlatform
    {
        None = 0,
        iOS = 1,
        Android = 2
    }

    public enum GAPlatformSignUp
    {
        /// <summary>
        /// Unlike the other enums, this one starts at 0.
        /// </summary>
        iOS = 0,
        Android = 1
    }

    public enum GAProgressionStatus
    {
        Start = 1,
        Complete = 2,
        Fail = 3
    }

    public enum GAResourceFlowType
    {
        Source = 1,
        Sink = 2
    }
}
