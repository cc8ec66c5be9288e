/*
 * Sends payment requests and payment-status queries to a remote HTTP service. Each call lets
 * InitClient create the shared HttpClient once, rejects input fields that hold a request delimiter
 * through CheckFields, packs the fields into a delimited REQDATA string, wraps it with
 * BuildRequest, encrypts the result with CNBEncryptionHelper and posts the Base64 text to the
 * caller's url. RequestPayment returns one field cut from the response's RES.DATA, while
 * GetPaymentStatus copies named response keys into a PaymentStatusOutput. Both return null when no
 * client exists, and log then rethrow any exception.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using CBNPayment.Services.Dtos;
using Newtonsoft.Json;
using CBNPayment.Helpers;
using ModernHttpClient;
using Newtonsoft.Json.Linq;

namespace CBNPayment.Services
{
    public class CNBPaymentService : ICNBPaymentService
    {
        private HttpClient _client;
        private JsonSerializer _serializer;
        private string _baseUrl = "https://digital.canadiabank.com";



        public CNBPaymentService()
        {
            _serializer = new JsonSerializer();
        }

        /// <summary>
        /// Builds the client on the first call and reports whether one exists; later calls find
        /// _client set, so the TLS setting and base address are applied once per instance.
        /// </summary>
        private bool InitClient()
        {
            if (_client == null && !string.IsNullOrEmpty(_baseUrl))
            {
                // SecurityProtocol is process-wide, so this setting affects every connection in
                // the process, not only this client.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                  | SecurityProtocolType.Tls11
                  | SecurityProtocolType.Tls12;

                _client = new HttpClient(new NativeMessageHandler());
                _client.BaseAddress = new Uri(_baseUrl);
            }

            return _client != null;
        }

        public async Task<PaymentStatusOutput> GetPaymentStatus(PaymentStatusInput input, string url, string message, string key)
        {
            var result = new PaymentStatusOutput();
            try
            {

                if (InitClient())
                {
                    // Request

                    CheckFields("|", input.TXNREF, input.AGENT_ID, input.SECRET_CODE, input.ORG_TXNDATE);
                    // For example, TXNREF 'T1', AGENT_ID 'A9', SECRET_CODE 'S' and ORG_TXNDATE 'D'
                    // give 'T1|A9|S|D'; the CheckFields call above keeps any field from adding an
                    // extra '|'.
                    string reqData = input.TXNREF + "|" + input.AGENT_ID + "|" + input.SECRET_CODE + "|" + input.ORG_TXNDATE;
                    string request = BuildRequest(DateHelper.GeneratePaymentStsReqID(DateTime.Now), input.AGENT_ID, input.TXNREF, input.SECRET_CODE, reqData, message, key);
                    // Uri(string) requires an absolute address; a null url becomes '' and the
                    // constructor throws UriFormatException.
                    Uri uri = new Uri(url == null ? "" : url);
                    var content = new StringContent(CNBEncryptionHelper.Encrypt(request, ConstantHelper.SecurityASE), Encoding.UTF8, "application/json");

                    // Response

                    var response = await _client.PostAsync(uri, content);
                    string resData = await response.Content.ReadAsStringAsync();

                    string paymentDate =  "";
                    string payerAccNo = "";

                    // The body is parsed whatever the HTTP status; a body that is not a JSON
                    // object makes JObject.Parse throw into the catch below.
                    JObject resObj = JObject.Parse(resData);

                    JToken responseCode = resObj["RESPONSE.CODE"];
                    JToken responseDesc = resObj["RESPONSE.DESC"];
                    JToken txnRef = resObj["TXN.REF"];
                    JToken bankRef = resObj["BANK.REF"];
                    JToken totalCcy = resObj["TOTAL.CCY"];
                    JToken totalAmt = resObj["TOTAL.AMT"];
                    JToken resData1 = resObj["RES.DATA1"];

                    // HasValues is true only for a container with children, so a missing, null or
                    // plain-string RES.DATA1 leaves both nested values empty.
                    if (resData1 != null && resData1.HasValues)
                    {
                        paymentDate = string.Format("{0}", resData1["PAYMENT.DATE"]); 
                        payerAccNo = string.Format("{0}", resData1["PAYER.AC.NO"]); 
                    }

                    // Formatting a null token gives '' and a string token gives its raw text, so
                    // no output field is null.
                    result.RESPONSE_CODE = string.Format("{0}", responseCode);
                    result.RESPONSE_DESC = string.Format("{0}", responseDesc);
                    result.TXN_REF = string.Format("{0}", txnRef);
                    result.BANK_REF = string.Format("{0}", bankRef);
                    result.TOTAL_CCY = string.Format("{0}", totalCcy);
                    result.TOTAL_AMT = string.Format("{0}", totalAmt);

                    result.RES_DATA1 = new ResData1 
                    {
                        PaymentDate = paymentDate,
                        PayerAcNo = payerAccNo                     
                    };

                    return result;
                }

                return null;

            }
            catch (Exception ex)
            {
                // Logs and rethrows with the original stack, so callers still see the failure.
                Console.WriteLine(ex);
                throw;
            }
        }

        public async Task<string> RequestPayment(PaymentRequestInput input, string url, string message, string key)
        {
            try
            {
                if (InitClient())
                {
                    var payload = String.Empty;
                    // A null PAYLOAD_LIST throws here; an empty list leaves payload empty, so data
                    // ends with the '|||||' after remark.
                    foreach (var item in input.PAYLOAD_LIST)
                    {
                        // Payload fields are split by ']', items by '^', and the payload sits
                        // inside the '|'-separated data, so every field must avoid all three.
                        CheckFields("|]^", input.CHANNEL_ID, input.AGENT_ID, input.SECRET_CODE, item.DEBIT_ACT, item.CREDIT_ACT, item.AMOUNT, item.TXN_TYPE, item.REMARK, input.VERSION, item.FEE, item.TXNREF);
                        var txnrefs = item.TXNREF;
                        // Every item but the last ends with '^' after its TXNREF, so items ending
                        // in T1 and T2 join as '...]T1^...]T2'.
                        if (input.PAYLOAD_LIST.Count - 1 != input.PAYLOAD_LIST.IndexOf(item))
                        {
                            txnrefs += "^";
                        }

                        payload += input.CHANNEL_ID + "]" +
                                   input.AGENT_ID + "]" +
                                   input.SECRET_CODE + "]" +
                                   item.DEBIT_ACT + "]" +
                                   item.CREDIT_ACT + "]" +
                                   item.AMOUNT + "]" +
                                   item.TXN_TYPE + "]" +
                                   item.REMARK + "]" +
                                   input.VERSION + "]" +
                                   item.FEE + "]" +
                                   txnrefs;
                    }
                    // A null or empty REMARK becomes, for example, 'PAY FOR A9 T1' for agent A9
                    // and TXNREF T1; it is checked next because it enters the data.
                    var remark = string.IsNullOrEmpty(input.REMARK) ? "PAY FOR " + input.AGENT_ID + " " + input.TXNREF : input.REMARK;
                    CheckFields("|", input.AGENT_ID, input.TXNREF, input.TOTAL_AMOUNT, input.CURRENCY, remark);
                    // Layout: agent, two fixed fields, TXNREF, total, currency, remark, four empty
                    // fields, then the whole payload as the last field.
                    var data =
                        input.AGENT_ID + "|CND.API.GET.DATA|S0001|" +
                        input.TXNREF + "|" +
                        input.TOTAL_AMOUNT + "|" +
                        input.CURRENCY + "|" +
                        remark + "|||||" +
                        payload;

                    var request = BuildRequest(DateHelper.GeneratePaymentReqID(DateTime.Now), input.AGENT_ID, input.TXNREF, input.SECRET_CODE, data, message, key);
                    Uri uri = new Uri(url == null ? "" : url);
                    var content = new StringContent(CNBEncryptionHelper.Encrypt(request, ConstantHelper.SecurityASE), Encoding.UTF8, "application/json");
                    var response = await _client.PostAsync(uri, content);

                    using (var responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        using (var reader = new StreamReader(responseStream))
                        using (var jsonReader = new JsonTextReader(reader))
                        {
                            var results = _serializer.Deserialize<PaymentRequestOutput>(jsonReader);
                            // Returns the third '|'-separated field of RES.DATA, for example 'c'
                            // from 'a|b|c|d'; an empty body, a missing RES.DATA or fewer than
                            // three fields throw.
                            return results.ResData.Split('|')[2];
                        }
                    }
                }

                return null;

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        // The request both calls post: a single-quoted JSON object whose values are escaped.
        private static string BuildRequest(string txnId, string agentId, string txnRef, string secretCode, string reqData, string message, string key)
        {
            // DEVICE.INFO and AGENTID both carry agentId, SESSION.ID carries txnRef, and message
            // and key land in RES.DATA1 and RES.DATA; with the '\'' delimiter, a'b comes out as
            // 'a\'b'.
            return "{'TXNID':" + JsonConvert.ToString(txnId, '\'') + ",'DEVICE.INFO':" + JsonConvert.ToString(agentId, '\'') + ",'AGENTID':" + JsonConvert.ToString(agentId, '\'') + ",'SESSION.ID':" + JsonConvert.ToString(txnRef, '\'') + ",'REQ.KEY':" + JsonConvert.ToString(secretCode, '\'') + ",'REQDATA':" + JsonConvert.ToString(reqData, '\'') + ",'RES.DATA1':" + JsonConvert.ToString(message, '\'') + ",'RES.DATA':" + JsonConvert.ToString(key, '\'') + "}";
        }

        // REQDATA has no escape for its delimiters (| between fields, ] and ^ in the payload), so a field must not hold one.
        private static void CheckFields(string delimiters, params string[] fields)
        {
            foreach (var field in fields)
            {
                // Null fields pass; the first field holding any delimiter throws before anything
                // is sent, for example '1|2' under '|'.
                if (field != null && field.IndexOfAny(delimiters.ToCharArray()) >= 0)
                {
                    throw new ArgumentException("A field of the request holds one of the delimiters " + delimiters);
                }
            }
        }

        public void Dispose()
        {
            // _client is not cleared, so InitClient never builds a new one and calls made after
            // Dispose reach the disposed client.
            if (_client != null)
            {
                _client.Dispose();
            }
        }

    }
}
