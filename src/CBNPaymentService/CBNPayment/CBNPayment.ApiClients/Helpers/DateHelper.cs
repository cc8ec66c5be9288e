/*
 * Extension methods that build request IDs: a 17-digit local timestamp plus an unpadded random
 * suffix, 0–98 for payments and 0–699 for status queries.
 */
using System;

namespace CBNPayment.Helpers
{
    public static class DateHelper
    {
        public static string GeneratePaymentReqID(this DateTime date)
        {
            var random = new Random();
            return date.ToString("yyyyMMddHHmmssfff") + random.Next(99);
        }

        public static string GeneratePaymentStsReqID(this DateTime date)
        {
            var random = new Random();
            return date.ToString("yyyyMMddHHmmssfff") + random.Next(700);
        }
    }
}
