using System;
using System.IO;
using System.Linq;
using Autofac;
using FrontHost;
using Plugin;
using Plugin.Extension;
using Serilog;
using Xunit;

// The front's PluginContext and the container are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CancelPlugin.Tests
{
    /// <summary>
    /// The only tests that register in or read ServiceProvider's static container, which is built
    /// once per run when the plug-in starts.
    /// </summary>
    public class PluginLifecycleTests
    {
        [Fact]
        public void Start_AddsSettingsButtonAndLogger_UnloadLogsAndReleasesTheButton()
        {
            var output = new StringWriter();
            var front = new Front(new FrontData(), output);
            front.Install();

            var plugin = front.CreatePlugin(typeof(EntryPoint).Assembly);

            Assert.Equal(new[] { "Конфигурация плагина отмены заказа" }, front.MenuButtons.Select(b => b.Caption));
            ServiceProvider.Container.Resolve<ILogger>().Information("Front log check {Value}", 42);
            Assert.Contains("[INFO] Front log check 42", output.ToString());

            plugin.Dispose();

            Assert.Empty(front.MenuButtons);
            Assert.Contains("[INFO] Интеграция виджета, успешно выгружена", output.ToString());

            // InitPlugin, which EntryPoint does not keep (here its start failed without WPF), must
            // not log an unload when it is collected.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.DoesNotContain("Виджет плагина отмены был успешно выгружен", output.ToString());
        }
    }
}
