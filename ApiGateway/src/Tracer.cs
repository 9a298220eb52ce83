/*
 * Satisfies the open banking library's call-tracing interface with empty bodies, so every trace
 * report it receives is discarded.
 */
using Valdafen.OpenBanking.Interface;

namespace ApiGateway {
	public class Tracer: ITraceWebCalls {
		public void Trace(string method, string resource, string baseUrl, string correlationId) { }
		public void TryTo(string method, string resource, string baseUrl, string correlationId) { }
		public void Success(string method, string resource, string baseUrl, string correlationId) { }
		/// <summary>
		/// Unlike the other methods, this one takes an error code and content instead of a base
		/// URL.
		/// </summary>
		public void Error(string method, string resource, string errorcode, string errorContent, string correlationId) { }
		public void TraceContent(string method, string resource, string content, string correlationId) { }
	}
}
