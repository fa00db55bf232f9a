using Xunit;

// The app keeps static state (its SQLite connections, the Xamarin.Forms application): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
