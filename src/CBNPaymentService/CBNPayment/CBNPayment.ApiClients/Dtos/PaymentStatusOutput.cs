/*
 * Status-query result. GetPaymentStatus fills it by hand from the parsed JSON, so the JsonProperty
 * names only mirror the response keys, and absent values become empty strings rather than null.
 */
using Newtonsoft.Json;

namespace CBNPayment.Services.Dtos
{
    public class PaymentStatusOutput
    {
        [JsonProperty("RESPONSE.CODE")]
        public string RESPONSE_CODE { get; set; }

        [JsonProperty("RESPONSE.DESC")]
        public string RESPONSE_DESC { get; set; }

        [JsonProperty("TXN.REF")]
        public string TXN_REF { get; set; }

        [JsonProperty("BANK.REF")]
        public string BANK_REF { get; set; }

        [JsonProperty("TOTAL.CCY")]
        public string TOTAL_CCY { get; set; }

        [JsonProperty("TOTAL.AMT")]
        public string TOTAL_AMT { get; set; }

        [JsonProperty("RES.DATA1")]
        public ResData1 RES_DATA1 { get; set; }
    }
}
