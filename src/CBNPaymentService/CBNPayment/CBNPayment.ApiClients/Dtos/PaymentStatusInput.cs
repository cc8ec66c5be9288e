/*
 * Input to GetPaymentStatus, whose four fields are joined with '|' into REQDATA.
 */
namespace CBNPayment.Services.Dtos
{
    public class PaymentStatusInput
    {
        public string TXNREF { get; set; }
        public string AGENT_ID { get; set; }
        public string SECRET_CODE { get; set; }
        public string ORG_TXNDATE { get; set; }
    }
}
