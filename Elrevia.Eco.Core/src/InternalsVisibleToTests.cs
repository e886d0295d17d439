using System.Runtime.CompilerServices;

// The tests read the lock region definitions, whose lookups are internal to the core.
[assembly: InternalsVisibleTo("AProjectPlanner.Tests")]
