// Stand-in for the WiX v3 Burn engine (burn.exe with mbahost): loads the bootstrapper application through
// BootstrapperCore's own BootstrapperApplicationFactory (App.config names the assembly, as a bundle's
// BootstrapperCore.config does), gives it an engine with bundle variables, and plays detect, plan and apply
// from a scenario file. Everything the application asks for is written to standard output as "HOST: ..."
// lines, and its Burn log as "LOG ...: " lines. The exit code is the one the application quits with.
using System;
using System.Collections.Concurrent;
using System.IO;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Newtonsoft.Json;

namespace BurnHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: mono BurnHost.exe <scenario.json>");
                return 2;
            }

            var scenario = JsonConvert.DeserializeObject<Scenario>(File.ReadAllText(args[0]), new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            var engine = new HostEngine(scenario, Path.GetDirectoryName(Path.GetFullPath(args[0])));
            var command = HostEngine.ParseCommand(scenario.CommandLine);
            engine.Record($"Command Action={command.Action} Display={command.Display} CommandLine=\"{scenario.CommandLine}\"");

            IBootstrapperApplicationFactory factory = new BootstrapperApplicationFactory();
            var application = factory.Create(engine, ref command);
            engine.Application = application;
            application.OnStartup();

            return engine.RunLoop(TimeSpan.FromSeconds(60));
        }
    }
}
