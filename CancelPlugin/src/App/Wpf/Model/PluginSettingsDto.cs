/*
 * A plain settings bag that WidgetSettingsModel saves as JSON; MinutesToChangeStatus stays 10 when
 * the file has no such key.
 */
namespace CancelPlugin.App.Wpf.Model
{
    public class PluginSettingsDto
    {
        public string YandexEatSource { get; set; }

        public string DeliveryClubSource { get; set; }

        public string OwnDeliverySource { get; set; }

        public string OtherSource { get; set; }

        public bool IsEnableSoundNotification { get; set; }

        public int MinutesToChangeStatus { get; set; } = 10;
    }
}
