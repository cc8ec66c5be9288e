// Stand-in for the ModernHttpClient package, which the registry here does not serve. On the phone
// platforms its NativeMessageHandler hands requests to the native HTTP stack; here it adds nothing,
// so .NET's own HttpClientHandler does the real work.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
