// One test at a time: the app is a singleton and the unit stand-in binds the one UDP port 3610.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
