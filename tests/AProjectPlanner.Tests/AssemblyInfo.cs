using Xunit;

// The window tests share one store file (AProjectPlanner.xml beside the program) and the one
// WinForms thread, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
