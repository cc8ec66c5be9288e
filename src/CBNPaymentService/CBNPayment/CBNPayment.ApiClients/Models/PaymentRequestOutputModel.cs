/*
 * Bindable counterpart of PaymentRequestOutput: eight string properties with the same names, each
 * stored in its own backing field and set through SetProperty from BindableBase. Create builds an
 * instance from a deserialized response by copying every property one-to-one without conversion.
 */
using CBNPayment.Services.Dtos;

namespace CBNPayment.Models
{
    public class PaymentRequestOutputModel : BindableBase
    {
        /// <summary>
        /// One backing field per property; the setters pass them by ref to SetProperty rather than
        /// assigning them directly.
        /// </summary>
        private string _txnId;
        private string _deviceInfo;
        private string _agentId;
        private string _sessionId;
        private string _reqData;
        private string _reqKey;
        private string _resData;
        private string _resData1;


        public string TxnID
        {
            get { return _txnId; }
            set { SetProperty(ref _txnId, value); }
        }

        public string DeviceInfo
        {
            get { return _deviceInfo; }
            set { SetProperty(ref _deviceInfo, value); }
        }

        public string AgentID
        {
            get { return _agentId; }
            set { SetProperty(ref _agentId, value); }
        }

        public string SessionID
        {
            get { return _sessionId; }
            set { SetProperty(ref _sessionId, value); }
        }

        public string ReqData
        {
            get { return _reqData; }
            set { SetProperty(ref _reqData, value); }
        }

        public string ReqKey
        {
            get { return _reqKey; }
            set { SetProperty(ref _reqKey, value); }
        }

        /// <summary>
        /// Holds the raw '|'-separated RES.DATA text as received; nothing here splits it.
        /// </summary>
        public string ResData
        {
            get { return _resData; }
            set { SetProperty(ref _resData, value); }
        }

        public string ResData1
        {
            get { return _resData1; }
            set { SetProperty(ref _resData1, value); }
        }

        /// <summary>
        /// Copies all eight values as they are, nulls included; a null dto throws
        /// NullReferenceException. A property added to the DTO has to be copied here as well.
        /// </summary>
        public static PaymentRequestOutputModel Create(PaymentRequestOutput dto)
        {
            return new PaymentRequestOutputModel
            {
                TxnID = dto.TxnID,
                DeviceInfo = dto.DeviceInfo,
                AgentID = dto.AgentID,
                SessionID = dto.SessionID,
                ReqData = dto.ReqData,
                ReqKey = dto.ReqKey,
                ResData = dto.ResData,
                ResData1 = dto.ResData1
            };
        }
    }
}
