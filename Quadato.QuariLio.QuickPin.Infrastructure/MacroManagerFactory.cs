/*
 * Lazily builds one shared macro manager and taskbar notification service around the same
 * P8Service, kept in static fields so every factory instance returns the same objects.
 */
namespace Quadato.QuariLio.QuickPin.Infrastructure
{
  using Api;
  using Quadato.QuariLio.QuickPin.Infrastructure.Persistence;

  public class MacroManagerFactory
  {
    private static IMacroManager _instance;
    private static ITaskBarNotificationService _taskBarNotificationService;

    public ITaskBarNotificationService TaskBarNotificationService
    {
      get
      {
        // Create sets both fields together, so reading this property first still builds the
        // manager.
        if (_taskBarNotificationService == null)
          Create();
        return _taskBarNotificationService;
      }
    }

    public IMacroManager Create()
    {
      if (_instance == null)
      { 
        P8Service p8Service = new P8Service();
        _instance = new MacroManager(new SessionListSerializer(), p8Service, new OptionsFormDao(new WindowsProxySettingsDao()));

        _taskBarNotificationService = new TaskBarNotificationService(_instance, p8Service, new OptionsFormDao(new WindowsProxySettingsDao()));
      }
      return _instance;
    }
  }
}
