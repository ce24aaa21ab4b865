using Xunit;

// The tests share process-wide state: the IIS stand-in, the settings, PATH and the DISM stand-in's
// state file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
