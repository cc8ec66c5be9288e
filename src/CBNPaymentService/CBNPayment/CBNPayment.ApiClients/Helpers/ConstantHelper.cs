/*
 * Holds the key text passed to every CNBEncryptionHelper.Encrypt call, plus two route-name
 * constants.
 */
namespace CBNPayment.Helpers
{
    public class ConstantHelper
    {
        public const string SecurityASE = "YOUR_AES_SECRET_KEY";
    }

    public class RestApi
    {
        public const string RequestPayment = "defaultuat";
        public const string GetPaymentStatus = "getstatusuat";

    }

}
