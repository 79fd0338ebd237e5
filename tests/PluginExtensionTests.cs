/*
 * Tests for the plug-in extension helpers: the Serilog sink that writes to the front's log, the
 * CompositeDisposable extensions that build operations, plug-ins and payment processors, and the
 * MVVM base property setter. The sink and payment tests change the static front context
 * (FrontContext.Log, FrontContext.Operations), so they rely on the assembly-wide serial run. The
 * private types at the end are the types the extensions build, and they record what their
 * constructors received.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using FrontHost;
using Plugin.Extension;
using Plugin.Extension.Logger;
using Plugin.Extension.Wpf;
using Resto.Front.Api;
using Serilog;
using Serilog.Events;
using Serilog.Parsing;
using Xunit;
using FrontContext = Resto.Front.Api.PluginContext;

namespace CancelPlugin.Tests
{
    public class PluginExtensionTests
    {
        [Fact]
        public void IikoSerilogSink_SendsErrorAndInformationAsSuch_AndEveryOtherLevelAsWarn()
        {
            var output = new StringWriter();
            // The sink writes through the static front log, so swapping in a ConsoleLog over a
            // StringWriter lets the test read back each written line.
            FrontContext.Log = new ConsoleLog(output);
            var sink = new IikoSerilogSink(null);

            // The event has no properties, so the rendered message is just the template text.
            void Emit(LogEventLevel level, string text, Exception exception = null) =>
                sink.Emit(new LogEvent(DateTimeOffset.Now, level, exception, new MessageTemplateParser().Parse(text), Enumerable.Empty<LogEventProperty>()));

            // The expected output shows an exception appended after a colon as its type and
            // message; with no exception the message stands alone.
            Emit(LogEventLevel.Error, "failed", new InvalidOperationException("boom"));
            Emit(LogEventLevel.Error, "failed alone");
            Emit(LogEventLevel.Information, "info");
            Emit(LogEventLevel.Warning, "warning");
            Emit(LogEventLevel.Fatal, "fatal");
            Emit(LogEventLevel.Debug, "debug");
            Emit(LogEventLevel.Verbose, "verbose");

            // Error maps to ERROR and Information to INFO, while Warning, Fatal, Debug and Verbose
            // all map to WARN; empty entries are dropped so the trailing newline adds no element.
            Assert.Equal(
                new[]
                {
                    "[ERROR] failed: System.InvalidOperationException: boom", "[ERROR] failed alone", "[INFO] info",
                    "[WARN] warning", "[WARN] fatal", "[WARN] debug", "[WARN] verbose",
                },
                output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void AddOperation_CreatesTheOperationWithSetAndLoggerInTheSet_AndNothingForANullSet()
        {
            var logger = new LoggerConfiguration().CreateLogger();
            var set = new CompositeDisposable();

            // The call on a null set must neither throw nor build anything, so the set still holds
            // one item.
            set.AddOperation<Operation>(logger);
            ((CompositeDisposable)null).AddOperation<Operation>(logger);

            var operation = Assert.IsType<Operation>(Assert.Single(set));
            Assert.Same(set, operation.Set);
            Assert.Same(logger, operation.Logger);
            // Created is static and no other test builds Operation, so a count of 1 shows the
            // null-set call constructed nothing.
            Assert.Equal(1, Operation.Created);
        }

        [Fact]
        public void CreatePlugin_ReturnsThePluginWithoutAddingIt_AndThrowsForANullSet()
        {
            var set = new CompositeDisposable();

            var plugin = set.CreatePlugin<SetPlugin>();

            Assert.Same(set, plugin.Set);
            // Unlike AddOperation, CreatePlugin hands the set to the constructor but leaves the
            // plug-in out of it.
            Assert.Empty(set);
            Assert.Throws<ArgumentNullException>(() => ((CompositeDisposable)null).CreatePlugin<SetPlugin>());
        }

        [Fact]
        public void AddPaymentProcessor_RegistersWithTheFrontUntilTheSetIsDisposed_AndIsSkippedWithoutOperations()
        {
            // TextWriter.Null discards the front's log, and Install connects this front to the
            // static context that the registration goes through.
            var front = new Front(new FrontData(), TextWriter.Null);
            front.Install();
            var set = new CompositeDisposable();

            set.AddPaymentProcessor<PaymentProcessor>();

            Assert.IsType<PaymentProcessor>(Assert.Single(front.PaymentSystems));
            // Disposing the set undoes the registration, so the processor stays registered only
            // while the set lives.
            set.Dispose();
            Assert.Empty(front.PaymentSystems);

            // With no Operations in the front context, the extension adds nothing to the set and
            // does not throw.
            FrontContext.Operations = null;
            var withoutFront = new CompositeDisposable();
            withoutFront.AddPaymentProcessor<PaymentProcessor>();
            Assert.Empty(withoutFront);
        }

        [Fact]
        public void BaseMvvmPropertySet_RaisesPropertyChangedOnceForANewValue_AndNotForAnEqualOne()
        {
            var model = new Model();
            var raised = new List<string>();
            model.PropertyChanged += (sender, args) => raised.Add(args.PropertyName);

            model.Name = "a";
            // Assigning an equal value again must raise nothing, so only one name is recorded.
            model.Name = "a";

            Assert.Equal(new[] { nameof(Model.Name) }, raised);
        }

        /// <summary>
        /// Stores the set and logger it was given so the AddOperation test can compare them by
        /// reference.
        /// </summary>
        private class Operation : IDisposable
        {
            public static int Created;

            public Operation(CompositeDisposable set, ILogger logger)
            {
                Created++;
                Set = set;
                Logger = logger;
            }

            public CompositeDisposable Set { get; }

            public ILogger Logger { get; }

            public void Dispose()
            {
            }
        }

        private class SetPlugin : IDisposable
        {
            public SetPlugin(CompositeDisposable set) => Set = set;

            public CompositeDisposable Set { get; }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Minimal processor used only to check registration and removal.
        /// </summary>
        private class PaymentProcessor : IPaymentProcessor
        {
        }

        /// <summary>
        /// Name goes through the base Set(ref field, value) helper that the MVVM test checks.
        /// </summary>
        private class Model : BaseMvvmProperty
        {
            private string _name;

            public string Name
            {
                get => _name;
                set => Set(ref _name, value);
            }
        }
    }
}
