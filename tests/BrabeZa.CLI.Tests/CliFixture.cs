using BrabeZa.AppService.Tests;
using BrabeZa.UI.CLI;
using Xunit;

namespace BrabeZa.CLI.Tests;

/// <summary>The App Service as <see cref="AppServiceFixture"/> starts it, shared by the CLI's tests.</summary>
[CollectionDefinition(Name)]
public class AppServiceCollection : ICollectionFixture<AppServiceFixture>
{
    public const string Name = "App Service";
}

/// <summary>
/// Runs the CLI's own entry point with its console output captured. The App Service runs in the same process and logs
/// to the console from its own threads: only what the run itself writes (its async flow) is its output.
/// </summary>
public static class Cli
{
    private static readonly AsyncLocal<StringWriter> RunOutput = new();

    static Cli() => Console.SetOut(new FlowWriter(Console.Out));

    /// <summary>Runs the program as "BrabeZa.UI.CLI args..." does; returns its exit code and what it printed.</summary>
    public static async Task<(int Code, string Output)> Run(params string[] args)
    {
        var output = new StringWriter();
        RunOutput.Value = output;
        var code = await Program.Main(args);
        return (code, output.ToString());
    }

    private sealed class FlowWriter(TextWriter console) : TextWriter
    {
        public override System.Text.Encoding Encoding => console.Encoding;

        public override void Write(char value) => (RunOutput.Value ?? console).Write(value);

        public override void Write(string value) => (RunOutput.Value ?? console).Write(value);
    }
}
