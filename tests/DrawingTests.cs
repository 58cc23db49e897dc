/*
 * Tests that the character's graphics add a tongue TriangleMesh in sprite slot 12 and a slot 13
 * used only with a gown, that debug mode or another character keeps the game's 12 sprites, and
 * that the tongue's colours follow the expected hue and lightness. Each test wraps a HostTest
 * player's graphics in a fresh SpriteLeaser, updates it against a camera and inspects sprites,
 * rope segments or vertex colours.
 */
using RWCustom;
using UnityEngine;
using Xunit;

namespace Frogcat.Tests
{
    /// <summary>Drawing the body and tongue, and the tongue's colours.</summary>
    public class DrawingTests : HostTest
    {
        static PlayerGraphics GraphicsOf(Player player) => player.graphicsModule as PlayerGraphics;

        /// <summary>
        /// Builds a new leaser on every call, so its sprites reflect the graphics as they are at
        /// that moment; the gown check depends on this.
        /// </summary>
        static RoomCamera.SpriteLeaser Leaser(Player player) => new RoomCamera.SpriteLeaser(GraphicsOf(player), new RoomCamera(player.room));

        /// <summary>
        /// The x of RGB2HSL is hue as a fraction of a full turn: the pure green chosen below gives
        /// 1/3, and pinks sit near 1 or wrap round to 0.
        /// </summary>
        static float Hue(Color color) => Custom.RGB2HSL(color).x;

        [Fact]
        public void TheTongueHasTwentySegmentsThatResetOntoTheBody()
        {
            Player player = NewPlayer(NewRoom(Frogcat), Frogcat);
            PlayerGraphics graphics = GraphicsOf(player);
            Assert.Equal(20, graphics.ropeSegments.Length);
            player.mainBodyChunk.pos += new Vector2(30f, 10f);
            graphics.ropeSegments[3].vel = new Vector2(2f, 2f);
            graphics.Reset();
            // The body's move by (30, 10) and segment 3's velocity make sure Reset really rewrites
            // every segment: each must end with pos and lastPos on the moved body and zero
            // velocity.
            Assert.All(graphics.ropeSegments, s => Assert.Equal((player.mainBodyChunk.pos, player.mainBodyChunk.pos, Vector2.zero), (s.pos, s.lastPos, s.vel)));
        }

        [Fact]
        public void TheTongueMeshShowsOnlyWhileOutAndFollowsTheRope()
        {
            Player player = NewPlayer(NewRoom(Frogcat), Frogcat);
            RoomCamera.SpriteLeaser sLeaser = Leaser(player);
            Assert.Equal(14, sLeaser.sprites.Length);
            TriangleMesh mesh = Assert.IsType<TriangleMesh>(sLeaser.sprites[12]);
            // The 76 vertices are read four to a span: vertex (k - 1) * 4 + 2 is checked against
            // segment k, so segment 1 maps to vertex 2 and segment 17 to vertex 66.
            Assert.Equal(76, mesh.vertices.Length);
            Assert.Null(sLeaser.sprites[13]);
            sLeaser.Update(1f, new RoomCamera(player.room), Vector2.zero);
            Assert.False(mesh.isVisible);

            Tick(player, new Player.InputPackage { jmp = true }, 2);
            PlayerGraphics.RopeSegment[] segments = GraphicsOf(player).ropeSegments;
            // After two jump ticks in mid-air, segment 0 rides the tongue tip and segment 19 the
            // body.
            Assert.Equal(player.tongue.pos, segments[0].pos);
            Assert.Equal(player.mainBodyChunk.pos, segments[19].pos);
            Vector2 camPos = new Vector2(10f, 20f);
            sLeaser.Update(1f, new RoomCamera(player.room), camPos);
            Assert.True(mesh.isVisible);
            for (int k = 1; k < 18; k++)
            {
                // Vertices are in screen space, world position minus camera position, within 2
                // units: a segment at (110, 70) should meet a vertex near (100, 50).
                Assert.True(Vector2.Distance(segments[k].pos - camPos, mesh.vertices[(k - 1) * 4 + 2]) < 2f, $"vertex of segment {k}");
            }
            Assert.True(Vector2.Distance(segments[0].pos - camPos, mesh.vertices[0]) < 2f);

            GraphicsOf(player).gown = new PlayerGraphics.Gown(GraphicsOf(player));
            Assert.NotNull(Leaser(player).sprites[13]);
            Assert.Equal(13, GraphicsOf(player).gownIndex);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DebugModeAndOtherCharactersDrawTheGamesWay(bool debug)
        {
            SlugcatStats.Name character = debug ? Frogcat : SlugcatStats.Name.White;
            Room room = NewRoom(character);
            room.game.DEBUGMODE = debug;
            Player player = NewPlayer(room, character);
            RoomCamera.SpriteLeaser sLeaser = Leaser(player);
            Assert.Equal(12, sLeaser.sprites.Length);
            sLeaser.Update(1f, new RoomCamera(room), Vector2.zero);
            Assert.Equal(player.mainBodyChunk.pos, new Vector2(sLeaser.sprites[0].x, sLeaser.sprites[0].y));
        }

        [Fact]
        public void TheTongueIsPinkestAndBrightestInTheMiddle()
        {
            Color[] colors = (Leaser(NewPlayer(NewRoom(Frogcat), Frogcat)).sprites[12] as TriangleMesh).verticeColors;
            // Every vertex hue must fall from 0.949 up to 1 or just above 0, a band that wraps
            // around red.
            Assert.All(colors, c => Assert.True(Hue(c) >= 0.949f || Hue(c) < 0.001f, $"hue of {c}"));
            // The z of RGB2HSL is lightness; vertex 37, midway through 0 to 75, must be lighter
            // than both ends.
            Assert.True(Custom.RGB2HSL(colors[37]).z > Custom.RGB2HSL(colors[0]).z);
            Assert.True(Custom.RGB2HSL(colors[37]).z > Custom.RGB2HSL(colors[75]).z);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AChosenTongueColourSetsTheHue(bool jolly)
        {
            // Tongue is the last colourable body part, so the third colour, pure green, is the one
            // whose hue of 1/3 the tongue should take.
            Color[] chosen = { Color.white, Color.black, new Color(0f, 1f, 0f) };
            if (jolly)
            {
                ModManager.CoopAvailable = true;
                PlayerGraphics.jollyColors = new[] { chosen };
            }
            else
            {
                PlayerGraphics.customColors = chosen;
            }
            Color[] colors = (Leaser(NewPlayer(NewRoom(Frogcat), Frogcat)).sprites[12] as TriangleMesh).verticeColors;
            Assert.Equal(1f / 3f, Hue(colors[0]), 3);
        }

        [Fact]
        public void TheColourCustomisationListsTheTongueForTheCharacterOnly()
        {
            Assert.Equal(("Tongue", "FF80A6"), (PlayerGraphics.ColoredBodyPartList(Frogcat)[^1], PlayerGraphics.DefaultBodyPartColorHex(Frogcat)[^1]));
            Assert.Equal(PlayerGraphics.ColoredBodyPartList(Frogcat).Count, PlayerGraphics.DefaultBodyPartColorHex(Frogcat).Count);
            Assert.DoesNotContain("Tongue", PlayerGraphics.ColoredBodyPartList(SlugcatStats.Name.White));
            Assert.DoesNotContain("FF80A6", PlayerGraphics.DefaultBodyPartColorHex(SlugcatStats.Name.White));
        }
    }
}
