/*
 * Holds the plugin's settings, backed by config.json in the integration's configs directory. The
 * constructor works out the path and loads at once. Save writes the file, replaces Settings and
 * pushes the new object through PluginSettingSubject, while Load reads the file back. Both do
 * their file work on the WPF dispatcher thread and log failures instead of throwing.
 */
using System;
using System.IO;
using System.Reactive.Disposables;
using System.Windows;
using Newtonsoft.Json;
using ReactiveUI;
using Serilog;
using Application = System.Windows.Application;

namespace CancelPlugin.App.Wpf.Model
{
    public class WidgetSettingsModel : ReactiveObject, IWidgetSettingsModel, IDisposable
    {
        private readonly CompositeDisposable _disposable = new CompositeDisposable();
        private readonly ILogger _logger;
        private readonly string _settingPath;
        private bool disposedValue;

        public WidgetSettingsModel()
        {
            _logger = PluginContext.Logger;
            _settingPath = Path.Combine(PluginContext.IntegrationService.GetConfigsDirectoryPath(), "config.json");
            Load();
        }
        
        public PluginSettingsDto Settings { get; set; }

        /// <summary>
        /// A plain Subject keeps no last value, so only observers subscribed at the moment of a
        /// Save or Load receive it. The constructor's own load happens before anyone can subscribe,
        /// so read Settings for the current values.
        /// </summary>
        public System.Reactive.Subjects.ISubject<PluginSettingsDto> PluginSettingSubject { get; set; }
            = new System.Reactive.Subjects.Subject<PluginSettingsDto>();

        /// <summary>
        /// Сохранить настройки плагина в config файл
        /// </summary>
        /// <param name="settings">Настройки плагина</param>
        /// <returns>True в случае успеха</returns>
        public bool Save(PluginSettingsDto settings)
        {
            try
            {
                _logger.Information("Save setting: {@Settings}", settings);
                // Dispatcher.Invoke blocks until the delegate finishes and rethrows its exceptions
                // here. A failed write therefore leaves Settings unchanged, publishes nothing and
                // returns false.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    File.WriteAllText(_settingPath, JsonConvert.SerializeObject(settings, Formatting.Indented));
                    Settings = settings;
                    PluginSettingSubject.OnNext(Settings);
                });
                return true;
            }
            catch (Exception exc)
            {
                _logger.Warning(exc, "При сохранении конфигурации плагина произошел сбой: {ExMessage}", exc.Message);
                return false;
            }
        }

        /// <summary>
        /// Загрузить настройки
        /// </summary>
        public void Load()
        {
            PluginContext.Logger.Information("Config path - {Path}", _settingPath);
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // A missing file gives default settings, with MinutesToChangeStatus at 10,
                    // which are neither written to disk nor published.
                    if (File.Exists(_settingPath))
                    {
                        Settings = JsonConvert.DeserializeObject<PluginSettingsDto>(File.ReadAllText(_settingPath));
                        PluginSettingSubject.OnNext(Settings);
                    }
                    else
                    {
                        Settings = new PluginSettingsDto();
                    }
                });
            }
            catch (Exception e)
            {
                // After a failure, Settings keeps its earlier value, which is still null if this
                // was the first load.
                _logger.Warning(e, "При загрузке настроек произошел сбой: {ExMessage}", e.Message);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _disposable?.Dispose();
                }
                // Settings is cleared on both the dispose and the finalizer path, and
                // disposedValue turns later calls into no-ops.
                Settings = null;
                disposedValue = true;
            }
        }
        
        ~WidgetSettingsModel()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
