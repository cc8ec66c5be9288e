/*
 * One transfer line of a payment request; RequestPayment joins its seven fields with the
 * request-wide ones by ']' into the payload.
 */
namespace CBNPayment.Services.Dtos
{
    public class PaymentPayloadInput
    { 
        public string DEBIT_ACT { get; set; }
        public string CREDIT_ACT { get; set; }
        public string AMOUNT { get; set; }
        public string TXN_TYPE { get; set; }
        public string TXNREF { get; set; }
        public string FEE { get; set; }
        public string REMARK { get; set; }
    }
}
