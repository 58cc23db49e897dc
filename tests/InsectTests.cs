/*
 * Tests the insect tongue on a pick-up press: with nothing in reach it shoots at the nearest
 * reachable fly and reels it into a hand, eats cosmetic insects for food, and holds back when the
 * prey is walled off, too far or held, or when something lies within reach. The helpers place
 * flies, fruit and cosmetic insects by tile, 20 units a tile, in a HostTest room, and
 * TickUntilRetracted keeps pressing pick-up until the tongue is back.
 */
using RWCustom;
using UnityEngine;
using Xunit;
using Mode = Player.Tongue.Mode;

namespace Frogcat.Tests
{
    /// <summary>The insect tongue on a pick-up press.</summary>
    public class InsectTests : HostTest
    {
        static readonly Player.InputPackage PickUp = new Player.InputPackage { pckp = true }, None = new Player.InputPackage();

        static T Place<T>(Room room, T obj) where T : PhysicalObject
        {
            obj.PlaceInRoom(room);
            return obj;
        }

        static Fly NewFly(Room room, int x, int y) => Place(room, new Fly(new AbstractCreature(room.world, new IntVector2(x, y), null), room.world));

        static DangleFruit NewFruit(Room room, int x, int y) => Place(room, new DangleFruit(new AbstractPhysicalObject(room.world, new IntVector2(x, y))));

        static CosmeticInsect NewInsect(Room room, Vector2 pos)
        {
            CosmeticInsect insect = new CosmeticInsect(room, pos);
            room.insectCoordinator.AddInsect(insect);
            return insect;
        }

        static void TickUntilRetracted(Player player)
        {
            // Capped at 40 ticks so a tongue that never retracts fails the next assertion instead
            // of looping forever.
            for (int i = 0; i < 40 && player.tongue.mode != Mode.Retracted; i++)
            {
                Tick(player, PickUp);
            }
        }

        [Fact]
        public void APickUpWithNothingToTakeReelsInTheNearestFlyToAHand()
        {
            Room room = NewRoom(Frogcat);
            Player player = NewPlayer(room, Frogcat);
            Fly fly = NewFly(room, 12, 3);
            Tick(player, PickUp);
            // The shot's mode is checked by its name, ShootingOutFrog, rather than against a Mode
            // field.
            Assert.Equal("ShootingOutFrog", player.tongue.mode?.value);
            // A positive dot product means the tongue leaves towards the fly, seven tiles to the
            // right.
            Assert.True(Vector2.Dot(player.tongue.vel, fly.firstChunk.pos - player.mainBodyChunk.pos) > 0f);
            TickUntilRetracted(player);
            Assert.Equal(Mode.Retracted, player.tongue.mode);
            Assert.Same(fly, player.grasps[0]?.grabbed);
            Assert.Null(player.tongue.attachedChunk);
        }

        [Fact]
        public void CosmeticInsectsAreEatenForAnEighthOfAFoodPointEach()
        {
            Room room = NewRoom(Frogcat);
            Player player = NewPlayer(room, Frogcat);
            // The player stands near (110, 70), so this insect is 140 units straight to the right.
            CosmeticInsect insect = NewInsect(room, new Vector2(250f, 70f));
            Tick(player, PickUp, 2);
            Assert.DoesNotContain(insect, room.insectCoordinator.allInsects);
            Assert.DoesNotContain(insect, room.updateList);
            Assert.True(insect.slatedForDeletion);
            Assert.Equal(Mode.Retracting, player.tongue.mode);
            // The insect is eaten and removed after two ticks, with the tongue already coming
            // back, yet one insect alone earns no quarter point.
            Assert.Equal(0, player.playerState.quarterFoodPoints);

            TickUntilRetracted(player);
            NewInsect(room, new Vector2(250f, 70f));
            Tick(player, None);
            Tick(player, PickUp, 2);
            // A second insect completes the quarter point: two eighths make one quarter.
            Assert.Equal(1, player.playerState.quarterFoodPoints);
        }

        [Theory]
        [InlineData("behind a wall")]
        [InlineData("out of reach")]
        [InlineData("already held")]
        public void NoShotAtAnInsectThatCantBeReached(string where)
        {
            Room room = NewRoom(Frogcat);
            Player player = NewPlayer(room, Frogcat);
            Fly fly = NewFly(room, where == "out of reach" ? 19 : 12, 3);
            // The wall exists only in the first case: column 8, full height, between the player at
            // column 5 and the fly at column 12.
            for (int y = 0; y < 15 && where == "behind a wall"; y++)
            {
                room.GetTile(8, y).Terrain = Room.Tile.TerrainType.Solid;
            }
            if (where == "already held")
            {
                // A White player at tile 15 holds the fly through a grasp added to the fly's
                // grabbedBy list.
                fly.grabbedBy.Add(new Creature.Grasp(NewPlayer(room, SlugcatStats.Name.White, 15, 3), fly, 0));
            }
            Tick(player, PickUp);
            Assert.Equal(Mode.Retracted, player.tongue.mode);
        }

        [Fact]
        public void SomethingWithinReachIsPickedUpInsteadOfAShot()
        {
            Room room = NewRoom(Frogcat);
            Player player = NewPlayer(room, Frogcat);
            NewFly(room, 12, 3);
            // The fruit lies one tile from the player, within reach of a plain grab.
            DangleFruit fruit = NewFruit(room, 6, 3);
            Tick(player, PickUp);
            Assert.Same(fruit, player.grasps[0]?.grabbed);
            Assert.Equal(Mode.Retracted, player.tongue.mode);
        }

        [Fact]
        public void WithBothHandsFullTheTongueShootsAllTheSame()
        {
            Room room = NewRoom(Frogcat);
            Player player = NewPlayer(room, Frogcat);
            player.SlugcatGrab(NewFruit(room, 5, 3), 0);
            player.SlugcatGrab(NewFruit(room, 5, 3), 1);
            // This third fruit lies within reach but can't be taken with both hands full, so the
            // tongue fires at the fly instead.
            NewFruit(room, 6, 3);
            NewFly(room, 12, 3);
            Tick(player, PickUp);
            Assert.Equal("ShootingOutFrog", player.tongue.mode?.value);
        }

        [Fact]
        public void AShotThatHitsTerrainWithNoPreyIsCancelled()
        {
            Room room = NewRoom(Frogcat);
            // Column 9 becomes a full-height wall; after one tick the tongue must already be
            // retracting with the insect still in the coordinator.
            for (int y = 0; y < 15; y++)
            {
                room.GetTile(9, y).Terrain = Room.Tile.TerrainType.Solid;
            }
            Player player = NewPlayer(room, Frogcat);
            CosmeticInsect insect = NewInsect(room, new Vector2(140f, 70f));
            Tick(player, PickUp);
            Assert.Equal(Mode.Retracting, player.tongue.mode);
            Assert.Contains(insect, room.insectCoordinator.allInsects);
        }
    }
}
