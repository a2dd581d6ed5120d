using Xunit;

// The tests share the program's static state (settings file, API address), so they run one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
