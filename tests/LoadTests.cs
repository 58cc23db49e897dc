/*
 * Loads the plug-in through HostTest and checks that all 22 public fields across the On hook types
 * are set and that the Frogcat name is registered.
 */
using System.Linq;
using Xunit;

namespace Frogcat.Tests
{
    public class LoadTests : HostTest
    {
        [Fact]
        public void LoadingWiresEveryHookAndRegistersTheCharacter()
        {
            var hooks = typeof(On.Player).Assembly.GetTypes().Where(t => t.Namespace?.StartsWith("On") == true)
                .SelectMany(t => t.GetFields()).ToList();
            Assert.Equal(22, hooks.Count);
            Assert.All(hooks, hook => Assert.NotNull(hook.GetValue(null)));
            Assert.Contains("Frogcat", SlugcatStats.Name.values);
            Assert.Equal("Frogcat", SlugcatStats.getSlugcatName(Frogcat));
        }
    }
}
