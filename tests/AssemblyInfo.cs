// The engine stand-in is static, as Unity's is: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
