/*
 * Backs the plugin settings window by copying the stored settings into editable properties and
 * letting the front's input dialogs change them. On accept, it writes them back through the
 * settings model. The model comes from the Autofac container, and its Settings value seeds the
 * editors once in the constructor. While a front dialog or keyboard is open, the window is
 * minimized and then restored. Accept closes the window only after a successful save, and cancel
 * closes it at once.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using CancelPlugin.App.Wpf.Model;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using CancelPlugin.App.Wpf.Helpers;
using System.Reactive.Disposables;
using Plugin.Extension;
using Autofac;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.UI;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class WidgetSettingsViewModel : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Holds the Settings subscription so Dispose can end it.
        /// </summary>
        private readonly CompositeDisposable _disposable;
        private readonly IWidgetSettingsModel _model;
        private readonly IViewManager _viewManager;
        private bool disposedValue;

        public WidgetSettingsViewModel(IViewManager viewManager)
        {
            _disposable = new CompositeDisposable();

            WindowState = WindowState.Maximized;

            _viewManager = viewManager;

            _model = ServiceProvider.Container.Resolve<IWidgetSettingsModel>();

            // Each non-null Settings value overwrites all six editable properties; the null
            // written by Dispose is filtered out, so it never clears them.
            this.WhenAnyValue(x => x.Settings)
                .Where(x => x != null)
                .Subscribe(settings => {
                    MinutesToChangeStatus = settings.MinutesToChangeStatus;
                    YandexEatSource = settings.YandexEatSource;
                    DeliveryClubSource = settings.DeliveryClubSource;
                    OwnDeliverySource = settings.OwnDeliverySource;
                    OtherSource = settings.OtherSource;
                    IsEnableSoundNotification = settings.IsEnableSoundNotification;
                })
                .DisposeWith(_disposable);
                
            Settings = _model.Settings;

            // Builds a fresh DTO from the edited values rather than changing Settings; if Save
            // returns false the window stays open with the edits kept.
            _acceptSettingsCommand = ReactiveCommand.Create<Window>(w => {
                if( _model.Save(new PluginSettingsDto {
                        OtherSource = OtherSource,
                        DeliveryClubSource = DeliveryClubSource,
                        OwnDeliverySource = OwnDeliverySource,
                        YandexEatSource = YandexEatSource,
                        IsEnableSoundNotification = IsEnableSoundNotification,
                        MinutesToChangeStatus = MinutesToChangeStatus
                    })
                ) {
                    w.Close();
                }
            });

            // Closes without saving; the edits remain only in this view model.
            _cancelSettingsCommand = ReactiveCommand.Create<Window>(w => {
                w.Close();
            });
        }

        [Reactive]
        public PluginSettingsDto Settings { get; set; }
        [Reactive]
        public int MinutesToChangeStatus { get; set;}
        [Reactive]
        public string YandexEatSource { get; set; }
        [Reactive]
        public string DeliveryClubSource { get; set; }
        [Reactive]
        public string OwnDeliverySource { get; set; }
        [Reactive]
        public string OtherSource { get; set; }
        [Reactive]
        public bool IsEnableSoundNotification { get; set; }
        [Reactive]
        public WindowState WindowState { get; set; }

        private readonly ReactiveCommand<Window, Unit> _acceptSettingsCommand;
        public System.Windows.Input.ICommand AcceptSettingsCommand => _acceptSettingsCommand;

        private readonly ReactiveCommand<Window, Unit> _cancelSettingsCommand;
        public System.Windows.Input.ICommand CancelSettingsCommand => _cancelSettingsCommand;

        public void InsertMinutes()
        {
            // The window is minimized while the front's dialog is shown and maximized again
            // afterwards, whatever the dialog returns.
            WindowState = WindowState.Minimized;
            // Only a NumberInputDialogResult replaces the value; any other result leaves
            // MinutesToChangeStatus unchanged.
            if(_viewManager.ShowInputDialog("", InputDialogTypes.IntegerPositive, MinutesToChangeStatus) is NumberInputDialogResult d) {
                MinutesToChangeStatus = d.Number;
            }
            WindowState = WindowState.Maximized;
        }
        public void InsertDeliverySource(string source)
        {
            WindowState = WindowState.Minimized;
            
            // The source name is matched case-insensitively as a substring, so for example
            // "OwnDeliverySourceTextBox" opens only the own-delivery keyboard; a name that matches
            // none just minimizes and restores the window.
            if(source.ToLower().Contains("YandexSourceTextBox".ToLower())) {
                // The current value is passed in, and the keyboard's return value replaces it.
                YandexEatSource = _viewManager.ShowKeyboard("Источники для Yandex.Eda", YandexEatSource, true, 256, false, false);
            }

            if(source.ToLower().Contains("DeliveryClubSourceTextBox".ToLower())) {
                DeliveryClubSource = _viewManager.ShowKeyboard("Источники для DeliveryClub", DeliveryClubSource, true, 256, false, false);
            }

            if(source.ToLower().Contains("OwnDeliverySourceTextBox".ToLower())) {
                OwnDeliverySource = _viewManager.ShowKeyboard("Источники для своей доставки", OwnDeliverySource, true, 256, false, false);
            }

            if(source.ToLower().Contains("OtherSourceTextBox".ToLower())) {
                OtherSource = _viewManager.ShowKeyboard("Источники для прочих доставок", OtherSource, true, 256, false, false);
            }

            WindowState = WindowState.Maximized;
        }

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated calls, or a finalizer after an explicit Dispose, do
            // nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _disposable?.Dispose();
                }

                // Runs on both the explicit and finalizer paths; the subscription's null filter
                // means this never resets the editors.
                Settings = null;
                disposedValue = true;
            }
        }

        ~WidgetSettingsViewModel()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            // Не изменяйте этот код. Разместите код очистки в методе "Dispose(bool disposing)".
            Dispose(disposing: true);
            // Stops the finalizer from running again after the explicit cleanup.
            GC.SuppressFinalize(this);
        }
    }
}
