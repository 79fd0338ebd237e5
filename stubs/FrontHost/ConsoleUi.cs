// Stand-in of the POS front: its log and its dialogs, on the console.
using System;
using System.IO;
using Resto.Front.Api;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.UI;

namespace FrontHost
{
    public class ConsoleLog : ILog
    {
        private readonly TextWriter _output;

        public ConsoleLog(TextWriter output)
        {
            _output = output;
        }

        public void Error(string message) => _output.WriteLine($"[ERROR] {message}");

        public void Error(string message, Exception exception) => _output.WriteLine($"[ERROR] {message}: {exception}");

        public void Info(string message) => _output.WriteLine($"[INFO] {message}");

        public void Warn(string message) => _output.WriteLine($"[WARN] {message}");
    }

    public class ConsoleViewManager : IViewManager
    {
        private readonly TextReader _input;
        private readonly TextWriter _output;

        public ConsoleViewManager(TextReader input, TextWriter output)
        {
            _input = input;
            _output = output;
        }

        /// <summary>An empty PIN refuses the permission.</summary>
        public ICredentials ShowCheckPermissionPopup(string permissionCode, bool ignoreOwnPermissions)
        {
            _output.Write($"PIN for permission {permissionCode}: ");
            var pin = _input.ReadLine();
            return string.IsNullOrEmpty(pin) ? null : new Credentials(pin);
        }

        /// <summary>Only a positive whole number gives a result.</summary>
        public IInputDialogResult ShowInputDialog(string title, InputDialogTypes type, int initialValue)
        {
            _output.Write($"{title} [{initialValue}]: ");
            return int.TryParse(_input.ReadLine(), out var number) && number > 0 ? new NumberInputDialogResult(number) : null;
        }

        public string ShowKeyboard(string caption, string initialText, bool isMultiline, int maxTextLength, bool capitalize, bool isPassword)
        {
            _output.WriteLine($"{caption} (now: {initialText})");
            _output.Write("> ");
            return _input.ReadLine();
        }
    }
}
