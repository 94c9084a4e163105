using Xunit;

// The game keeps its singletons in statics, as Unity games do: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
