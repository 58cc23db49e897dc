/*
 * Checks the character's identity and rules against White: its place in the select menu and
 * timeline, its name and default colour, its stats, its insect-only diet on a 7-pip meter, and a
 * new story starting in its own den with a shorter rain cycle. Safari, expedition and a start map
 * must instead leave the game's den. Each test builds fresh games or rooms, relying on HostTest to
 * reset the shared settings.
 */
using System;
using MoreSlugcats;
using RWCustom;
using UnityEngine;
using Xunit;

namespace Frogcat.Tests
{
    /// <summary>Select menu and identity, stats, food, story start.</summary>
    public class IdentityTests : HostTest
    {
        static readonly SlugcatStats.Name Rivulet = MoreSlugcatsEnums.SlugcatStatsName.Rivulet, White = SlugcatStats.Name.White;

        [Fact]
        public void MenuAndTimelineListTheCharacterWithItsNameAndColour()
        {
            Assert.Equal(Frogcat, new Menu.SlugcatSelectMenu().slugcatColorOrder[^1]);
            var timeline = SlugcatStats.getSlugcatTimelineOrder();
            // Frogcat must sit immediately before Rivulet in the timeline.
            Assert.Equal(Array.IndexOf(timeline, Rivulet) - 1, Array.IndexOf(timeline, Frogcat));
            Assert.Equal("Frogcat", SlugcatStats.getSlugcatName(Frogcat));
            Assert.Equal(new Color(0.4f, 0.6f, 0.25f), PlayerGraphics.DefaultSlugcatColor(Frogcat));
            Assert.Equal("The White", SlugcatStats.getSlugcatName(White));
            Assert.Equal(Color.white, PlayerGraphics.DefaultSlugcatColor(White));
        }

        [Fact]
        public void StatsAreTheCharactersOwnAndOthersKeepTheGames()
        {
            var stats = new SlugcatStats(Frogcat, false);
            // The tuples compare the three factors exactly, so the values must match to the float.
            Assert.Equal((0.95f, 0.3f, 1.2f), (stats.bodyWeightFac, stats.lungsFac, stats.runspeedFac));
            var other = new SlugcatStats(White, false);
            Assert.Equal((1f, 1f, 1f), (other.bodyWeightFac, other.lungsFac, other.runspeedFac));
        }

        [Fact]
        public void OnlyInsectsFeedTheCharacterFourfold()
        {
            Room room = NewRoom(Frogcat);
            Player player = NewPlayer(room, Frogcat);
            Assert.Equal(new IntVector2(7, 7), SlugcatStats.SlugcatFoodMeter(Frogcat));
            Assert.Equal((7, 7), (player.slugcatStats.maxFood, player.slugcatStats.foodToHibernate));
            var at = new AbstractCreature(room.world, new IntVector2(2, 2), null);
            player.ObjectEaten(new DangleFruit(at));
            // A fruit adds nothing, not even a quarter point.
            Assert.Equal((0, 0), (player.FoodInStomach, player.playerState.quarterFoodPoints));
            // Food after each meal goes to 1, then 5 after the centipede, then 7 after the
            // swarmer.
            player.ObjectEaten(new Fly(at, room.world));
            Assert.Equal(1, player.FoodInStomach);
            player.ObjectEaten(new Centipede(at, room.world, 1f));
            Assert.Equal(5, player.FoodInStomach);
            player.ObjectEaten(new OracleSwarmer(at, room.world));
            Assert.Equal(7, player.FoodInStomach);
        }

        [Fact]
        public void OtherCharactersEatAsTheGameSays()
        {
            Room room = NewRoom(White);
            Player player = NewPlayer(room, White);
            player.ObjectEaten(new DangleFruit(new AbstractCreature(room.world, new IntVector2(2, 2), null)));
            Assert.Equal(1, player.FoodInStomach);
        }

        [Fact]
        public void ANewStoryStartsInTheCharactersDenWithHalfCycles()
        {
            var game = new RainWorldGame(new RainWorld(), Frogcat);
            Assert.Equal("MA_A03", (game.session as StoryGameSession).saveState.denPosition);
            var otherGame = new RainWorldGame(new RainWorld(), White);
            Assert.NotEqual("MA_A03", (otherGame.session as StoryGameSession).saveState.denPosition);
            // Both rain cycles get the same timer; the character's game gets half the White game's
            // length, by integer division, unless its World is built with the flag set, which
            // keeps the full length.
            int full = new RainCycle(new World(otherGame, false), 10f).cycleLength;
            Assert.Equal(full / 2, new RainCycle(new World(game, false), 10f).cycleLength);
            Assert.Equal(full, new RainCycle(new World(game, true), 10f).cycleLength);
        }

        [Theory]
        [InlineData("safari")]
        [InlineData("expedition")]
        [InlineData("start map")]
        public void SafariExpeditionOrAStartMapKeepTheGamesDen(string setting)
        {
            var rainWorld = new RainWorld();
            // Each case turns on one setting; the start map is empty in the other two.
            rainWorld.safariMode = setting == "safari";
            // Both the session's and the mod manager's expedition flags are set; HostTest clears
            // ModManager.Expedition before the next test.
            rainWorld.ExpeditionMode = ModManager.Expedition = setting == "expedition";
            rainWorld.setup.startMap = setting == "start map" ? "HI_A01" : "";
            string den = (new RainWorldGame(rainWorld, Frogcat).session as StoryGameSession).saveState.denPosition;
            string gameDen = (new RainWorldGame(rainWorld, SlugcatStats.Name.White).session as StoryGameSession).saveState.denPosition;
            // The character's den must equal White's under the same settings.
            Assert.Equal(gameDen, den);
            Assert.NotEqual("MA_A03", den);
        }
    }
}
