/*
 * Checks the static RunTimeSettings store. Add replaces an existing key by default but keeps it
 * when its third argument is false. Remove reports whether the key existed and hands back its
 * value, or null when it did not.
 */
using NetSimControlLibrary;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The store is static, so tests sharing this collection name are kept by xUnit from running in
    /// parallel with each other.
    /// </summary>
    [Collection("RunTimeSettings")]
    public class RunTimeSettingsTests
    {
        [Fact]
        public void AddReplacesOrKeepsAndRemoveHandsBackTheValue()
        {
            RunTimeSettings.Add("test.key", "first");
            RunTimeSettings.Add("test.key", "second");
            Assert.Equal("second", RunTimeSettings.Get("test.key"));

            // With false, the existing "second" is kept and "third" is dropped.
            RunTimeSettings.Add("test.key", "third", false);
            Assert.Equal("second", RunTimeSettings.Get("test.key"));

            Assert.True(RunTimeSettings.Remove("test.key", out object removed));
            Assert.Equal("second", removed);
            Assert.Null(RunTimeSettings.Get("test.key"));
            // A second Remove of the same key returns false and sets the out value to null.
            Assert.False(RunTimeSettings.Remove("test.key", out removed));
            Assert.Null(removed);
        }
    }
}
