using Xunit;

// The game has singletons (scene manager, settings, map manager): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
