using Xunit;

// Mono's Windows Forms driver is not safe when several threads create windows at once (the test
// host crashes): the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
