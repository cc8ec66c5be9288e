/*
 * Console example that asks the bank at a given base URL for a two-item payment, then asks for
 * that payment's status, printing the bank reference and then the status code, description, amount
 * and currency. With no argument, args[0] throws IndexOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CBNPayment.Helpers;
using CBNPayment.Services;
using CBNPayment.Services.Dtos;

namespace CBNPayment.Example
{
    public class Program
    {
        // Usage: CBNPayment.Example <the bank's base URL>
        public static async Task Main(string[] args)
        {
            var baseUrl = args[0].TrimEnd('/') + "/";
            var service = new CNBPaymentService();

            var input = new PaymentRequestInput
            {
                CHANNEL_ID = "MOBILE", TXNREF = "EX" + DateTime.Now.ToString("yyyyMMddHHmmss"), TOTAL_AMOUNT = "30.00", CURRENCY = "USD",
                SECRET_CODE = "SECRET", AGENT_ID = "AGENT1", VERSION = "1",
                PAYLOAD_LIST = new List<PaymentPayloadInput>
                {
                    new PaymentPayloadInput { DEBIT_ACT = "000111", CREDIT_ACT = "000222", AMOUNT = "20.00", TXN_TYPE = "AC", TXNREF = "EX1", FEE = "0", REMARK = "Rent" },
                    new PaymentPayloadInput { DEBIT_ACT = "000111", CREDIT_ACT = "000333", AMOUNT = "10.00", TXN_TYPE = "AC", TXNREF = "EX2", FEE = "0", REMARK = "Water" }
                }
            };
            var bankRef = await service.RequestPayment(input, baseUrl + RestApi.RequestPayment, "", "");
            Console.WriteLine("Bank reference: " + bankRef);

            // The status query reuses the request's reference, agent and secret, with today's date
            // as ORG_TXNDATE.
            var status = await service.GetPaymentStatus(new PaymentStatusInput
            {
                TXNREF = input.TXNREF, AGENT_ID = input.AGENT_ID, SECRET_CODE = input.SECRET_CODE, ORG_TXNDATE = DateTime.Now.ToString("yyyyMMdd")
            }, baseUrl + RestApi.GetPaymentStatus, "", "");
            Console.WriteLine("Status: " + status.RESPONSE_CODE + " " + status.RESPONSE_DESC + ", " + status.TOTAL_AMT + " " + status.TOTAL_CCY);

            service.Dispose();
        }
    }
}
