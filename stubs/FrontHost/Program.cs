// Stand-in of the POS front: loads the plug-in from Plugin.dll with the orders of a JSON file,
// then takes commands: a plugins-menu button number presses it, `add FILE` adds orders, `quit`
// unloads the plug-in.
using System;
using System.Reflection;

namespace FrontHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: FrontHost.exe PATH/Plugin.dll ORDERS.json");
                return 1;
            }

            var front = new Front(FrontData.Load(args[1]), Console.Out);
            var viewManager = new ConsoleViewManager(Console.In, Console.Out);
            front.Install();
            var plugin = front.CreatePlugin(Assembly.LoadFrom(args[0]));

            while (true)
            {
                Console.WriteLine("Plugins menu:");
                for (var i = 0; i < front.MenuButtons.Count; i++)
                    Console.WriteLine($"  {i + 1}. {front.MenuButtons[i].Caption}");
                Console.WriteLine("Commands: a button number, add FILE, quit");
                Console.Write("> ");
                var line = Console.ReadLine()?.Trim();
                if (line == null || line == "quit")
                    break;

                try
                {
                    if (int.TryParse(line, out var number) && number >= 1 && number <= front.MenuButtons.Count)
                        front.MenuButtons[number - 1].Callback((viewManager, null));
                    else if (line.StartsWith("add "))
                        front.AddOrders(FrontData.Load(line.Substring(4).Trim()).Orders);
                    else
                        Console.WriteLine($"Unknown command: {line}");
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Failed: {e}");
                }
            }

            plugin.Dispose();
            return 0;
        }
    }
}
