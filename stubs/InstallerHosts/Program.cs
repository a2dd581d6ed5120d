// Stand-in for the Windows programs the installer runs: tapinstall.exe (devcon-like adapter driver
// tool), brabezadriverinstaller.exe (split-tunnel driver installer), nssm.exe (service wrapper),
// net.exe (service start/stop) and brabezad.exe (the engine, for its migrate command). The first
// argument names the program (the scripts in install/ and path/ pass it); each call changes the
// shared HostState, prints what the real program prints and exits with its exit code.
using System;
using System.IO;
using System.Linq;

namespace BrabeZa.InstallerHosts
{
    public static class Program
    {
        private const string SplitTunnelDriver = "brabezasplittunnel";

        public static int Main(string[] args)
        {
            var tool = args.FirstOrDefault();
            var rest = args.Skip(1).ToArray();
            switch (tool)
            {
                case "tapinstall": return TapInstall(rest);
                case "brabezadriverinstaller": return DriverInstaller(rest);
                case "nssm": return Nssm(rest);
                case "net": return Net(rest);
                case "brabezad": return Engine(rest);
                default:
                    Console.Error.WriteLine("usage: InstallerHosts tapinstall|brabezadriverinstaller|nssm|net|brabezad <args>");
                    return 2;
            }
        }

        private static string Arg(string[] args, int index) => index < args.Length ? args[index] : null;

        /// <summary>
        /// install|update &lt;inf&gt; &lt;device&gt;, remove &lt;device&gt;: the device's driver and adapter.
        /// </summary>
        private static int TapInstall(string[] args)
        {
            var command = Arg(args, 0);
            return HostState.Update(state =>
            {
                state.History.Add("tapinstall " + string.Join(" ", args));
                if ((command == "install" || command == "update") && args.Length == 3)
                {
                    var inf = args[1];
                    var device = args[2];
                    if (command == "update" && state.Adapter(device) == null)
                    {
                        Console.WriteLine("No devices were found.");
                        return 1;
                    }
                    if (state.Driver(device) == null)
                    {
                        state.Drivers.Add(new HostDriver
                        {
                            Name = device,
                            PathName = @"C:\Windows\system32\drivers\" + device + ".sys",
                            State = "Running"
                        });
                    }
                    // A second install for the same device adds no second adapter in this stub,
                    // whereas devcon install creates a new root-enumerated device on each call.
                    if (state.Adapter(device) == null)
                    {
                        state.Adapters.Add(new HostAdapter
                        {
                            ServiceName = device,
                            Name = device + " adapter (" + Path.GetFileName(inf.Replace('\\', '/')) + ")",
                            NetConnectionID = "Local Area Connection " + (state.Adapters.Count + 1),
                            NetEnabled = true
                        });
                    }
                    Console.WriteLine($"Updating drivers for {device} from {inf}.");
                    Console.WriteLine("Drivers installed successfully.");
                    return 0;
                }
                if (command == "remove" && args.Length == 2)
                {
                    // Removes the device (adapter); the driver service stays until it is deleted.
                    var removed = state.Adapters.RemoveAll(a => string.Equals(a.ServiceName, args[1], StringComparison.OrdinalIgnoreCase));
                    Console.WriteLine(removed == 0 ? "No devices were removed." : $"{removed} device(s) were removed.");
                    return 0;
                }
                // Bad arguments, like an update with no matching device, exit with 1 here, whereas
                // devcon uses 1 to mean a reboot is needed and exits with 2 for a failure and 3
                // for a usage error.
                Console.WriteLine("tapinstall: invalid arguments");
                return 1;
            });
        }

        /// <summary>
        /// install "&lt;sys&gt;", remove: the split-tunnel kernel driver service.
        /// </summary>
        private static int DriverInstaller(string[] args)
        {
            return HostState.Update(state =>
            {
                state.History.Add("brabezadriverinstaller " + string.Join(" ", args));
                switch (Arg(args, 0))
                {
                    case "install" when args.Length == 2:
                        if (state.Driver(SplitTunnelDriver) != null)
                        {
                            Console.WriteLine("The driver is already installed.");
                            return 1;
                        }
                        state.Drivers.Add(new HostDriver { Name = SplitTunnelDriver, PathName = args[1], State = "Running" });
                        Console.WriteLine("Driver installed.");
                        return 0;
                    case "remove":
                        var removed = state.Drivers.RemoveAll(d => d.Name == SplitTunnelDriver);
                        Console.WriteLine(removed == 0 ? "The driver is not installed." : "Driver removed.");
                        return removed == 0 ? 1 : 0;
                    default:
                        Console.WriteLine("usage: brabezadriverinstaller install <sys> | remove");
                        return 1;
                }
            });
        }

        /// <summary>
        /// install &lt;service&gt; &lt;program&gt;, set|get|reset &lt;service&gt; &lt;parameter&gt; [value], stop &lt;service&gt;,
        /// remove &lt;service&gt; confirm.
        /// </summary>
        private static int Nssm(string[] args)
        {
            return HostState.Update(state =>
            {
                state.History.Add("nssm " + string.Join(" ", args));
                var command = Arg(args, 0);
                var name = Arg(args, 1);
                var service = name == null ? null : state.Service(name);
                if (command == "install" && args.Length >= 3)
                {
                    if (service != null)
                    {
                        Console.Error.WriteLine("Error creating service!");
                        return 5;
                    }
                    // Only args[2] is kept, as the application; the words after it are ignored
                    // here, whereas nssm install stores them as the service's AppParameters.
                    service = new HostService { Name = name, Status = "Stopped" };
                    service.Parameters["Application"] = args[2];
                    state.Services.Add(service);
                    Console.WriteLine($"Service \"{name}\" installed successfully!");
                    return 0;
                }
                if (service == null)
                {
                    Console.Error.WriteLine($"Can't open service! OpenService(): The specified service does not exist as an installed service.");
                    return 3;
                }
                switch (command)
                {
                    case "set" when args.Length >= 3:
                        // Like nssm, the words after the parameter make up its value.
                        service.Parameters[args[2]] = string.Join(" ", args.Skip(3).Select(a => a.Contains(' ') ? "\"" + a + "\"" : a));
                        Console.WriteLine("Set parameter \"" + args[2] + "\" for service \"" + name + "\" to \"" + service.Parameters[args[2]] + "\".");
                        return 0;
                    case "get" when args.Length >= 3:
                        service.Parameters.TryGetValue(args[2], out var value);
                        Console.WriteLine(value);
                        return 0;
                    case "reset" when args.Length >= 3:
                        service.Parameters.Remove(args[2]);
                        return 0;
                    case "stop":
                        if (service.Status != "Running")
                        {
                            Console.Error.WriteLine($"{name}: STOP: The service has not been started.");
                            return 1;
                        }
                        service.Status = "Stopped";
                        Console.WriteLine($"{name}: STOP: The operation completed successfully.");
                        return 0;
                    case "remove" when Arg(args, 2) == "confirm":
                        state.Services.Remove(service);
                        Console.WriteLine($"Service \"{name}\" removed successfully!");
                        return 0;
                    default:
                        Console.Error.WriteLine("nssm: invalid arguments");
                        return 1;
                }
            });
        }

        /// <summary>
        /// start|stop &lt;service&gt;.
        /// </summary>
        private static int Net(string[] args)
        {
            return HostState.Update(state =>
            {
                state.History.Add("net " + string.Join(" ", args));
                // Without exactly one service name this stub reports an invalid name, whereas a
                // bare net start lists the started services.
                var service = args.Length == 2 ? state.Service(args[1]) : null;
                if (service == null)
                {
                    Console.Error.WriteLine("The service name is invalid.");
                    return 2;
                }
                switch (args[0].ToLowerInvariant())
                {
                    case "start" when service.Status == "Running":
                        Console.Error.WriteLine("The requested service has already been started.");
                        return 2;
                    case "start":
                        // The status changes at once here, whereas net start first prints that the
                        // service is starting and waits for it to report that it runs.
                        service.Status = "Running";
                        Console.WriteLine($"The {service.Name} service was started successfully.");
                        return 0;
                    case "stop" when service.Status != "Running":
                        Console.Error.WriteLine($"The {service.Name} service is not started.");
                        return 2;
                    case "stop":
                        service.Status = "Stopped";
                        Console.WriteLine($"The {service.Name} service was stopped successfully.");
                        return 0;
                    default:
                        Console.Error.WriteLine("The syntax of this command is: NET START | STOP service");
                        return 1;
                }
            });
        }

        /// <summary>
        /// --workdir &lt;dir&gt; ... migrate: moves the legacy user file (userdata2.dat) into the data files.
        /// </summary>
        private static int Engine(string[] args)
        {
            var workdirIndex = Array.IndexOf(args, "--workdir");
            if (args.LastOrDefault() != "migrate" || workdirIndex < 0 || workdirIndex + 1 >= args.Length)
            {
                Console.Error.WriteLine("brabezad: only --workdir <dir> ... migrate is supported here");
                return 1;
            }
            var workdir = args[workdirIndex + 1];
            var userFile = Path.Combine(workdir, "userdata2.dat");
            var migrated = File.Exists(userFile);
            if (migrated)
            {
                Directory.CreateDirectory(Path.Combine(workdir, "data"));
                File.Copy(userFile, Path.Combine(workdir, "data", "e21fb121.bin"), true);
            }
            HostState.Update(state =>
            {
                state.History.Add($"brabezad migrate {workdir}: {(migrated ? "migrated userdata2.dat" : "nothing to migrate")}");
                return 0;
            });
            Console.WriteLine(migrated ? "Migration complete." : "Nothing to migrate.");
            return 0;
        }
    }
}
