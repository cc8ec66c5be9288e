/*
 * Declares ApiOutput, a class with no members, in the ApiClients.Dtos namespace.
 */
using Newtonsoft.Json;

namespace CBNPayment.ApiClients.Dtos
{
    public class ApiOutput
    {
    }
}
