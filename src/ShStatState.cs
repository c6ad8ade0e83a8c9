/*
 * Maps numeric shift state codes to names, so casting a raw code depends on these exact values.
 */
namespace ZenneLia.Spark.Plugin
{
    /// <summary>
    /// Состояния кассовой смены(Смена открыта/Смена закрыта/Истекло 24 часа).
    /// </summary>
    internal enum ShStatState
    {
        ShiftClosed = 0,
        ShiftIsOpen = 1,
        ShiftExceeded = 9
    }
}
