/*
 * Tracing callbacks for web calls, each given method, resource and correlation id; Error takes an
 * error code and content instead of a base URL, and TraceContent takes the raw content.
 */
namespace Valdafen.OpenBanking.Interface
{
    public interface ITraceWebCalls
    {
        void Trace(string method, string resource, string baseUrl, string correlationId);
        void TryTo(string method, string resource, string baseUrl, string correlationId);
        void Success(string method, string resource, string baseUrl, string correlationId);
        void Error(string method, string resource, string errorcode, string errorContent, string correlationId);
        void TraceContent(string method, string resource, string content, string correlationId);
    }
}
