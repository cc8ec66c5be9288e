/*
 * Payment date and payer account taken from a status response's nested RES.DATA1 object.
 */
using Newtonsoft.Json;

public class ResData1
{
    [JsonProperty("PAYMENT.DATE")]
    public string PaymentDate { get; set; }

    [JsonProperty("PAYER.AC.NO")]
    public string PayerAcNo { get; set; }
}
