using System;
using System.Reactive.Disposables;
using System.Threading;
using System.Windows;
using CancelPlugin.App.Wpf.View;

namespace CancelPlugin
{
    public partial class InitPlugin
    {
        private static void InitializeUiDispatcher()
        {
            // Reuses an existing WPF application, such as one from the host, instead of starting a
            // second one.
            if (Application.Current != null) 
                return;

            using var uiThreadStartedSignal = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                // OnExplicitShutdown keeps the dispatcher alive when the last window closes, so
                // later windows can still open.
                var app = new Application
                {
                    ShutdownMode = ShutdownMode.OnExplicitShutdown
                };

                // событие срабатывает только после запуска приложения с помощью метода Run, переданного в старт процесса
                StartupEventHandler onStartup = null;
                onStartup = (sender, e) =>
                {
                    uiThreadStartedSignal.Set();
                    // Unsubscribes so the handler does not keep the signal alive after it is
                    // disposed.
                    app.Startup -= onStartup;
                };
                app.Startup += onStartup;

                app.Run();
            });
            // WPF requires an STA thread for its windows and dispatcher.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            // ожидание, пока не запустится приложение на новом потоке.
            // без этого обращение к Application.Current.Dispatcher может привести к NullReferenceException.
            uiThreadStartedSignal.WaitOne();
        }
        
        /// <summary>
        /// Invoke blocks until the window is created and shown on the UI thread.
        /// </summary>
        private void StartWidget() => Application.Current.Dispatcher.Invoke(() =>
        {
            new WidgetView().Show();
        });
    }
}
