using Xunit;

// The engine stand-in is one static world: the tests run one at a time, each from a cleared world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
