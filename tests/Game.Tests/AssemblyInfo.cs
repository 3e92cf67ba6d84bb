// The game keeps global state (mt, loc, Prefs.Instance): tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
