/*
 * Response to a payment request, deserialized by the dotted key named on each property; these are
 * the same keys BuildRequest writes. RequestPayment uses only ResData and returns its third
 * '|'-separated field.
 */
using Newtonsoft.Json;

namespace CBNPayment.Services.Dtos
{
    public class PaymentRequestOutput
    {
        [JsonProperty("TXNID")]
        public string TxnID { get; set; }

        [JsonProperty("DEVICE.INFO")]
        public string DeviceInfo { get; set; }

        [JsonProperty("AGENTID")]
        public string AgentID { get; set; }

        [JsonProperty("SESSION.ID")]
        public string SessionID { get; set; }

        [JsonProperty("REQDATA")]
        public string ReqData { get; set; }

        [JsonProperty("REQ.KEY")]
        public string ReqKey { get; set; }

        [JsonProperty("RES.DATA")]
        public string ResData { get; set; }

        [JsonProperty("RES.DATA1")]
        public string ResData1 { get; set; }
    }


}
