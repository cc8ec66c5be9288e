/*
 * The contract CNBPaymentService fulfils: send a payment request, query a payment's status, and
 * release the HTTP client through Dispose.
 */
using CBNPayment.Services.Dtos;
using System.Threading.Tasks;

namespace CBNPayment.Services
{
    public interface ICNBPaymentService
    {
        void Dispose();
        Task<string> RequestPayment(PaymentRequestInput input, string url, string message, string key);
        Task<PaymentStatusOutput> GetPaymentStatus(PaymentStatusInput input, string url, string message, string key);
    }
}
