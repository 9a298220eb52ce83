/*
 * Holds the tracer and the banking client that derived services share. The client exists only
 * after Intialize builds it from a config; before that it is null, and each later call replaces
 * it.
 */
using Newtonsoft.Json;
using Valdafen.OpenBanking.ExternalService;
using Valdafen.OpenBanking.ExternalService.Models.AiiaVersion1;
using Valdafen.OpenBanking.Interface;

namespace Valdafen.OpenBanking.Service
{
    public class OpenBankingServiceBase
    {
        protected readonly ITraceWebCalls Tracer;

        protected BankingService BaseBankingService { get; private set; }
        public OpenBankingServiceBase(ITraceWebCalls tracer)
        {
            Tracer = tracer;           
        }

        public void Intialize(IOpenBankingConfig config)
        {
            BaseBankingService = new BankingService(config, Tracer);
        }
    }
}
