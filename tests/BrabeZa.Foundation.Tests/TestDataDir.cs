using System;
using System.IO;
using BrabeZa.Common.Shared.IO;
using Xunit;

// The data folder is process-wide, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrabeZa.Foundation.Tests
{
    /// <summary>
    /// Points every data area at a fresh temporary folder for one test.
    /// </summary>
    public sealed class TestDataDir : IDisposable
    {
        public TestDataDir()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "brabeza-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            DiskAreaPaths.DataRoot = Path;
        }

        public string Path { get; }

        public void Dispose()
        {
            DiskAreaPaths.DataRoot = null;
            Directory.Delete(Path, true);
        }
    }
}
