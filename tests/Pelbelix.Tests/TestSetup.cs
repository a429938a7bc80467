using Xunit;

// The app keeps its signed-in user in one settings file and its pages on one main loop, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
