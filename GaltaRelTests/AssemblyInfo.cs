using Xunit;

// The tests share one database, one mail stand-in and the site-wide active sample MOU, so they run
// one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
