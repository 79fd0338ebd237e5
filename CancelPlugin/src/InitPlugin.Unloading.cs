using System;
using System.Reactive.Disposables;
using Plugin.Extension;
using Resto.Front.Api;

namespace CancelPlugin
{
    public partial class InitPlugin
    {
        private readonly CompositeDisposable _disposables;

        /// <summary>
        /// Runs at most once per instance; the unload is logged only on the first explicit
        /// Dispose, never from the finalizer, where the logger may already be gone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Owned disposables are released only on an explicit Dispose, never from the
                    // finalizer.
                    _disposables?.Dispose();
                    PluginContext.Logger.Information("Виджет плагина отмены был успешно выгружен");
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Finalizer path skips the composite and the log line, so only the flag is touched.
        /// </summary>
        ~InitPlugin()
        {
            Dispose(false);
        }

        // Этот код добавлен для правильной реализации шаблона высвобождаемого класса.
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }
    }
}
