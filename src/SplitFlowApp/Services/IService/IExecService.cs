/*
 * Callbacks an implementer receives: fetched configuration, config-save outcome with message,
 * status text, authorization result, processing results, and received bills.
 */
using SplitFlowApp.Models;

namespace SplitFlowApp.Services.IService
{
    public interface IExecService
    {
        void GetCfg(SplitFlowBaseStringModel resp);
        void SetCfg(bool ok, string msg);
        void SetStatus(string statusMsg);
        void Authed(AuthResult authResult);
        void ProcessResult();
        void UDPRecBill(SplitFlowParamModel m);
    }
}
