using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.X3.SM;
using Caliburn.Micro;
using Xunit;

namespace BrabeZa.Client.Windows.Tests
{
    /// <summary>
    /// The start: App builds the container with ContainerInitializer.SetupContainer and every class is built
    /// from it (ShellViewModel, SetupViewModel and its installers, each screen); what nothing registered is
    /// injected as null. WPF doesn't run here, so the registrations are read from 027's built code (IL).
    /// </summary>
    public class ContainerTests
    {
        private static readonly Dictionary<short, OpCode> OpCodesByValue = typeof(OpCodes)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(f => (OpCode)f.GetValue(null))
            .ToDictionary(o => o.Value);

        private static readonly string ClientWindowsOutput = typeof(ContainerTests).Assembly
            .GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == nameof(ClientWindowsOutput)).Value;

        static ContainerTests()
        {
            AssemblyLoadContext.Default.Resolving += (context, name) =>
                File.Exists(Path.Combine(ClientWindowsOutput, name.Name + ".dll")) ? context.LoadFromAssemblyPath(Path.Combine(ClientWindowsOutput, name.Name + ".dll")) : null;
        }

        /// <summary>
        /// The Windows desktop framework (WPF, WinForms) doesn't load here: methods with its locals, or calls
        /// over its types, can't be read.
        /// </summary>
        private static bool IsWpf(FileNotFoundException e) =>
            !File.Exists(Path.Combine(ClientWindowsOutput, new AssemblyName(e.FileName).Name + ".dll"));

        private static IEnumerable<(OpCode Op, int Operand)> Instructions(MethodBase method)
        {
            byte[] il;
            try { il = method.GetMethodBody()?.GetILAsByteArray() ?? Array.Empty<byte>(); }
            catch (FileNotFoundException e) when (IsWpf(e)) { yield break; }
            for (var i = 0; i < il.Length;)
            {
                var op = il[i] == 0xFE ? OpCodesByValue[(short)(0xFE00 | il[i + 1])] : OpCodesByValue[il[i]];
                i += op.Size;
                var size = op.OperandType switch
                {
                    OperandType.InlineNone => 0,
                    OperandType.ShortInlineBrTarget or OperandType.ShortInlineI or OperandType.ShortInlineVar => 1,
                    OperandType.InlineVar => 2,
                    OperandType.InlineI8 or OperandType.InlineR => 8,
                    OperandType.InlineSwitch => 4 + 4 * BitConverter.ToInt32(il, i),
                    _ => 4
                };
                yield return (op, size == 4 ? BitConverter.ToInt32(il, i) : 0);
                i += size;
            }
        }

        /// <summary>
        /// What SetupContainer registers, read from its IL: (service, key) of each SyncSingleton,
        /// SyncSingletonHandler and Handler call with the implementation it builds, plus the view
        /// models and views it registers by name.
        /// </summary>
        private static (List<(Type Service, string Key)> Services, List<Type> Built) Registrations(Type[] types)
        {
            var services = new List<(Type, string)>();
            var built = new List<Type>();
            var setup = typeof(ContainerInitializer).GetMethod(nameof(ContainerInitializer.SetupContainer));
            string key = null;
            foreach (var (op, operand) in Instructions(setup))
            {
                if (op == OpCodes.Ldstr) key = setup.Module.ResolveString(operand);
                else if (op == OpCodes.Ldnull) key = null;
                else if (op == OpCodes.Callvirt || op == OpCodes.Call)
                {
                    var method = setup.Module.ResolveMethod(operand);
                    if (method.DeclaringType != typeof(Utils.AdvancedContainer) || !method.IsGenericMethod) continue;
                    var arguments = method.GetGenericArguments();
                    services.Add((arguments[0], method.GetParameters().Any(p => p.ParameterType == typeof(string)) ? key : null));
                    if (method.Name == nameof(Utils.AdvancedContainer.SyncSingleton)) built.Add(arguments.Last());
                }
            }
            foreach (var type in types.Where(t => t.IsPublic && !t.IsAbstract && !t.IsInterface &&
                                                  (t.Name.EndsWith("ViewModel") || t.Name.EndsWith("View"))))
            {
                services.Add((type, null));
                built.Add(type);
                services.AddRange(types.Where(t => t.IsInterface && t.Namespace == type.Namespace && t.Name == "I" + type.Name && t.IsAssignableFrom(type))
                    .Select(t => (t, (string)null)));
            }
            return (services, built);
        }

        /// <summary>
        /// The types T of each GetInstance&lt;T&gt; (handlers, App) and IoC.Get&lt;T&gt; call in the method, and each
        /// screen T of the state machine's RegisterStatus&lt;T&gt;, which the shell resolves with IoC.GetInstance
        /// (generic method instances; those over WPF types can't be resolved here and are no such call).
        /// </summary>
        private static IEnumerable<Type> Resolved(MethodBase method)
        {
            foreach (var (op, operand) in Instructions(method))
            {
                if (op != OpCodes.Call && op != OpCodes.Callvirt || operand >> 24 != 0x2B) continue;
                MethodBase called;
                try
                {
                    called = method.Module.ResolveMethod(operand, method.DeclaringType.IsGenericType ? method.DeclaringType.GetGenericArguments() : null,
                        method.IsGenericMethod ? method.GetGenericArguments() : null);
                }
                catch (FileNotFoundException e) when (IsWpf(e)) { continue; }
                var type = called.GetGenericArguments()[0];
                if (!type.IsGenericParameter && (called.DeclaringType == typeof(IoC) && called.Name == nameof(IoC.Get) ||
                                                 typeof(SimpleContainer).IsAssignableFrom(called.DeclaringType) && called.Name == nameof(SimpleContainer.GetInstance) ||
                                                 called.DeclaringType == typeof(X3.SM.IXvStateMachine) && called.Name == nameof(X3.SM.IXvStateMachine.RegisterStatus)))
                    yield return type;
            }
        }

        /// <summary>027's types that load here (those over WPF types don't).</summary>
        private static Type[] ClientTypes()
        {
            try { return typeof(ContainerInitializer).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        private static IEnumerable<MethodBase> Methods(Type[] types) =>
            types.SelectMany(t => t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                .Cast<MethodBase>().Concat(t.GetConstructors(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)));

        /// <summary>
        /// Item view models: the code builds them with new, one per location, language or shortcut, and their
        /// lists' templates show them; the name rule registers them too, but nothing resolves them.
        /// </summary>
        private static readonly Type[] Items =
        {
            typeof(X3.VPN.Locations.LocationViewModel), typeof(SpeedTest.SpeedTestEntryViewModel), typeof(Options.LanguageViewModel),
            typeof(X3.VPN.Shortcuts.AppShortcutViewModel), typeof(X3.VPN.Shortcuts.WebShortcutViewModel)
        };

        [Fact]
        public void EveryConstructorParameterOfARegisteredClassAndEveryResolvedTypeIsRegistered()
        {
            var types = ClientTypes();
            var (services, built) = Registrations(types);
            bool Registered(Type type, string key) =>
                services.Contains((type, key)) || key == null && services.Any(s => s.Service == type) ||
                type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Func<>) || type.GetGenericTypeDefinition() == typeof(IEnumerable<>));

            var missing = new List<string>();
            foreach (var type in built.Distinct().Except(Items))
            {
                var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
                foreach (var parameter in constructor?.GetParameters() ?? Array.Empty<ParameterInfo>())
                {
                    var key = parameter.GetCustomAttribute<ImportAttribute>()?.ContractName;
                    // A value type gets its default (as the shorter constructors pass it).
                    if (!parameter.ParameterType.IsValueType && !Registered(parameter.ParameterType, key))
                        missing.Add($"{type.FullName}({parameter.ParameterType.FullName} {parameter.Name}{(key == null ? "" : " [" + key + "]")})");
                }
            }
            foreach (var method in Methods(types))
            {
                foreach (var type in Resolved(method).Where(t => !Registered(t, null)))
                    missing.Add($"{method.DeclaringType.FullName}.{method.Name}: Get<{type.FullName}>");
            }
            Assert.True(missing.Count == 0, string.Join("\n", missing.Distinct()));
        }

        /// <summary>
        /// A screen is shown in the view Caliburn's ViewLocator finds for it: the view model's full name with
        /// ViewModel turned into View. Every view model the container registers and every screen the shell
        /// resolves (state machine, IoC.Get) needs one, or the window shows "Cannot find view".
        /// </summary>
        [Fact]
        public void EveryRegisteredViewModelAndResolvedScreenHasTheViewItsNameLeadsTo()
        {
            var types = ClientTypes();
            var (_, built) = Registrations(types);
            // Views derive from WPF types, which don't load here: their names are read from the metadata.
            using var pe = new PEReader(File.OpenRead(typeof(ContainerInitializer).Assembly.Location));
            var metadata = pe.GetMetadataReader();
            var defined = metadata.TypeDefinitions.Select(metadata.GetTypeDefinition)
                .Select(t => metadata.GetString(t.Namespace) + "." + metadata.GetString(t.Name)).ToHashSet();

            var screens = Methods(types).SelectMany(Resolved).Where(typeof(IScreen).IsAssignableFrom)
                .SelectMany(t => t.IsInterface ? built.Where(t.IsAssignableFrom) : new[] { t });
            // A base class of other view models is shown only as one of them.
            var viewModels = built.Where(t => t.Name.EndsWith("ViewModel") && !built.Any(b => b != t && t.IsAssignableFrom(b)));
            var missing = viewModels.Concat(screens).Distinct().Except(Items)
                .Where(t => !t.FullName.EndsWith("ViewModel") || !defined.Contains(t.FullName[..^"Model".Length]))
                .Select(t => t.FullName).ToList();
            Assert.True(missing.Count == 0, string.Join("\n", missing));
        }

        /// <summary>
        /// The state machine hands its state only to a screen that is IStateDriven (XvStateMachine.HandleStatus):
        /// each screen ShellViewModel.Define registers that has a CurrentState is activated through the machine and
        /// must hold the machine's state (ActivationViewModel and VpnViewModel never got it).
        /// </summary>
        [Fact]
        public void EveryScreenTheShellRegistersWithACurrentStateIsHandedTheMachinesState()
        {
            var define = typeof(X3.ShellViewModel).GetMethod("Define", BindingFlags.NonPublic | BindingFlags.Instance);
            var screens = Resolved(define).Distinct().Select(t => (Type: t, Property: t.GetProperty("CurrentState")))
                .Where(s => s.Property?.PropertyType == typeof(IState<ApplicationStatus, StatusParams>) && s.Property.CanWrite).ToList();
            Assert.Contains(screens, s => s.Type == typeof(X3.VPN.VpnViewModel));

            var missing = new List<string>();
            foreach (var (type, property) in screens)
            {
                var sm = new XvStateMachine();
                typeof(XvStateMachine).GetMethod(nameof(XvStateMachine.RegisterStatus)).MakeGenericMethod(type)
                    .Invoke(sm, new object[] { ApplicationStatus.NotConnected, null });
                // Built without its constructor: what the screen does with the state past storing it needs its services.
                var screen = (IScreen)RuntimeHelpers.GetUninitializedObject(type);
                sm.ActivateScreen = state => screen;
                sm.ActivateStatusExternally(ApplicationStatus.NotConnected);
                if (property.GetValue(screen) != sm.CurrentState) missing.Add(type.FullName);
            }
            Assert.True(missing.Count == 0, string.Join("\n", missing));
        }
    }
}
