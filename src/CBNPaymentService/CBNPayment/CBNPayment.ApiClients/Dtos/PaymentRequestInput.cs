/*
 * Input to RequestPayment: request-wide fields plus PAYLOAD_LIST, which must be non-null; an empty
 * REMARK is replaced by 'PAY FOR' followed by the agent ID and TXNREF.
 */
using System.Collections.Generic;

namespace CBNPayment.Services.Dtos
{
    public class PaymentRequestInput
    {
        public string CHANNEL_ID { get; set; }
        public string TXNREF { get; set; }
        public string TOTAL_AMOUNT { get; set; }
        public string CURRENCY { get; set; }
        public string REMARK { get; set; }
        public string SECRET_CODE { get; set; }
        public string AGENT_ID { get; set; }
        public string VERSION { get; set; }

        public List<PaymentPayloadInput> PAYLOAD_LIST { get; set; }
    }
}
