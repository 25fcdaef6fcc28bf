/*
 * Declares the Player test collection with parallel runs turned off, so the test classes in it run
 * one at a time.
 */
using Xunit;

[CollectionDefinition ("Player", DisableParallelization = true)]
public class PlayerCollection {
}
