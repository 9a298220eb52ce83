/*
 * Contract for objects that reload their contents asynchronously through a single RefreshData
 * call.
 */
using System.Threading.Tasks;

namespace BankAfstemningUI.Interface
{
    public interface IRefreshable
    {
        Task RefreshData();
    }
}
