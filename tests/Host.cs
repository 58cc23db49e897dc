using System;
using FrogCat;
using RWCustom;
using UnityEngine;
using Xunit;

// The plug-in's hooks and the game's settings are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Frogcat.Tests
{
    /// <summary>
    /// Loads the plug-in once, as the loader does, puts the game's settings back before each test,
    /// and builds the scenes the host paths run in.
    /// </summary>
    public abstract class HostTest
    {
        static readonly Lazy<Plugin> plugin = new Lazy<Plugin>(() => new GameObject().AddComponent<Plugin>());
        protected static readonly SlugcatStats.Name Frogcat = new SlugcatStats.Name("Frogcat");

        protected HostTest()
        {
            _ = plugin.Value;
            ModManager.MSC = true;
            ModManager.Expedition = false;
            ModManager.CoopAvailable = false;
            PlayerGraphics.jollyColors = null;
            PlayerGraphics.customColors = null;
        }

        /// <summary>A story room of 20 x 15 open tiles, 400 x 300 units.</summary>
        protected static Room NewRoom(SlugcatStats.Name character)
        {
            RainWorldGame game = new RainWorldGame(new RainWorld(), character);
            return new Room(game, new World(game, false), 20, 15);
        }

        /// <summary>A player of the character on tile (x, y), with its graphics.</summary>
        protected static Player NewPlayer(Room room, SlugcatStats.Name character, int x = 5, int y = 3)
        {
            Player player = new Player(new AbstractCreature(room.world, new IntVector2(x, y), new PlayerState(0, character)), room.world);
            player.PlaceInRoom(room);
            player.InitiateGraphicsModule();
            return player;
        }

        /// <summary>Holds the input and runs the given ticks of the player and its graphics.</summary>
        protected static void Tick(Player player, Player.InputPackage input, int ticks = 1)
        {
            player.controllerInput = input;
            for (int i = 0; i < ticks; i++)
            {
                player.Update(false);
                (player.graphicsModule as PlayerGraphics).Update();
            }
        }
    }
}
