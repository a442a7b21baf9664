using Xunit;

// The frame parser keeps its page list and product id in static fields: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
