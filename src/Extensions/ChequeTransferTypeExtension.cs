/*
 * Translates the front API's ChequeTransferType into the numeric code sent to the register. The
 * seven listed values map to 1 through 7 in the order shown. Any other value, including an
 * undefined cast, falls through to null, so callers can detect a type the register has no code
 * for.
 */
using Resto.Front.Api.Data.Device.Tasks;

namespace ZenneLia.Spark.Plugin.Extensions
{
    internal static class ChequeTransferTypeExtension
    {
        public static uint? MapTransferTypeToRegister( this ChequeTransferType transferType )
        {
            switch( transferType )
            {
                case ChequeTransferType.Income:
                    return 1;

                case ChequeTransferType.Refund:
                    return 2;

                case ChequeTransferType.Payout:
                    return 3;

                case ChequeTransferType.ReturnPayout:
                    return 4;

                case ChequeTransferType.IncomeCorrection:
                    return 5;

                case ChequeTransferType.RefundCorrection:
                    return 6;

                case ChequeTransferType.ReturnPayoutCorrection:
                    return 7;
                default:
                    return null;
            }
        }
    }
}
