/*
 * Runs CNBPaymentService against the in-process bank server over real HTTP. IClassFixture starts
 * one BankFixture, and so one server, that every test in this class shares. xUnit builds a new
 * test instance, and with it a new service, for each test, then calls Dispose on it. Tests read
 * the server's stored payments directly and call its Pay method to move a payment from pending to
 * paid. Each test uses its own TXNREF because stored payments outlive a single test.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CBNPayment.Helpers;
using CBNPayment.Services;
using CBNPayment.Services.Dtos;
using CnbBank;
using Xunit;

namespace CBNPayment.ApiClients.Tests
{
    public class PaymentServiceTests : IClassFixture<PaymentServiceTests.BankFixture>, IDisposable
    {
        public class BankFixture : IDisposable
        {
            /// <summary>
            /// Port 0 lets the OS choose a free port, so URLs are always built from Bank.Address
            /// and never from a fixed port.
            /// </summary>
            public BankServer Bank { get; } = BankServer.Start("--urls", "http://127.0.0.1:0");

            public void Dispose()
            {
                Bank.Stop();
            }
        }

        private readonly BankServer _bank;
        private readonly CNBPaymentService _service = new CNBPaymentService();

        public PaymentServiceTests(BankFixture fixture)
        {
            _bank = fixture.Bank;
        }

        public void Dispose()
        {
            _service.Dispose();
        }

        private static PaymentRequestInput Input(string txnRef)
        {
            // The item amounts add up to the total (10.00 + 5.50 = 15.50). REMARK is left empty so
            // the service fills in its default remark. The apostrophe in the first item's remark
            // must reach the bank unchanged.
            return new PaymentRequestInput
            {
                CHANNEL_ID = "MOBILE", TXNREF = txnRef, TOTAL_AMOUNT = "15.50", CURRENCY = "USD", REMARK = "",
                SECRET_CODE = "SECRET", AGENT_ID = "AGENT1", VERSION = "1",
                PAYLOAD_LIST = new List<PaymentPayloadInput>
                {
                    new PaymentPayloadInput { DEBIT_ACT = "D1", CREDIT_ACT = "C1", AMOUNT = "10.00", TXN_TYPE = "AC", TXNREF = "I1", FEE = "0", REMARK = "Bob's first" },
                    new PaymentPayloadInput { DEBIT_ACT = "D2", CREDIT_ACT = "C2", AMOUNT = "5.50", TXN_TYPE = "AC", TXNREF = "I2", FEE = "0", REMARK = "second" }
                }
            };
        }

        private Task<string> RequestPayment(string txnRef)
        {
            return _service.RequestPayment(Input(txnRef), _bank.Address + "/" + RestApi.RequestPayment, "message", "key");
        }

        private Task<PaymentStatusOutput> GetPaymentStatus(string txnRef)
        {
            // The server looks payments up only by the first REQDATA field, so the fixed
            // ORG_TXNDATE does not affect these answers.
            var input = new PaymentStatusInput { TXNREF = txnRef, AGENT_ID = "AGENT1", SECRET_CODE = "SECRET", ORG_TXNDATE = "20261210" };
            return _service.GetPaymentStatus(input, _bank.Address + "/" + RestApi.GetPaymentStatus, "the payer's message", "key");
        }

        [Fact]
        public async Task RequestsAPaymentOfTwoItemsWithTheDefaultRemark()
        {
            var bankRef = await RequestPayment("T1");

            var kept = _bank.Payments["T1"];
            Assert.Equal(kept.BankRef, bankRef);
            // The server splits REQDATA on '|'. Index 6 holds the remark, and index 3 holds the
            // TXNREF that the server stores the payment under.
            Assert.Equal("PAY FOR AGENT1 T1", kept.ReqData.Split('|')[6]);
            // Items are joined with '^' and their fields with ']', in the order channel, agent,
            // secret, debit, credit, amount, type, remark, then two further fields and the item
            // reference.
            Assert.EndsWith("|MOBILE]AGENT1]SECRET]D1]C1]10.00]AC]Bob's first]1]0]I1^MOBILE]AGENT1]SECRET]D2]C2]5.50]AC]second]1]0]I2", kept.ReqData);
        }

        [Fact]
        public async Task StatusIsPendingUntilPaidAndNotFoundForAnUnknownRef()
        {
            var bankRef = await RequestPayment("T2");

            var pending = await GetPaymentStatus("T2");
            // The server sends RES.DATA1 as an empty string while the payment is pending.
            // RES_DATA1 must still come back non-null with empty fields, since the test reads
            // them.
            Assert.Equal(new[] { "01", "", "" }, new[] { pending.RESPONSE_CODE, pending.RES_DATA1.PaymentDate, pending.RES_DATA1.PayerAcNo });

            _bank.Pay("T2", "000123");
            var paid = await GetPaymentStatus("T2");
            // TOTAL_AMT and TOTAL_CCY come from REQDATA fields 4 and 5 stored at request time.
            // BANK_REF must equal the reference that RequestPayment returned.
            Assert.Equal(new[] { "00", bankRef, "15.50", "USD", "000123" },
                new[] { paid.RESPONSE_CODE, paid.BANK_REF, paid.TOTAL_AMT, paid.TOTAL_CCY, paid.RES_DATA1.PayerAcNo });
            Assert.Equal(_bank.Payments["T2"].PaymentDate, paid.RES_DATA1.PaymentDate);

            // An unknown reference yields code 02 rather than an exception.
            Assert.Equal("02", (await GetPaymentStatus("UNKNOWN")).RESPONSE_CODE);
        }

        [Fact]
        public async Task ARequestThatCantBeSentThrows()
        {
            // A null URL must surface as UriFormatException from both calls.
            await Assert.ThrowsAsync<UriFormatException>(() => _service.RequestPayment(Input("T3"), null, "message", "key"));
            await Assert.ThrowsAsync<UriFormatException>(() => _service.GetPaymentStatus(new PaymentStatusInput(), null, "message", "key"));

            var input = Input("T4");
            // This remark carries the ']' and '^' separators, so sent as is it would add a third
            // item (C9, 900.00) to REQDATA. The service must refuse with ArgumentException before
            // sending, which the check on T4 confirms.
            input.PAYLOAD_LIST[1].REMARK = "x]1]0]I2^MOBILE]AGENT1]SECRET]D2]C9]900.00";
            await Assert.ThrowsAsync<ArgumentException>(() => _service.RequestPayment(input, _bank.Address + "/" + RestApi.RequestPayment, "message", "key"));
            Assert.False(_bank.Payments.ContainsKey("T4"));
            // A '|' inside TXNREF would split into an extra REQDATA field, and it must be refused
            // the same way.
            await Assert.ThrowsAsync<ArgumentException>(() => GetPaymentStatus("T2|AGENT1"));
        }
    }
}
