/*
 * Tests the character's tongue on a jump: only a fresh jump in mid-air shoots it, forward and up
 * with a lean from the body's fall or straight up with up held, and other characters have no
 * tongue at all. It then checks what the tip meets: a ceiling it sticks to and pulls the body
 * towards, a powered zap coil that kills the player and frees the tongue, a nearby creature it
 * attaches to, or nothing, when it turns back and retracts. Rooms are 20 units a tile, so the
 * player on tile (5, 3) stands near (110, 70).
 */
using RWCustom;
using UnityEngine;
using Xunit;
using Mode = Player.Tongue.Mode;

namespace Frogcat.Tests
{
    /// <summary>The tongue and the grapple on a mid-air jump.</summary>
    public class TongueTests : HostTest
    {
        static readonly Player.InputPackage Jump = new Player.InputPackage { jmp = true }, JumpUp = new Player.InputPackage { jmp = true, y = 1 };

        /// <summary>
        /// The default tolerance of 0.01 units makes the direction checks near exact.
        /// </summary>
        static void AssertNear(Vector2 expected, Vector2 actual, float within = 0.01f) => Assert.True(Vector2.Distance(expected, actual) < within, $"expected {expected}, got {actual}");

        static void SetSolid(Room room, int x, int y) => room.GetTile(x, y).Terrain = Room.Tile.TerrainType.Solid;

        [Fact]
        public void OnlyTheCharacterGetsItsShortTongue()
        {
            Room room = NewRoom(Frogcat);
            Player.Tongue tongue = NewPlayer(room, Frogcat).tongue;
            Assert.Equal((120f, 80f, 80f), (tongue.maxRopeLength, tongue.idealRopeLength, tongue.baseIdealRopeLength));
            Assert.Null(NewPlayer(room, SlugcatStats.Name.White).tongue);
        }

        [Fact]
        public void AFreshMidAirJumpShootsForwardUpAndLeansWithTheBody()
        {
            Player player = NewPlayer(NewRoom(Frogcat), Frogcat);
            player.mainBodyChunk.vel = new Vector2(0f, -3f);
            Tick(player, Jump);
            Assert.Equal(Mode.ShootingOut, player.tongue.mode);
            // Falling at 3 units a tick, the expected direction is (1, 0.7) normalised, about
            // (0.82, 0.57), plus (0, -0.2), normalised again to about (0.91, 0.41).
            AssertNear((new Vector2(1f, 0.7f).normalized + new Vector2(0f, -0.2f)).normalized, player.tongue.vel.normalized);

            Player up = NewPlayer(NewRoom(Frogcat), Frogcat);
            Tick(up, JumpUp);
            AssertNear(new Vector2(0f, 1f), up.tongue.vel.normalized);
        }

        [Fact]
        public void AHeldJumpOrStandingOnGroundShootsNothing()
        {
            Player held = NewPlayer(NewRoom(Frogcat), Frogcat);
            // Setting input[0] to Jump beforehand makes the tick's jump read as one already held
            // rather than a new press.
            held.input[0] = Jump;
            Tick(held, Jump);
            Assert.Equal(Mode.Retracted, held.tongue.mode);

            Room room = NewRoom(Frogcat);
            // A solid tile under the player at (5, 1) grounds it, which canJump > 0 confirms.
            SetSolid(room, 5, 0);
            Player standing = NewPlayer(room, Frogcat, 5, 1);
            Tick(standing, Jump);
            Assert.True(standing.canJump > 0);
            Assert.Equal(Mode.Retracted, standing.tongue.mode);
        }

        [Fact]
        public void AnotherCharacterJumpingMidAirShootsNothing()
        {
            Player player = NewPlayer(NewRoom(SlugcatStats.Name.White), SlugcatStats.Name.White);
            Tick(player, Jump);
            Assert.Null(player.tongue);
        }

        [Fact]
        public void TheTongueSticksToTheCeilingAndPullsTheBodyUp()
        {
            Room room = NewRoom(Frogcat);
            for (int x = 0; x < 20; x++)
            {
                // Row 10 across the whole room makes a ceiling from y 200 to 220; the tongue
                // should stick just under it at y 199, straight above the body's x of 110.
                SetSolid(room, x, 10);
            }
            Player player = NewPlayer(room, Frogcat);
            Tick(player, JumpUp, 3);
            Assert.Equal(Mode.AttachedToTerrain, player.tongue.mode);
            AssertNear(new Vector2(110f, 199f), player.tongue.terrainStuckPos);
            Tick(player, JumpUp, 5);
            // Five more ticks must raise the body above y 80, higher than where it started.
            Assert.True(player.mainBodyChunk.pos.y > 80f);
            Assert.Equal(Mode.AttachedToTerrain, player.tongue.mode);
        }

        [Fact]
        public void StuckOnAPoweredZapCoilTheTongueLetsGoAndThePlayerDies()
        {
            Room room = NewRoom(Frogcat);
            for (int x = 0; x < 20; x++)
            {
                SetSolid(room, x, 10);
            }
            // The coil's rectangle spans y 190 to 220, taking in the ceiling row and the point at
            // y 199 where the tongue sticks.
            ZapCoil coil = new ZapCoil(room, new FloatRect(0f, 190f, 400f, 220f));
            room.zapCoils.Add(coil);
            Player player = NewPlayer(room, Frogcat);
            Tick(player, JumpUp, 4);
            Assert.True(player.dead);
            Assert.Equal(1, coil.zapCount);
            Assert.Equal(Mode.Retracted, player.tongue.mode);
            // The dead body is left falling at about 12 units a tick, within 0.5.
            AssertNear(new Vector2(0f, -12f), player.mainBodyChunk.vel, 0.5f);
        }

        [Fact]
        public void TheTongueSticksToACreatureCloseToTheBody()
        {
            Room room = NewRoom(Frogcat);
            Player player = NewPlayer(room, Frogcat);
            Fly fly = new Fly(new AbstractCreature(room.world, new IntVector2(5, 6), null), room.world);
            fly.PlaceInRoom(room);
            // The fly is moved 70 units straight above the body, onto the upward path of the
            // tongue.
            fly.firstChunk.pos = new Vector2(110f, 140f);
            Tick(player, JumpUp);
            Assert.Equal(Mode.AttachedToObject, player.tongue.mode);
            Assert.Same(fly.firstChunk, player.tongue.attachedChunk);
        }

        [Fact]
        public void ATongueThatTurnsBackRetractsNearTheBody()
        {
            Player player = NewPlayer(NewRoom(Frogcat), Frogcat);
            Tick(player, Jump);
            // Jump stays pressed each tick; the cap of 40 ticks makes a stuck tongue fail the
            // assertion rather than loop forever.
            for (int i = 0; i < 40 && player.tongue.mode != Mode.Retracted; i++)
            {
                Tick(player, Jump);
            }
            Assert.Equal(Mode.Retracted, player.tongue.mode);
            Assert.True(player.tongue.returning);
        }
    }
}
