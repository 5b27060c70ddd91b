/*
 * Declares store checks and store-page actions that take an app's ids.
 */
namespace Store
{
    public interface IStoreService
    {
        bool IsOnStore(IApp _App);
        void OpenRateDialog(IApp _App);
        void OpenBuyAppDialog(IApp _App);
    }
}
