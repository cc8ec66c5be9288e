// Stand-in for Canadia Bank's digital payment API, which can't be reached here; it is not the bank.
// It decrypts what CNBPaymentService posts, prints it, keeps the payments in memory and answers
// unpaid: a requested payment stays pending until a test's own call to Pay marks it paid.
// Its own RESPONSE.CODE values: 00 paid, 01 pending, 02 not found.
// Start: dotnet run --project stubs/CnbBank -- --urls http://127.0.0.1:PORT
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CBNPayment.Helpers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Linq;

namespace CnbBank
{
    public class Payment
    {
        public string ReqData { get; internal set; }
        public string BankRef { get; internal set; }
        public string PaymentDate { get; internal set; }
        public string PayerAcNo { get; internal set; }
    }

    public class BankServer
    {
        private readonly WebApplication _app;
        private readonly ConcurrentDictionary<string, Payment> _payments = new ConcurrentDictionary<string, Payment>();
        private int _lastBankRef;

        public IReadOnlyDictionary<string, Payment> Payments => _payments;
        public string Address => _app.Urls.First();

        private BankServer(string[] args)
        {
            _app = WebApplication.Create(args);
            _app.MapPost("/" + RestApi.RequestPayment, ctx => Answer(ctx, RequestPayment));
            _app.MapPost("/" + RestApi.GetPaymentStatus, ctx => Answer(ctx, GetPaymentStatus));
        }

        public static void Main(string[] args)
        {
            Start(args)._app.WaitForShutdown();
        }

        public static BankServer Start(params string[] args)
        {
            var server = new BankServer(args);
            server._app.Start();
            return server;
        }

        public void Stop()
        {
            _app.StopAsync().Wait();
            ((IDisposable)_app).Dispose();
        }

        public void Pay(string txnRef, string payerAcNo)
        {
            _payments[txnRef].PayerAcNo = payerAcNo;
            _payments[txnRef].PaymentDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        private static async Task Answer(HttpContext ctx, Func<JObject, string[], JObject> handle)
        {
            var request = CNBEncryptionHelper.Decrypt(await new StreamReader(ctx.Request.Body).ReadToEndAsync(), ConstantHelper.SecurityASE);
            Console.WriteLine(request);

            var obj = JObject.Parse(request);
            ctx.Response.ContentType = "application/json";
            await ctx.Response.WriteAsync(handle(obj, ((string)obj["REQDATA"]).Split('|')).ToString());
        }

        private JObject RequestPayment(JObject request, string[] reqData)
        {
            var payment = new Payment
            {
                ReqData = (string)request["REQDATA"],
                BankRef = "CNB" + Interlocked.Increment(ref _lastBankRef).ToString("D8")
            };
            _payments[reqData[3]] = payment;

            return new JObject
            {
                ["TXNID"] = request["TXNID"],
                ["RES.DATA"] = "00|SUCCESS|" + payment.BankRef + "|" + reqData[3],
                ["RES.DATA1"] = ""
            };
        }

        private JObject GetPaymentStatus(JObject request, string[] reqData)
        {
            Payment payment;
            if (!_payments.TryGetValue(reqData[0], out payment))
            {
                return new JObject { ["RESPONSE.CODE"] = "02", ["RESPONSE.DESC"] = "NOT FOUND", ["TXN.REF"] = reqData[0] };
            }

            var fields = payment.ReqData.Split('|');
            var paid = payment.PaymentDate != null;
            return new JObject
            {
                ["RESPONSE.CODE"] = paid ? "00" : "01",
                ["RESPONSE.DESC"] = paid ? "PAID" : "PENDING",
                ["TXN.REF"] = reqData[0],
                ["BANK.REF"] = payment.BankRef,
                ["TOTAL.AMT"] = fields[4],
                ["TOTAL.CCY"] = fields[5],
                ["RES.DATA1"] = paid ? new JObject { ["PAYMENT.DATE"] = payment.PaymentDate, ["PAYER.AC.NO"] = payment.PayerAcNo } : (JToken)""
            };
        }
    }
}
