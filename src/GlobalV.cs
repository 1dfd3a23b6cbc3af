/*
 * Process-wide email state flags, reachable from anywhere through static fields.
 */
namespace HUM232U
{
    public static class GlobalV
    {
        public static class EmailFlag
        {
            public static bool EmailAlarmSentFlag;
            public static bool EmailIntervalSendFlag;
        }
    }
}
