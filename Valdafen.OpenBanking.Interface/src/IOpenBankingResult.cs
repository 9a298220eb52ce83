/*
 * Outcome contract that Fail(IOpenBankingResult) copies from; only Success is settable, and every
 * other member is read-only.
 */
using System.Collections.Generic;

namespace Valdafen.OpenBanking.Interface
{
    public interface IOpenBankingResult
    {
        bool Success { get; set; }
        int HttpStatusCode { get; }
        string ErrorCode { get; }
        string ErrorDescription { get; }
        IList<string> Errors { get; }
        string CorrelationId { get; }
    }
}
