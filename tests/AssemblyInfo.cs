using Xunit;

// The game keeps its state in statics (World.staticMap, Eleven.random, GraphicalMap) and reads files from
// the working directory, as the engine's single scene does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
