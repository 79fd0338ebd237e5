/*
 * Describes the plugin settings model: the current Settings, a settings subject, and the Save and
 * Load operations.
 */
namespace CancelPlugin.App.Wpf.Model
{
    using System.Reactive.Subjects;

    public interface IWidgetSettingsModel
    {
        ISubject<PluginSettingsDto> PluginSettingSubject { get; set; }

        PluginSettingsDto Settings { get; set; }

        bool Save(PluginSettingsDto settings);

        void Load();
    }
}
