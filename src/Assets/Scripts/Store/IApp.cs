/*
 * Declares the product name and per-platform app id lookups that store actions need.
 */
namespace Store
{
    public interface IApp
    {
        string GetAppName();
        string GetAppIdIOS();
        string GetAppIdAndroid();
        string GetAppIdOSX();
        string GetAppIdWinRT();
    }
}
