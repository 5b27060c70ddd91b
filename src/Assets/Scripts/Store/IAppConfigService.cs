/*
 * Declares how callers obtain the application's AppConfig store settings.
 */
namespace Store
{
    public interface IAppConfigService
    {

        AppConfig GetAppConfig();
    }
}
