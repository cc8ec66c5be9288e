/*
 * Checks three helpers in isolation: the encryption round trip with the shared key, the date stamp
 * at the start of both generated request IDs, and how the payment output model copies a bank
 * answer and raises change events. None of these tests needs the bank server.
 */
using System;
using System.Collections.Generic;
using CBNPayment.Helpers;
using CBNPayment.Models;
using CBNPayment.Services.Dtos;
using Xunit;

namespace CBNPayment.ApiClients.Tests
{
    public class HelperTests
    {
        [Fact]
        public void EncryptsWithTheBanksKeyAndDecryptsBack()
        {
            var text = "{'TXNID':'1'}";
            // The expected value is a fixed string, so Encrypt must give the same output for the
            // same text and key on every run. The Decrypt call then proves it undoes Encrypt.
            var encrypted = CNBEncryptionHelper.Encrypt(text, ConstantHelper.SecurityASE);

            Assert.Equal("Y6hg6snAy8NbXg4h4uCx5w==", encrypted);
            Assert.Equal(text, CNBEncryptionHelper.Decrypt(encrypted, ConstantHelper.SecurityASE));
        }

        [Fact]
        public void RequestIdsStartWithTheGivenDatesStamp()
        {
            // The date 2020-01-02 03:04:05.006 gives the stamp 20200102030405006, which is year,
            // month, day, hour, minute, second and three millisecond digits. Only the start of
            // each ID is checked, so whatever follows the stamp may vary.
            var date = new DateTime(2020, 1, 2, 3, 4, 5, 6);

            Assert.StartsWith("20200102030405006", date.GeneratePaymentReqID());
            Assert.StartsWith("20200102030405006", date.GeneratePaymentStsReqID());
        }

        [Fact]
        public void ModelCopiesTheAnswerAndNotifiesOnlyOnChange()
        {
            var model = PaymentRequestOutputModel.Create(new PaymentRequestOutput
            {
                TxnID = "1", DeviceInfo = "2", AgentID = "3", SessionID = "4",
                ReqData = "5", ReqKey = "6", ResData = "7", ResData1 = "8"
            });
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7", "8" },
                new[] { model.TxnID, model.DeviceInfo, model.AgentID, model.SessionID, model.ReqData, model.ReqKey, model.ResData, model.ResData1 });

            var changed = new List<string>();
            model.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            // The second assignment sets an equal value, so it must raise no event, and the list
            // ends with one name.
            model.ReqData = "new";
            model.ReqData = "new";

            Assert.Equal(new[] { "ReqData" }, changed);
        }
    }
}
