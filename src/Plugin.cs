/*
 * Adds a playable character, frogcat, to the game as a BepInEx plugin. OnEnable registers MonoMod
 * hooks that run the game's method and then adjust the result, or replace the method outright,
 * whenever the character name matches frogcat. A fresh jump press in the air fires the character's
 * tongue as a grapple. A pickup press with nothing in reach aims a separate tongue mode at the
 * nearest insect: a cosmetic insect is eaten on contact, and a catchable one is dragged back into
 * a free hand. Tongue.Update and Elasticity take over the tongue physics, and MSCUpdate copies the
 * rope's path into twenty graphics segments that DrawSprites and ApplyPalette draw as a coloured
 * mesh. Further hooks set stats, food, colours, timeline position, cycle length and the starting
 * den.
 */
using RWCustom;
using MonoMod.RuntimeDetour;
using MoreSlugcats;
using UnityEngine;
using System;
using System.Reflection;
using System.Security.Permissions;
using System.Collections.Generic;

[assembly: AssemblyVersion("1.0.0")]

namespace FrogCat
{
    /// <summary>
    /// BepInEx loads the class under this identifier, display name and version; Unity then calls
    /// OnEnable on the component, which is where every hook is attached.
    /// </summary>
    [BepInEx.BepInPlugin("d596de70-746a-480d-88d8-18028645190c.Frogcat", "Frogcat", "1.0.0")]
    public class Plugin : BepInEx.BaseUnityPlugin
    {
        /// <summary>
        /// Tongue mode used only by this mod for a tongue shot at an insect. It is registered with
        /// the game's extensible enum, as the character name is.
        /// </summary>
        public static Player.Tongue.Mode ShootingOutFrog = new Player.Tongue.Mode("ShootingOutFrog", true);
        /// <summary>
        /// Registering the name with the extensible enum makes it comparable by value, so every
        /// hook tests SlugCatClass, saveStateNumber or a slugcat argument against this one
        /// instance.
        /// </summary>
        public static SlugcatStats.Name frogcat = new SlugcatStats.Name("Frogcat", true);
        /// <summary>
        /// Result of an insect search. A single struct carries either kind of target, and
        /// isCosmeticInsect says which of the two reference fields to read.
        /// </summary>
        public struct nearestInsectReturn
        {
            /// <summary>
            /// Stays at -1 when nothing was found; otherwise holds the distance from the search
            /// origin to the chosen insect.
            /// </summary>
            public float distance;
            public Vector2 pos;
            /// <summary>
            /// True for a cosmetic insect, false for an insect that is a PhysicalObject.
            /// </summary>
            public bool isCosmeticInsect;
            public PhysicalObject physicalObject;
            public CosmeticInsect cosmeticInsect;
        }
        /// <summary>
        /// Convenience overload that searches with an empty ignore list, so no physical insect is
        /// skipped.
        /// </summary>
        public static nearestInsectReturn nearestInsect(Vector2 pos, Room room, bool requireRaycast = false)
        {
            return nearestInsect(pos, room, new List<PhysicalObject>(), requireRaycast);
        }
        /// <summary>
        /// Linear scan of every cosmetic insect and then every physical object in the room, keeping
        /// whichever passes the filters and lies closest to pos. With requireRaycast set, a
        /// candidate counts only if a tile ray from pos to it finds no solid terrain. A null room
        /// returns the empty result.
        /// </summary>
        public static nearestInsectReturn nearestInsect(Vector2 pos, Room room, List<PhysicalObject> ignore, bool requireRaycast = false)
        {
            nearestInsectReturn returnData = new nearestInsectReturn();
            // -1 stands for no match yet. Each comparison below treats it as infinitely far, so
            // the first candidate that passes is always taken.
            returnData.distance = -1;
            returnData.pos = Vector2.zero;
            // Starts true with both references null, which lets callers that check
            // isCosmeticInsect and then the null reference fall through cleanly when nothing is
            // found.
            returnData.isCosmeticInsect = true;
            returnData.cosmeticInsect = null;
            returnData.physicalObject = null;

            if (room != null)
            {
                if (room.insectCoordinator != null)
                {
                    // Cosmetic insects are not checked against the ignore list, so only physical
                    // insects can be excluded.
                    foreach (CosmeticInsect insect in room.insectCoordinator.allInsects)
                    {
                        // Distance is checked before the raycast, so the costlier terrain trace
                        // runs only for candidates that would beat the current best.
                        if ((returnData.distance == -1 || Custom.Dist(pos, insect.pos) < returnData.distance) && (!requireRaycast || SharedPhysics.RayTraceTilesForTerrain(room, pos, insect.pos)))
                        {
                            returnData.cosmeticInsect = insect;
                            returnData.distance = Custom.Dist(pos, insect.pos);
                            returnData.pos = insect.pos;
                        }
                    }
                }
                // The physical-object pass runs second and uses a strict less-than. A physical
                // insect therefore replaces a cosmetic one only when it is strictly closer, and at
                // equal distance the cosmetic insect stays.
                foreach (List<PhysicalObject> physicalObjects in room.physicalObjects)
                {
                    foreach (PhysicalObject physicalObject in physicalObjects)
                    {
                        if (isGrabbableInsect(physicalObject) && !ignore.Contains(physicalObject) && (returnData.distance == -1 || Custom.Dist(pos, physicalObject.firstChunk.pos) < returnData.distance) && (!requireRaycast || SharedPhysics.RayTraceTilesForTerrain(room, pos, physicalObject.firstChunk.pos)))
                        {
                            // cosmeticInsect is not cleared here and can still hold an earlier
                            // cosmetic candidate, so callers must branch on isCosmeticInsect
                            // before reading either reference.
                            returnData.isCosmeticInsect = false;
                            returnData.physicalObject = physicalObject;
                            returnData.distance = Custom.Dist(pos, physicalObject.firstChunk.pos);
                            returnData.pos = physicalObject.firstChunk.pos;
                        }
                    }
                }
            }

            return returnData;
        }

        /// <summary>
        /// Insects the tongue can catch and carry: any OracleSwarmer, any Fly, and only those
        /// centipedes whose Small flag is set.
        /// </summary>
        public static bool isGrabbableInsect(PhysicalObject physicalObject)
        {
            return physicalObject is OracleSwarmer || physicalObject is Fly || (physicalObject is Centipede && (physicalObject as Centipede).Small);
        }

        /// <summary>
        /// Unlike isGrabbableInsect, this accepts every Centipede whatever its size.
        /// NourishmentOfObjectEaten uses it to decide what the character can eat.
        /// </summary>
        public static bool isEdibleInsect(PhysicalObject physicalObject)
        {
            return physicalObject is OracleSwarmer || physicalObject is Fly || physicalObject is Centipede;
        }
        /// <summary>
        /// Fires the tongue in the insect-catching mode. If the tongue is already attached, the
        /// same call releases it instead.
        /// </summary>
        public void ShootFrog(Player.Tongue self, Vector2 dir)
        {
            // Runs before either branch, so a release also restores the rope length.
            self.resetRopeLength();
            if (self.Attached)
            {
                self.Release();
            }
            else
            {
                // In Expedition mode with the explosive-jump unlock active, a held or
                // just-released pickup input stops the shot.
                if (ModManager.Expedition && self.player.room.game.rainWorld.ExpeditionMode && Expedition.ExpeditionGame.activeUnlocks.Contains("unl-explosivejump") && (self.player.input[0].pckp || self.player.input[1].pckp))
                {
                    return;
                }
                // Only a fully retracted tongue can be shot, so a tongue still in flight or
                // returning is left alone.
                if (self.mode != Player.Tongue.Mode.Retracted)
                {
                    return;
                }
                self.mode = ShootingOutFrog;
                self.player.room.PlaySound(SoundID.Tube_Worm_Shoot_Tongue, self.baseChunk, loop: false, 1f, 1f);
                // The tip starts 5 units out along dir from the base chunk and moves 70 units per
                // tick. Tongue.Update adds vel to pos each tick, so the shot reaches 60 units from
                // the base within one tick and the insect search begins almost at once.
                self.pos = self.baseChunk.pos + dir * 5f;
                self.vel = dir * 70f;
                // elastic at 1 gives no gravity in the ShootingOutFrog branch of Tongue.Update
                // (InverseLerp(0.8, 0, 1) is 0) and keeps Elasticity at its softest setting.
                self.elastic = 1f;
                self.requestedRopeLength = 140f;
                self.returning = false;
            }
        }
        /// <summary>
        /// Aims an insect-catching tongue shot from the player's head at the nearest insect in line
        /// of sight. It shoots only when a target lies within twice the tongue's maximum rope
        /// length.
        /// </summary>
        public void grabInsect(Player self)
        {
            // Insects some creature already holds are skipped, so the tongue does not go for a fly
            // in the player's own hand or in another creature's grip.
            List<PhysicalObject> stickyIgnoreObjects = new List<PhysicalObject>();
            foreach (List<PhysicalObject> physicalObjects in self.room.physicalObjects)
            {
                foreach (PhysicalObject physicalObject in physicalObjects)
                {
                    if (isGrabbableInsect(physicalObject) && physicalObject.grabbedBy.Count > 0)
                    {
                        stickyIgnoreObjects.Add(physicalObject);
                    }
                }
            }
            // Searches from the head sprite's physics position rather than the body, with
            // requireRaycast on, so targets behind terrain are ignored.
            var nearest = nearestInsect((self.graphicsModule as PlayerGraphics).head.pos, self.room, stickyIgnoreObjects, true);
            // The -1 sentinel is excluded first. For this character maxRopeLength is 120 (set in
            // the Player constructor hook), so the reach is 240 units.
            if (nearest.distance != -1 && nearest.distance <= 2 * self.tongue.maxRopeLength)
            {
                if (nearest.isCosmeticInsect)
                {
                    if (nearest.cosmeticInsect != null)
                    {
                        // The shot direction is a unit vector from the head to the target's
                        // position at the moment of the shot. The target is not tracked
                        // afterwards; Tongue.Update searches again around the tip.
                        ShootFrog(self.tongue, Custom.DirVec((self.graphicsModule as PlayerGraphics).head.pos, nearest.cosmeticInsect.pos));
                    }
                }
                else
                {
                    if (nearest.physicalObject != null)
                    {
                        ShootFrog(self.tongue, Custom.DirVec((self.graphicsModule as PlayerGraphics).head.pos, nearest.physicalObject.firstChunk.pos));
                    }
                }
            }
        }

        /// <summary>
        /// Attaches every hook. Each hook either runs orig first and then adjusts, or branches on
        /// frogcat and calls orig only for other characters.
        /// </summary>
        private void OnEnable()
        {
            
            // orig runs first, so the replacement tongue and its lengths overwrite whatever the
            // game's constructor set up.
            On.Player.ctor += delegate (On.Player.orig_ctor orig, Player self, AbstractCreature abstractCreature, World world)
            {
                orig(self, abstractCreature, world);
                if (self.SlugCatClass == frogcat)
                {
                    // Every frogcat gets a new tongue, and the lengths below feed RequestRope and
                    // the rope-length approach in Tongue.Update: the tongue settles towards 80
                    // once attached.
                    self.tongue = new Player.Tongue(self, 0);
                    self.tongue.maxRopeLength = 120f;
                    self.tongue.idealRopeLength = 80f;
                    self.tongue.baseIdealRopeLength = 80f;
                }
            };
            // Uses the Saint class-mechanics hook to fire the grapple tongue on a fresh jump press
            // while airborne. The long condition rules out every climbing, crawling, swimming and
            // shortcut state, and the case where pickup is held, which grabInsect uses instead.
            // The game runs this hook for every class, so it checks for frogcat first.
            On.Player.ClassMechanicsSaint += delegate (On.Player.orig_ClassMechanicsSaint orig, Player self)
            {
                if (self.SlugCatClass == frogcat && self.input[0].jmp && !self.input[1].jmp && !self.input[0].pckp && self.canJump <= 0 && self.bodyMode != Player.BodyModeIndex.Crawl && self.animation != Player.AnimationIndex.ClimbOnBeam && self.animation != Player.AnimationIndex.AntlerClimb && self.animation != Player.AnimationIndex.HangFromBeam && self.Consious && self.tongue.mode == Player.Tongue.Mode.Retracted && self.bodyMode != Player.BodyModeIndex.CorridorClimb && !self.corridorDrop && self.bodyMode != Player.BodyModeIndex.ClimbIntoShortCut && self.bodyMode != Player.BodyModeIndex.WallClimb && self.bodyMode != Player.BodyModeIndex.Swimming && self.animation != Player.AnimationIndex.VineGrab && self.animation != Player.AnimationIndex.ZeroGPoleGrab && !self.monkAscension)
                {
                    // Default aim is forward and upward. Facing right (flipDirection 1) gives (1,
                    // 0.7), which normalizes to about (0.819, 0.573).
                    Vector2 direction = new Vector2(self.flipDirection, 0.7f).normalized;
                    // Holding up overrides the forward aim with straight up.
                    if (self.input[0].y > 0)
                    {
                        direction = new Vector2(0f, 1f);
                    }
                    // A fifth of the current movement direction is mixed in and the result
                    // renormalized. Falling straight down turns (0.819, 0.573) into (0.819,
                    // 0.373), which normalizes to about (0.91, 0.414), so the shot flattens while
                    // falling.
                    direction = (direction + self.mainBodyChunk.vel.normalized * 0.2f).normalized;
                    // Uses the game's own launch method rather than ShootFrog, so this shot is a
                    // grapple and not an insect catch.
                    self.tongue.Shoot(direction);
                }
                // The tongue is fired before the game's own class mechanics run for this tick.
                orig(self);
            };
            
            // Gives this character's graphics an array of rope segments that MSCUpdate moves and
            // DrawSprites reads to draw the tongue.
            On.PlayerGraphics.ctor += delegate (On.PlayerGraphics.orig_ctor orig, PlayerGraphics self, PhysicalObject ow)
            {
                orig(self, ow);
                if (self.player.SlugCatClass == frogcat)
                {
                    // Twenty segments. This count sets the tongue mesh's length in InitiateSprites
                    // and the loops in DrawSprites, MSCUpdate and ApplyPalette.
                    self.ropeSegments = new PlayerGraphics.RopeSegment[20];
                    for (int i = 0; i < self.ropeSegments.Length; i++)
                    {
                        self.ropeSegments[i] = new PlayerGraphics.RopeSegment(i, self);
                    }
                }
            };
            // After the game's reset, the tongue segments are collapsed onto the body with zero
            // velocity, so the tongue does not stretch in from stale positions after a reset or
            // room change.
            On.PlayerGraphics.Reset += delegate (On.PlayerGraphics.orig_Reset orig, PlayerGraphics self)
            {
                orig(self);
                if (self.player.SlugCatClass == frogcat)
                {
                    for (int i = 0; i < self.ropeSegments.Length; i++)
                    {
                        self.ropeSegments[i].pos = self.player.mainBodyChunk.pos;
                        self.ropeSegments[i].lastPos = self.player.mainBodyChunk.pos;
                        self.ropeSegments[i].vel *= 0f;
                    }
                }
            };
            // Builds this character's sprites in place of the game's layout: body, hips, tail
            // mesh, head, legs, two arms, two terrain hands, face, two mark sprites, the tongue
            // mesh at index 12, and a last slot for the gown. In debug mode, or for other
            // characters, the game's method runs instead.
            On.PlayerGraphics.InitiateSprites += delegate (On.PlayerGraphics.orig_InitiateSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
            {
                if (!rCam.room.game.DEBUGMODE && self.player.SlugCatClass == frogcat)
                {
                    sLeaser.sprites = new FSprite[14]; //2 more for tongue implementation!
                    sLeaser.sprites[0] = new FSprite("BodyA", true);
                    sLeaser.sprites[0].anchorY = 0.7894737f;
                    if (self.RenderAsPup)
                    {
                        sLeaser.sprites[0].scaleY = 0.5f;
                    }
                    sLeaser.sprites[1] = new FSprite("HipsA", true);
                    // Thirteen triangles over vertices 0 to 14. DrawSprites moves 4 vertices for
                    // each of the first three tail segments and 3 for the tip (12, 13, 14), which
                    // gives exactly these 15.
                    TriangleMesh.Triangle[] tailTriangles = new TriangleMesh.Triangle[]
                    {
                        new TriangleMesh.Triangle(0, 1, 2),
                        new TriangleMesh.Triangle(1, 2, 3),
                        new TriangleMesh.Triangle(4, 5, 6),
                        new TriangleMesh.Triangle(5, 6, 7),
                        new TriangleMesh.Triangle(8, 9, 10),
                        new TriangleMesh.Triangle(9, 10, 11),
                        new TriangleMesh.Triangle(12, 13, 14),
                        new TriangleMesh.Triangle(2, 3, 4),
                        new TriangleMesh.Triangle(3, 4, 5),
                        new TriangleMesh.Triangle(6, 7, 8),
                        new TriangleMesh.Triangle(7, 8, 9),
                        new TriangleMesh.Triangle(10, 11, 12),
                        new TriangleMesh.Triangle(11, 12, 13)
                    };
                    sLeaser.sprites[2] = new TriangleMesh("Futile_White", tailTriangles, false, false);
                    sLeaser.sprites[3] = new FSprite("HeadA0", true);
                    sLeaser.sprites[4] = new FSprite("LegsA0", true);
                    sLeaser.sprites[4].anchorY = 0.25f;
                    sLeaser.sprites[5] = new FSprite("PlayerArm0", true);
                    sLeaser.sprites[5].anchorX = 0.9f;
                    sLeaser.sprites[5].scaleY = -1f;
                    sLeaser.sprites[6] = new FSprite("PlayerArm0", true);
                    sLeaser.sprites[6].anchorX = 0.9f;
                    sLeaser.sprites[7] = new FSprite("OnTopOfTerrainHand", true);
                    sLeaser.sprites[8] = new FSprite("OnTopOfTerrainHand", true);
                    sLeaser.sprites[8].scaleX = -1f;
                    sLeaser.sprites[9] = new FSprite("FaceA0", true);
                    // Indices 10 and 11 are the mark's glow and its point. DrawSprites places both
                    // above the head and fades them with markAlpha.
                    sLeaser.sprites[11] = new FSprite("pixel", true);
                    sLeaser.sprites[11].scale = 5f;
                    sLeaser.sprites[10] = new FSprite("Futile_White", true);
                    // One long mesh with one segment fewer than there are rope segments (19 for
                    // 20). DrawSprites fills it four vertices per segment.
                    sLeaser.sprites[12] = TriangleMesh.MakeLongMesh(self.ropeSegments.Length - 1, false, true);

                    // The gown, when present, takes the last slot, index 13 in this 14-sprite
                    // array.
                    if (self.gown != null)
                    {
                        self.gownIndex = sLeaser.sprites.Length - 1;
                        self.gown.InitiateSprite(self.gownIndex, sLeaser, rCam);
                    }
                    // Passing null lets AddToContainer choose the containers for the new sprites.
                    self.AddToContainer(sLeaser, rCam, null);
                }
                else
                {
                    // In debug mode, or for any other character, the game's own sprite setup runs.
                    // DrawSprites and ApplyPalette test the same two conditions, so their index
                    // layout always matches the sprites built here.
                    orig(self, sLeaser, rCam);
                }
            };
            // Positions and animates the sprites built in InitiateSprites, under the same frogcat
            // and non-debug test. Every position is interpolated between last and current physics
            // state by timeStacker and shifted by camPos into screen space.
            On.PlayerGraphics.DrawSprites += delegate (On.PlayerGraphics.orig_DrawSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
            {
                if (!rCam.room.game.DEBUGMODE && self.player.SlugCatClass == frogcat)
                {
                    // Maps the breathing phase to a 0 to 1 wave: breath phase 0 gives 0.5, a
                    // quarter cycle gives 1, and three quarters gives 0.
                    var breath = 0.5f + 0.5f * Mathf.Sin(Mathf.Lerp(self.lastBreath, self.breath, timeStacker) * Mathf.PI * 2f);
                    // Palette colours depend on malnourishment and hypothermia, so they are
                    // reapplied while the drawn malnourishment lags the player's state or while
                    // hypothermia is present.
                    if ((self.malnourished > 0f && !self.player.Malnourished) || ((self.owner as Player).abstractCreature.Hypothermia > 0f))
                    {
                        self.ApplyPalette(sLeaser, rCam, rCam.currentPalette);
                    }
                    // Index 0 of drawPositions is the body and 1 the hips. The second index picks
                    // the previous (1) or current (0) frame, blended by timeStacker.
                    Vector2 bodyPos = Vector2.Lerp(self.drawPositions[0, 1], self.drawPositions[0, 0], timeStacker);
                    Vector2 hipsPos = Vector2.Lerp(self.drawPositions[1, 1], self.drawPositions[1, 0], timeStacker);
                    Vector2 headPos = Vector2.Lerp(self.head.lastPos, self.head.pos, timeStacker);
                    // Above an aerobic level of 0.5, breathing pushes the body and head back and
                    // forth along the spine. The push grows to full strength at an aerobic level
                    // of 1.
                    if (self.player.aerobicLevel > 0.5f)
                    {
                        bodyPos += Custom.DirVec(hipsPos, bodyPos) * Mathf.Lerp(-1f, 1f, breath) * Mathf.InverseLerp(0.5f, 1f, self.player.aerobicLevel) * 0.5f;
                        headPos -= Custom.DirVec(hipsPos, bodyPos) * Mathf.Lerp(-1f, 1f, breath) * Mathf.Pow(Mathf.InverseLerp(0.5f, 1f, self.player.aerobicLevel), 1.5f) * 0.75f;
                    }
                    // 0 when the spine is near horizontal (|y| of 0.3 or less) and 1 when it is
                    // fairly upright (0.5 or more). It scales down the breathing bob and chest
                    // widening.
                    float upright = Mathf.InverseLerp(0.3f, 0.5f, Mathf.Abs(Custom.DirVec(hipsPos, bodyPos).y));
                    sLeaser.sprites[0].x = bodyPos.x - camPos.x;
                    sLeaser.sprites[0].y = bodyPos.y - camPos.y - self.player.sleepCurlUp * 4f + Mathf.Lerp(0.5f, 1f, self.player.aerobicLevel) * breath * (1f - upright);
                    sLeaser.sprites[0].rotation = Custom.AimFromOneVectorToAnother(hipsPos, bodyPos);
                    // Nested lerps: a malnourished chest narrows by up to 0.15 and breathing
                    // widens it up to 0.05, both only while upright. Sleeping curls the body up,
                    // blending towards a fixed widening of 0.15.
                    sLeaser.sprites[0].scaleX = 1f + Mathf.Lerp(Mathf.Lerp(Mathf.Lerp(-0.05f, -0.15f, self.malnourished), 0.05f, breath) * upright, 0.15f, self.player.sleepCurlUp);
                    sLeaser.sprites[1].x = (hipsPos.x * 2f + bodyPos.x) / 3f - camPos.x;
                    sLeaser.sprites[1].y = (hipsPos.y * 2f + bodyPos.y) / 3f - camPos.y - self.player.sleepCurlUp * 3f;
                    sLeaser.sprites[1].rotation = Custom.AimFromOneVectorToAnother(bodyPos, Vector2.Lerp(self.tail[0].lastPos, self.tail[0].pos, timeStacker));
                    sLeaser.sprites[1].scaleY = 1f + self.player.sleepCurlUp * 0.2f;
                    sLeaser.sprites[1].scaleX = 1f + self.player.sleepCurlUp * 0.2f + 0.05f * breath - 0.05f * self.malnourished;
                    // The tail root sits a quarter of the way from the hips towards the body.
                    Vector2 tailStart = (hipsPos * 3f + bodyPos) / 4f;
                    float tailThickness = 1f - 0.2f * self.malnourished;
                    float tailWidth = 6f;
                    // Each pass moves the 4 vertices of one tail segment. The tail's start point
                    // and width are carried forward from the previous segment through tailStart
                    // and tailWidth.
                    for (int i = 0; i < 4; i++)
                    {
                        Vector2 tailPos = Vector2.Lerp(self.tail[i].lastPos, self.tail[i].pos, timeStacker);
                        Vector2 tailDirection = (tailPos - tailStart).normalized;
                        Vector2 tailPerpendicular = Custom.PerpendicularVector(tailDirection);
                        // Each segment after the first reaches back into the previous one by a
                        // fifth of its length, to close gaps at the joints. The first segment has
                        // no overlap.
                        float overlap = Vector2.Distance(tailPos, tailStart) / 5f;
                        if (i == 0)
                        {
                            overlap = 0f;
                        }
                        (sLeaser.sprites[2] as TriangleMesh).MoveVertice(i * 4, tailStart - tailPerpendicular * tailWidth * tailThickness + tailDirection * overlap - camPos);
                        (sLeaser.sprites[2] as TriangleMesh).MoveVertice(i * 4 + 1, tailStart + tailPerpendicular * tailWidth * tailThickness + tailDirection * overlap - camPos);
                        // Only the first three segments get a full quad. The last writes a single
                        // tip vertex, index 14.
                        if (i < 3)
                        {
                            (sLeaser.sprites[2] as TriangleMesh).MoveVertice(i * 4 + 2, tailPos - tailPerpendicular * self.tail[i].StretchedRad * tailThickness - tailDirection * overlap - camPos);
                            (sLeaser.sprites[2] as TriangleMesh).MoveVertice(i * 4 + 3, tailPos + tailPerpendicular * self.tail[i].StretchedRad * tailThickness - tailDirection * overlap - camPos);
                        }
                        else
                        {
                            (sLeaser.sprites[2] as TriangleMesh).MoveVertice(i * 4 + 2, tailPos - camPos);
                        }
                        // The end width and position of this segment become the start of the next
                        // one.
                        tailWidth = self.tail[i].StretchedRad;
                        tailStart = tailPos;
                    }
                    
                    float headRotation = Custom.AimFromOneVectorToAnother(Vector2.Lerp(hipsPos, bodyPos, 0.5f), headPos);
                    // The head sprite frame comes from the head's angle: 360 degrees spans 34
                    // frames, so a 45 degree tilt gives 4.25, which rounds to frame 4.
                    int headFrame = Mathf.RoundToInt(Mathf.Abs(headRotation / 360f * 34f));
                    // While curling up to sleep, the frame moves from 7 towards 4 and is clamped
                    // to 0 to 8; at sleepCurlUp 0.5, Lerp gives 5.5, truncated to 5.
                    if (self.player.sleepCurlUp > 0f)
                    {
                        headFrame = 7;
                        headFrame = Custom.IntClamp((int)Mathf.Lerp(headFrame, 4f, self.player.sleepCurlUp), 0, 8);
                    }
                    Vector2 lookOffset = Vector2.Lerp(self.lastLookDir, self.lookDirection, timeStacker) * 3f * (1f - self.player.sleepCurlUp);
                    // The face sprite is chosen in one of four states: sleeping, zero gravity,
                    // conscious, and unconscious or dead.
                    if (self.player.sleepCurlUp > 0f)
                    {
                        sLeaser.sprites[9].scaleX = Mathf.Sign(bodyPos.x - hipsPos.x);
                        (sLeaser.sprites[9] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName(self.DefaultFaceSprite(sLeaser.sprites[9].scaleX) + Custom.IntClamp((int)Mathf.Lerp(headFrame, 1f, self.player.sleepCurlUp), 0, 8).ToString());
                        sLeaser.sprites[9].rotation = headRotation * (1f - self.player.sleepCurlUp);
                        headRotation = Mathf.Lerp(headRotation, 45f * Mathf.Sign(bodyPos.x - hipsPos.x), self.player.sleepCurlUp);
                        headPos.y += 1f * self.player.sleepCurlUp;
                        headPos.x += Mathf.Sign(bodyPos.x - hipsPos.x) * 2f * self.player.sleepCurlUp;
                        lookOffset.y -= 2f * self.player.sleepCurlUp;
                        lookOffset.x -= 4f * Mathf.Sign(bodyPos.x - hipsPos.x) * self.player.sleepCurlUp;
                    }
                    else if (self.owner.room != null && self.owner.EffectiveRoomGravity == 0f)
                    {
                        // In zero gravity the head always uses frame 0, and the face rotates with
                        // the head rather than using a directional frame.
                        headFrame = 0;
                        sLeaser.sprites[9].rotation = headRotation;
                        if (self.player.Consious)
                        {
                            (sLeaser.sprites[9] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName(self.DefaultFaceSprite(sLeaser.sprites[9].scaleX) + "0");
                        }
                        else
                        {
                            (sLeaser.sprites[9] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName("Face" + (self.player.dead ? "Dead" : "Stunned"));
                        }
                    }
                    else if (self.player.Consious)
                    {
                        // Standing without horizontal input, or crawling, uses face frame 4 with
                        // no sideways look offset. Crawling mirrors the face towards where the
                        // body points; standing mirrors it by the sign of the head angle.
                        if ((self.player.bodyMode == Player.BodyModeIndex.Stand && self.player.input[0].x == 0) || self.player.bodyMode == Player.BodyModeIndex.Crawl)
                        {
                            if (self.player.bodyMode == Player.BodyModeIndex.Crawl)
                            {
                                headFrame = 7;
                                sLeaser.sprites[9].scaleX = Mathf.Sign(bodyPos.x - hipsPos.x);
                            }
                            else
                            {
                                headFrame = 6;
                                sLeaser.sprites[9].scaleX = ((headRotation < 0f) ? -1f : 1f);
                            }
                            lookOffset.x = 0f;
                            sLeaser.sprites[9].y += 1f;
                            (sLeaser.sprites[9] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName(self.DefaultFaceSprite(sLeaser.sprites[9].scaleX) + "4");
                        }
                        else
                        {
                            // The horizontal part of the head direction shrinks as the look offset
                            // grows; at the full offset of 3 it is removed. The face frame is the
                            // head angle divided by 22.5 degrees, so 45 degrees gives frame 2.
                            Vector2 headDirection = headPos - hipsPos;
                            headDirection.x *= 1f - lookOffset.magnitude / 3f;
                            headDirection = headDirection.normalized;
                            // With almost no sideways look, the face is mirrored by the head's
                            // tilt; otherwise it faces the side being looked at.
                            if (Mathf.Abs(lookOffset.x) < 0.1f)
                            {
                                sLeaser.sprites[9].scaleX = ((headRotation < 0f) ? -1f : 1f);
                            }
                            else
                            {
                                sLeaser.sprites[9].scaleX = Mathf.Sign(lookOffset.x);
                            }
                            (sLeaser.sprites[9] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName(self.DefaultFaceSprite(sLeaser.sprites[9].scaleX) + Mathf.RoundToInt(Mathf.Abs(Custom.AimFromOneVectorToAnother(Vector2.zero, headDirection) / 22.5f)).ToString());
                        }
                        sLeaser.sprites[9].rotation = 0f;
                    }
                    else
                    {
                        lookOffset *= 0f;
                        headFrame = 0;
                        (sLeaser.sprites[9] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName("Face" + (self.player.dead ? "Dead" : "Stunned"));
                        sLeaser.sprites[9].rotation = headRotation;
                    }
                    // When co-op is available and the player's bool1 flag is set, the body widens,
                    // the head drops and tilts, and face frame 5 is shown.
                    if (ModManager.CoopAvailable && self.player.bool1)
                    {
                        sLeaser.sprites[0].scaleX += 0.35f;
                        sLeaser.sprites[1].rotation += 0.1f;
                        (sLeaser.sprites[9] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName(self.DefaultFaceSprite(sLeaser.sprites[9].scaleX) + "5");
                        sLeaser.sprites[9].rotation = headRotation + 0.2f;
                        headPos.y -= 1.9f;
                        headRotation = Mathf.Lerp(headRotation, 45f * Mathf.Sign(bodyPos.x - hipsPos.x), 0.7f);
                        lookOffset.x -= 0.2f;
                    }
                    // The head is mirrored by the sign of its rotation. HeadC frames are used for
                    // pups only when MoreSlugcats is active; otherwise HeadA frames are used.
                    sLeaser.sprites[3].x = headPos.x - camPos.x;
                    sLeaser.sprites[3].y = headPos.y - camPos.y;
                    sLeaser.sprites[3].rotation = headRotation;
                    sLeaser.sprites[3].scaleX = ((headRotation < 0f) ? -1f : 1f);
                    if (self.RenderAsPup && ModManager.MSC)
                    {
                        (sLeaser.sprites[3] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName("HeadC" + headFrame.ToString());
                    }
                    else
                    {
                        (sLeaser.sprites[3] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName("HeadA" + headFrame.ToString());
                    }
                    // The face sits 2 units below the head centre, shifted by the look offset.
                    sLeaser.sprites[9].x = headPos.x + lookOffset.x - camPos.x;
                    sLeaser.sprites[9].y = headPos.y + lookOffset.y - 2f - camPos.y;
                    // The legs sprite is made visible here each frame. The body-mode chain below
                    // can hide it again (deep swimming) and picks its frame.
                    Vector2 legsPos = Vector2.Lerp(self.legs.lastPos, self.legs.pos, timeStacker);
                    sLeaser.sprites[4].x = legsPos.x - camPos.x;
                    sLeaser.sprites[4].y = legsPos.y - camPos.y;
                    sLeaser.sprites[4].rotation = Custom.AimFromOneVectorToAnother(self.legsDirection, Vector2.zero);
                    sLeaser.sprites[4].isVisible = true;
                    // Default frame for modes the chain below does not cover, such as being in the
                    // air.
                    string elementName = "LegsAAir0";
                    if (self.player.bodyMode == Player.BodyModeIndex.Stand)
                    {
                        elementName = "LegsA" + self.player.animationFrame.ToString();
                        sLeaser.sprites[4].scaleX = ((self.player.flipDirection > 0) ? 1 : -1);
                    }
                    else if (self.player.bodyMode == Player.BodyModeIndex.Crawl)
                    {
                        elementName = "LegsACrawling" + (self.player.animationFrame / 2).ToString();
                        sLeaser.sprites[4].scaleX = ((self.player.flipDirection > 0) ? 1 : -1);
                    }
                    else if (self.player.bodyMode == Player.BodyModeIndex.CorridorClimb)
                    {
                        int climbFrame = self.player.animationFrame;
                        // Climbing frames above 6 wrap and mirror the sprite: frame 8 becomes
                        // frame 2 mirrored. Frame 6 itself keeps scaleX 1.
                        if (climbFrame > 6)
                        {
                            climbFrame %= 6;
                            sLeaser.sprites[4].scaleX = -1f;
                        }
                        else
                        {
                            sLeaser.sprites[4].scaleX = 1f;
                        }
                        elementName = "LegsAClimbing" + climbFrame.ToString();
                    }
                    else if (self.player.bodyMode == Player.BodyModeIndex.ClimbingOnBeam)
                    {
                        if (self.player.animation == Player.AnimationIndex.StandOnBeam)
                        {
                            // Standing on a beam uses animation frames 0 to 6 directly and shows
                            // frame 0 for any later frame.
                            elementName = "LegsAOnPole" + ((self.player.animationFrame < 7) ? self.player.animationFrame : 0).ToString();
                            sLeaser.sprites[4].scaleX = ((self.player.flipDirection > 0) ? 1 : -1);
                        }
                        else if (self.player.animation == Player.AnimationIndex.BeamTip)
                        {
                            elementName = "LegsAPole";
                        }
                        else if (self.player.animation == Player.AnimationIndex.ClimbOnBeam)
                        {
                            elementName = "LegsAVerticalPole";
                            sLeaser.sprites[4].scaleX = ((self.player.flipDirection > 0) ? 1 : -1);
                            // On a vertical pole the legs are kept between 6 units below and 4
                            // units above the hips.
                            sLeaser.sprites[4].y = Mathf.Clamp(sLeaser.sprites[4].y, hipsPos.y - 6f - camPos.y, hipsPos.y + 4f - camPos.y);
                            (sLeaser.sprites[7] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName("OnTopOfTerrainHand");
                            (sLeaser.sprites[8] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName("OnTopOfTerrainHand");
                        }
                        else if (self.player.animation == Player.AnimationIndex.HangFromBeam)
                        {
                            (sLeaser.sprites[7] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName("OnTopOfTerrainHand2");
                            (sLeaser.sprites[8] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName("OnTopOfTerrainHand2");
                        }
                    }
                    else if (self.player.bodyMode == Player.BodyModeIndex.WallClimb)
                    {
                        elementName = "LegsAWall";
                        sLeaser.sprites[4].scaleX = ((self.player.flipDirection > 0) ? 1 : -1);
                    }
                    else if (self.player.bodyMode == Player.BodyModeIndex.Default)
                    {
                        if (self.player.animation == Player.AnimationIndex.LedgeGrab)
                        {
                            elementName = "LegsAWall";
                            sLeaser.sprites[4].scaleX = ((self.player.flipDirection > 0) ? 1 : -1);
                        }
                    }
                    else if (self.player.bodyMode == Player.BodyModeIndex.Swimming)
                    {
                        if (self.player.animation == Player.AnimationIndex.DeepSwim)
                        {
                            // Legs are hidden while deep swimming. Other swimming animations keep
                            // the air frame.
                            sLeaser.sprites[4].isVisible = false;
                        }
                    }
                    else if (self.player.bodyMode == Player.BodyModeIndex.ZeroG && self.player.animation == Player.AnimationIndex.ZeroGPoleGrab)
                    {
                        (sLeaser.sprites[7] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName("OnTopOfTerrainHand");
                        (sLeaser.sprites[8] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName("OnTopOfTerrainHand");
                    }
                    (sLeaser.sprites[4] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName(elementName);
                    // j is 0 and 1 for the two hands. Each maps to arm sprite 5 + j and
                    // terrain-hand sprite 7 + j.
                    for (int j = 0; j < 2; j++)
                    {
                        Vector2 handPos = Vector2.Lerp(self.hands[j].lastPos, self.hands[j].pos, timeStacker);
                        if (self.hands[j].mode != Limb.Mode.Retracted)
                        {
                            sLeaser.sprites[5 + j].x = handPos.x - camPos.x;
                            sLeaser.sprites[5 + j].y = handPos.y - camPos.y;
                            // The shoulder offset shrinks as the hand retracts: retractCounter 0
                            // gives 4.5 and 2 gives 1.5. Balancing on a beam with disbalance of 40
                            // or less scales it further, and hanging halves it.
                            float armSpread = 4.5f / (self.hands[j].retractCounter + 1f);
                            if ((self.player.animation == Player.AnimationIndex.StandOnBeam || self.player.animation == Player.AnimationIndex.BeamTip) && self.disbalanceAmount <= 40f && self.hands[j].mode == Limb.Mode.HuntRelativePosition)
                            {
                                armSpread *= self.disbalanceAmount / 40f;
                            }
                            if (self.player.animation == Player.AnimationIndex.HangFromBeam)
                            {
                                armSpread *= 0.5f;
                            }
                            // Scaled by the absolute cosine of the body's aim angle, so an angle
                            // of 0 degrees keeps the full spread and 90 degrees removes it.
                            armSpread *= Mathf.Abs(Mathf.Cos(Custom.AimFromOneVectorToAnother(hipsPos, bodyPos) / 360f * Mathf.PI * 2f));
                            // Shoulders sit 3.5 units below the body, on opposite sides for the
                            // two hands, rotated with the body. The arm frame is half the
                            // hand-to-shoulder distance clamped to 12: a distance of 10 picks
                            // PlayerArm5.
                            Vector2 shoulderPos = bodyPos + Custom.RotateAroundOrigo(new Vector2((-1f + 2f * j) * armSpread, -3.5f), Custom.AimFromOneVectorToAnother(hipsPos, bodyPos));
                            (sLeaser.sprites[5 + j] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName("PlayerArm" + Mathf.RoundToInt(Mathf.Clamp(Vector2.Distance(handPos, shoulderPos) / 2f, 0f, 12f)).ToString());
                            sLeaser.sprites[5 + j].rotation = Custom.AimFromOneVectorToAnother(handPos, shoulderPos) + 90f;
                            if (self.player.bodyMode == Player.BodyModeIndex.Crawl)
                            {
                                sLeaser.sprites[5 + j].scaleY = ((bodyPos.x < hipsPos.x) ? -1f : 1f);
                            }
                            else if (self.player.bodyMode == Player.BodyModeIndex.WallClimb)
                            {
                                sLeaser.sprites[5 + j].scaleY = ((self.player.flipDirection == -1) ? -1 : 1);
                            }
                            else
                            {
                                // By default the arm is flipped according to which side of the
                                // spine the hand lies on.
                                sLeaser.sprites[5 + j].scaleY = Mathf.Sign(Custom.DistanceToLine(handPos, bodyPos, hipsPos));
                            }
                            if (self.player.animation == Player.AnimationIndex.HangUnderVerticalBeam)
                            {
                                sLeaser.sprites[5 + j].scaleY = ((j == 0) ? 1f : -1f);
                            }
                        }
                        // Arms of retracted hands are hidden. While climbing a pole or grabbing a
                        // pole in zero gravity, an arm whose hand has reached its snap point is
                        // hidden too, since the terrain-hand sprite is drawn instead.
                        sLeaser.sprites[5 + j].isVisible = (self.hands[j].mode != Limb.Mode.Retracted && (self.player.animation != Player.AnimationIndex.ClimbOnBeam && self.player.animation != Player.AnimationIndex.ZeroGPoleGrab || !self.hands[j].reachedSnapPosition));
                        // Terrain hands show only for hands that reached their snap point in beam,
                        // pole and zero-gravity grab animations. They are raised 3 units except
                        // while climbing a pole or grabbing one in zero gravity.
                        if ((self.player.animation == Player.AnimationIndex.ClimbOnBeam || self.player.animation == Player.AnimationIndex.HangFromBeam || self.player.animation == Player.AnimationIndex.GetUpOnBeam || self.player.animation == Player.AnimationIndex.ZeroGPoleGrab) && self.hands[j].reachedSnapPosition)
                        {
                            sLeaser.sprites[7 + j].x = handPos.x - camPos.x;
                            sLeaser.sprites[7 + j].y = handPos.y - camPos.y + ((self.player.animation != Player.AnimationIndex.ClimbOnBeam && self.player.animation != Player.AnimationIndex.ZeroGPoleGrab) ? 3f : 0f);
                            sLeaser.sprites[7 + j].isVisible = true;
                        }
                        else
                        {
                            sLeaser.sprites[7 + j].isVisible = false;
                        }
                    }
                    // The mark floats 30 units beyond the head along the hips-to-head line plus 30
                    // units straight up.
                    Vector2 markPos = headPos + Custom.DirVec(hipsPos, headPos) * 30f + new Vector2(0f, 30f);
                    sLeaser.sprites[11].x = markPos.x - camPos.x;
                    sLeaser.sprites[11].y = markPos.y - camPos.y;
                    sLeaser.sprites[11].alpha = Mathf.Lerp(self.lastMarkAlpha, self.markAlpha, timeStacker);
                    sLeaser.sprites[10].x = markPos.x - camPos.x;
                    sLeaser.sprites[10].y = markPos.y - camPos.y;
                    // The glow is a fifth as opaque as the point and grows from scale 1 to 2 as
                    // markAlpha goes from 0 to 1.
                    sLeaser.sprites[10].alpha = 0.2f * (Mathf.Lerp(self.lastMarkAlpha, self.markAlpha, timeStacker));
                    sLeaser.sprites[10].scale = 1f + Mathf.Lerp(self.lastMarkAlpha, self.markAlpha, timeStacker);
                    float stretch = Mathf.Lerp(self.lastStretch, self.stretch, timeStacker);
                    // The tongue mesh starts at rope segment 0 and is pushed 1 unit further away
                    // from segment 1.
                    Vector2 tonguePos = Vector2.Lerp(self.ropeSegments[0].lastPos, self.ropeSegments[0].pos, timeStacker);
                    tonguePos += Custom.DirVec(Vector2.Lerp(self.ropeSegments[1].lastPos, self.ropeSegments[1].pos, timeStacker), tonguePos) * 1f;
                    // Each step k joins the previous point to the next and writes the four
                    // vertices of mesh segment k - 1. With 20 segments this covers vertices 0 to
                    // 75.
                    for (int k = 1; k < self.ropeSegments.Length; k++)
                    {
                        float along = (float)k / (self.ropeSegments.Length - 1);
                        Vector2 nextTonguePos;
                        // The last two steps (k of 18 and 19 for 20 segments) end at the face
                        // sprite's position, converted back to world space, so the tongue is drawn
                        // reaching into the mouth.
                        if (k < self.ropeSegments.Length - 2)
                        {
                            nextTonguePos = Vector2.Lerp(self.ropeSegments[k].lastPos, self.ropeSegments[k].pos, timeStacker);
                        }
                        else
                        {
                            nextTonguePos = new Vector2(sLeaser.sprites[9].x + camPos.x, sLeaser.sprites[9].y + camPos.y);
                        }
                        Vector2 perpendicular = Custom.PerpendicularVector((tonguePos - nextTonguePos).normalized);
                        // Half-width is 1.8 at both ends, where the sine is 0. In the middle it
                        // moves towards 0.2 + 1.6 × stretch, so a stretched rope thins most at its
                        // centre.
                        float halfWidth = 0.2f + 1.6f * Mathf.Lerp(1f, stretch, Mathf.Pow(Mathf.Sin(along * Mathf.PI), 0.7f));
                        (sLeaser.sprites[12] as TriangleMesh).MoveVertice((k - 1) * 4, tonguePos - perpendicular * halfWidth - camPos);
                        (sLeaser.sprites[12] as TriangleMesh).MoveVertice((k - 1) * 4 + 1, tonguePos + perpendicular * halfWidth - camPos);
                        (sLeaser.sprites[12] as TriangleMesh).MoveVertice((k - 1) * 4 + 2, nextTonguePos - perpendicular * halfWidth - camPos);
                        (sLeaser.sprites[12] as TriangleMesh).MoveVertice((k - 1) * 4 + 3, nextTonguePos + perpendicular * halfWidth - camPos);
                        tonguePos = nextTonguePos;
                    }
                    // The tongue mesh is drawn only while the tongue is free or attached, or in
                    // flight in the insect-catching mode.
                    if (self.player.tongue.Free || self.player.tongue.Attached || self.player.tongue.mode == ShootingOutFrog)
                    {
                        sLeaser.sprites[12].isVisible = true;
                    }
                    else
                    {
                        sLeaser.sprites[12].isVisible = false;
                    }
                    // Only the face sprite is coloured here, starting from the palette's black.
                    Color color = rCam.currentPalette.blackColor;
                    // Default colours in story, challenge arena or with default arena colours keep
                    // the palette black. The empty body makes this branch only skip the next one.
                    if ((rCam.room.game.setupValues.arenaDefaultColors || rCam.room.game.IsStorySession || (rCam.room.game.IsArenaSession && rCam.room.game.GetArenaGameSession.arenaSitting.gameTypeSetup.gameType == MoreSlugcatsEnums.GameTypeID.Challenge)) && !PlayerGraphics.CustomColorsEnabled())
                    {
                    }
                    else if (rCam.room.game.IsArenaSession && !rCam.room.game.setupValues.arenaDefaultColors && self.player.playerState.playerNumber == 3)
                    {
                        // In arena without default colours, the fourth player (playerNumber 3)
                        // gets a face 70% white.
                        color = Color.Lerp(new Color(1f, 1f, 1f), color, 0.3f);
                    }
                    if (self.useJollyColor)
                    {
                        color = PlayerGraphics.JollyColor(self.player.playerState.playerNumber, 1);
                    }
                    // Custom colours are applied last and override both results above.
                    if (PlayerGraphics.CustomColorsEnabled())
                    {
                        color = PlayerGraphics.CustomColorSafety(1);
                    }
                    if (self.malnourished > 0f)
                    {
                        // Once the player is no longer malnourished, the drawn amount is lowered
                        // by 0.005. The face then fades towards a white-fog mix by 0.2 × m², so at
                        // m = 1 the blend factor is 0.2.
                        float shownMalnourishment = self.player.Malnourished ? self.malnourished : Mathf.Max(0f, self.malnourished - 0.005f);
                        color = Color.Lerp(color, Color.Lerp(Color.white, rCam.currentPalette.fogColor, 0.5f), 0.2f * shownMalnourishment * shownMalnourishment);
                    }
                    sLeaser.sprites[9].color = color;
                    // The gown draws into the slot InitiateSprites gave it.
                    if (self.gown != null)
                    {
                        self.gown.DrawSprite(self.gownIndex, sLeaser, rCam, timeStacker, camPos);
                    }
                }
                
                else
                {
                    orig(self, sLeaser, rCam, timeStacker, camPos);
                }
            };
            // After the game's update, the tongue's rope path is copied into the graphics rope
            // segments that DrawSprites draws. Runs only while the player is in a room.
            On.PlayerGraphics.MSCUpdate += delegate (On.PlayerGraphics.orig_MSCUpdate orig, PlayerGraphics self)
            {
                orig(self);
                if (self.player.room != null && self.player.SlugCatClass == frogcat)
                {
                    self.lastStretch = self.stretch;
                    self.stretch = self.RopeStretchFac;
                    List<Vector2> points = new List<Vector2>();
                    // Rope positions are collected from the far end inwards, stopping before index
                    // 0, and the body's main chunk is appended last. The list therefore runs from
                    // the tongue tip to the body.
                    for (int i = self.player.tongue.rope.TotalPositions - 1; i > 0; i--)
                    {
                        points.Add(self.player.tongue.rope.GetPosition(i));
                    }
                    points.Add(self.player.mainBodyChunk.pos);
                    float totalLength = 0f;
                    // Total path length along the collected points, used to give each point its
                    // fraction along the rope.
                    for (int j = 1; j < points.Count; j++)
                    {
                        totalLength += Vector2.Distance(points[j - 1], points[j]);
                    }
                    float lengthSoFar = 0f;
                    // Each point is aligned at its cumulative fraction of the length. With points
                    // 30 apart over 60 in total, the fractions are 0, 0.5 and 1.
                    for (int k = 0; k < points.Count; k++)
                    {
                        if (k > 0)
                        {
                            lengthSoFar += Vector2.Distance(points[k - 1], points[k]);
                        }
                        // When all points coincide, totalLength is 0 and the fraction is 0/0, which gives
                        // NaN.
                        self.AlignRope(lengthSoFar / totalLength, points[k]);
                    }
                    // Segments are updated, then each is linked to the previous one, and finally
                    // the bend claims are cleared for the next frame.
                    for (int l = 0; l < self.ropeSegments.Length; l++)
                    {
                        self.ropeSegments[l].Update();
                    }
                    for (int m = 1; m < self.ropeSegments.Length; m++)
                    {
                        self.ConnectRopeSegments(m, m - 1);
                    }
                    for (int n = 0; n < self.ropeSegments.Length; n++)
                    {
                        self.ropeSegments[n].claimedForBend = false;
                    }
                }
            };
            // Appends one default colour to this character's list of body-part colours. It pairs
            // with the Tongue entry that ColoredBodyPartList appends.
            On.PlayerGraphics.DefaultBodyPartColorHex += delegate (On.PlayerGraphics.orig_DefaultBodyPartColorHex orig, SlugcatStats.Name slugcatID)
            {
                List<string> result = orig(slugcatID);
                if (slugcatID == frogcat)
                {
                    result.Add("FF80A6");
                }
                return result;
            };
            // Adds a Tongue entry to the character's colourable body parts. Its custom colour is
            // read as index 2 in ApplyPalette.
            On.PlayerGraphics.ColoredBodyPartList += delegate (On.PlayerGraphics.orig_ColoredBodyPartList orig, SlugcatStats.Name slugcatID)
            {
                List<string> result = orig(slugcatID);
                if (slugcatID == frogcat)
                {
                    result.Add("Tongue");
                }
                return result;
            };
            // After the game's palette pass, the tongue mesh gets per-vertex colours from a narrow
            // hue and lightness band. The band follows the custom or co-op colour when one is in
            // use.
            On.PlayerGraphics.ApplyPalette += delegate (On.PlayerGraphics.orig_ApplyPalette orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
            {
                orig(self, sLeaser, rCam, palette);
                if (!rCam.room.game.DEBUGMODE && self.player.SlugCatClass == frogcat)
                {
                    // Default band: hue 0.95 to 1, full saturation, lightness 0.75 to 0.9.
                    float hueLow = 0.95f;
                    float hueHigh = 1f;
                    float saturation = 1f;
                    float lightnessLow = 0.75f;
                    float lightnessHigh = 0.9f;
                    if (PlayerGraphics.CustomColorsEnabled() || self.useJollyColor)
                    {
                        Vector3 hsl = Vector3.one;
                        if (self.useJollyColor)
                        {
                            hsl = Custom.RGB2HSL(PlayerGraphics.JollyColor(self.player.playerState.playerNumber, 2));
                        }
                        else
                        {
                            hsl = Custom.RGB2HSL(PlayerGraphics.CustomColorSafety(2));
                        }
                        // The band is 0.05 wide and stays within 1: a hue of 0.98 gives 0.93 to
                        // 0.98, and a hue of 0.3 gives 0.3 to 0.35.
                        if (hsl.x > 0.95)
                        {
                            hueHigh = hsl.x;
                            hueLow = hsl.x - 0.05f;
                        }
                        else
                        {
                            hueLow = hsl.x;
                            hueHigh = hsl.x + 0.05f;
                        }
                        saturation = hsl.y;
                        // The lightness band is 0.15 wide and stays within 1: a lightness of 0.9
                        // gives 0.75 to 0.9, and 0.5 gives 0.5 to 0.65.
                        if (hsl.z > 0.85)
                        {
                            lightnessHigh = hsl.z;
                            lightnessLow = hsl.z - 0.15f;
                        }
                        else
                        {
                            lightnessLow = hsl.z;
                            lightnessHigh = hsl.z + 0.15f;
                        }
                    }
                    // Vertices are coloured by position along the mesh, so the ends and the middle
                    // of the tongue differ.
                    for (int i = 0; i < (sLeaser.sprites[12] as TriangleMesh).verticeColors.Length; i++)
                    {
                        // value follows a sine arch, 0 at both ends and 1 in the middle. Lightness
                        // uses value to the power 0.15, which climbs steeply, so 0.5 already gives
                        // about 0.9 of the way. The result is 70% the band colour and 30% fog.
                        float value = Mathf.Clamp(Mathf.Sin((float)i / ((sLeaser.sprites[12] as TriangleMesh).verticeColors.Length - 1) * Mathf.PI), 0f, 1f);
                        (sLeaser.sprites[12] as TriangleMesh).verticeColors[i] = Color.Lerp(palette.fogColor, Custom.HSL2RGB(Mathf.Lerp(hueLow, hueHigh, value), saturation, Mathf.Lerp(lightnessLow, lightnessHigh, Mathf.Pow(value, 0.15f))), 0.7f);
                    }
                }
            };
            // Replaces the game's tongue update for this character. Each tick it moves the tip,
            // handles zap coils and release rules, runs the mode state machine, updates the rope,
            // applies elasticity and eases the rope length towards its ideal.
            On.Player.Tongue.Update += delegate (On.Player.Tongue.orig_Update orig, Player.Tongue self)
            {
                if (self.player.SlugCatClass == frogcat)
                {
                    // Simple integration step: the tip advances by its velocity before any mode
                    // logic, so collision checks below trace from lastPos to pos.
                    self.lastPos = self.pos;
                    self.pos += self.vel;
                    // A tongue stuck inside a switched-on zap coil triggers a zap, releases,
                    // throws the player away from the stuck point at speed 12, and kills the
                    // player.
                    if (self.mode == Player.Tongue.Mode.AttachedToTerrain && self.player.room != null)
                    {
                        for (int i = 0; i < self.player.room.zapCoils.Count; i++)
                        {
                            ZapCoil zapCoil = self.player.room.zapCoils[i];
                            if (zapCoil.turnedOn > 0.5f && zapCoil.GetFloatRect.Vector2Inside(self.terrainStuckPos))
                            {
                                zapCoil.TriggerZap(self.terrainStuckPos, 4f);
                                self.player.mainBodyChunk.vel = Custom.DegToVec(Custom.AimFromOneVectorToAnother(self.terrainStuckPos, self.player.mainBodyChunk.pos)).normalized * 12f;
                                self.Release();
                                self.player.room.AddObject(new ZapCoil.ZapFlash(self.player.mainBodyChunk.pos, 10f));
                                self.player.Die();
                            }
                        }
                    }
                    // A tongue attached while sticking is disabled is released at once.
                    if (self.Attached && self.disableStick)
                    {
                        self.Release();
                    }
                    // In zero gravity an attachment is released while attachedTime is below 3.
                    // This check runs before the increment below, so the count seen here is the
                    // previous tick's.
                    if (self.isZeroGMode() && self.Attached && self.attachedTime < 3)
                    {
                        self.Release();
                    }
                    // Counts ticks attached and resets to 0 whenever the tongue is not attached.
                    if (self.Attached)
                    {
                        self.attachedTime++;
                    }
                    else
                    {
                        self.attachedTime = 0;
                    }
                    // A retracted tongue follows the body with zero requested length, and its rope
                    // is reset every tick.
                    if (self.mode == Player.Tongue.Mode.Retracted)
                    {
                        self.requestedRopeLength = 0f;
                        self.pos = self.player.mainBodyChunk.pos;
                        self.vel = self.player.mainBodyChunk.vel;
                        self.rope.Reset();
                    }
                    else if (self.mode == Player.Tongue.Mode.ShootingOut)
                    {
                        // Grapple flight. Requested length shrinks by 4 per tick, floored at 0.
                        self.requestedRopeLength = Mathf.Max(0f, self.requestedRopeLength - 4f);
                        bool hitCreature = false;
                        // Creatures are tested only while the tip is within 60 units of the base,
                        // by tracing the next step against body chunks and skipping the player's
                        // own body.
                        if (Custom.DistLess(self.baseChunk.pos, self.pos, 60f))
                        {
                            Vector2 nextPos = self.pos + self.vel;
                            SharedPhysics.CollisionResult collisionResult = SharedPhysics.TraceProjectileAgainstBodyChunks(null, self.player.room, self.pos, ref nextPos, 1f, 1, self.baseChunk.owner, false);
                            if (collisionResult.chunk != null)
                            {
                                self.AttachToChunk(collisionResult.chunk);
                                hitCreature = true;
                            }
                        }
                        if (!hitCreature)
                        {
                            // Without a creature hit, the first solid tile along this tick's
                            // movement stops the tip, and the tongue attaches at the corner of the
                            // tile rectangle, grown by 1, where the path collides.
                            IntVector2? solidTile = SharedPhysics.RayTraceTilesForTerrainReturnFirstSolid(self.player.room, self.lastPos, self.pos);
                            if (solidTile != null)
                            {
                                FloatRect floatRect = Custom.RectCollision(self.pos, self.lastPos, self.player.room.TileRect(solidTile.Value).Grow(1f));
                                self.AttachToTerrain(new Vector2(floatRect.left, floatRect.bottom));
                            }
                            else
                            {
                                // Gravity scales with elasticity: elastic 1 or more adds none, 0.4
                                // adds 0.45 per tick, and 0 adds the full 0.9.
                                self.vel.y -= 0.9f * Mathf.InverseLerp(0.8f, 0f, self.elastic);
                                if (self.returning)
                                {
                                    // A tiny random nudge keeps the traced segment from having
                                    // zero length when the tip barely moves.
                                    self.pos += Custom.RNV() / 1000f;
                                    List<IntVector2> tiles = SharedPhysics.RayTracedTilesArray(self.lastPos, self.pos);
                                    for (int j = 0; j < tiles.Count; j++)
                                    {
                                        if (self.player.room.GetTile(tiles[j]).horizontalBeam)
                                        {
                                            // On the way back the tongue can catch a beam it
                                            // passes. The attach point is held within 10 units of
                                            // the beam tile's centre along the beam.
                                            self.AttachToTerrain(new Vector2(Mathf.Clamp(Custom.HorizontalCrossPoint(self.lastPos, self.pos, self.player.room.MiddleOfTile(tiles[j]).y).x, self.player.room.MiddleOfTile(tiles[j]).x - 10f, self.player.room.MiddleOfTile(tiles[j]).x + 10f), self.player.room.MiddleOfTile(tiles[j]).y));
                                            break;
                                        }
                                        if (self.player.room.GetTile(tiles[j]).verticalBeam)
                                        {
                                            self.AttachToTerrain(new Vector2(self.player.room.MiddleOfTile(tiles[j]).x, Mathf.Clamp(Custom.VerticalCrossPoint(self.lastPos, self.pos, self.player.room.MiddleOfTile(tiles[j]).x).y, self.player.room.MiddleOfTile(tiles[j]).y - 10f, self.player.room.MiddleOfTile(tiles[j]).y + 10f)));
                                            break;
                                        }
                                    }
                                    // A returning tongue within 40 units of the base counts as
                                    // retracted.
                                    if (Custom.DistLess(self.baseChunk.pos, self.pos, 40f))
                                    {
                                        self.mode = Player.Tongue.Mode.Retracted;
                                    }
                                }
                                else if (Vector2.Dot(Custom.DirVec(self.baseChunk.pos, self.pos), self.vel.normalized) < 0f)
                                {
                                    // The flight turns into a return once the velocity points back
                                    // towards the base (negative dot product).
                                    self.returning = true;
                                }
                            }
                        }
                    }
                    else if (self.mode == ShootingOutFrog)
                    {
                        // Insect-catching flight, started by ShootFrog. The requested length
                        // shrinks by 4 per tick as in the grapple flight.
                        self.requestedRopeLength = Mathf.Max(0f, self.requestedRopeLength - 4f);
                        // The search runs only after the tip is more than 60 units from the base
                        // and stops once the tongue is returning, so a catch happens at most once
                        // per shot.
                        if (!Custom.DistLess(self.baseChunk.pos, self.pos, 60f) && !self.returning)
                        {
                            var stickyIgnoreObjects = new List<PhysicalObject>();
                            foreach (List<PhysicalObject> physicalObjects in self.player.room.physicalObjects)
                            {
                                foreach (PhysicalObject physicalObject in physicalObjects)
                                {
                                    if (isGrabbableInsect(physicalObject) && physicalObject.grabbedBy.Count > 0)
                                    {
                                        stickyIgnoreObjects.Add(physicalObject);
                                    }
                                }
                            }
                            var nearest = nearestInsect(self.pos, self.player.room, stickyIgnoreObjects);
                            // A -1 result from an empty search also passes this test. It then
                            // takes the cosmetic branch with a null insect and does nothing.
                            if (nearest.distance < 40)
                            {
                                if (nearest.isCosmeticInsect)
                                {
                                    if (nearest.cosmeticInsect != null)
                                    {
                                        Debug.Log("test7375");
                                        // A cosmetic insect is eaten on contact: an eighth food
                                        // point is added, the insect is removed from the room and
                                        // from the coordinator's list, destroyed, and the tongue
                                        // retracts.
                                        EighthFoodPoint.EighthFoodPoints.AddEighthFoodPoint(self.player);
                                        self.player.room.RemoveObject(nearest.cosmeticInsect);
                                        self.player.room.insectCoordinator.allInsects.Remove(nearest.cosmeticInsect);
                                        nearest.cosmeticInsect.Destroy();
                                        // Retracting becomes Retracted on the next tick through
                                        // the Retracting branch below.
                                        self.mode = Player.Tongue.Mode.Retracting;
                                    }
                                }
                                else
                                {
                                    if (nearest.physicalObject != null)
                                    {
                                        // A physical insect is held by its first chunk and the
                                        // tongue switches to returning with zero requested length,
                                        // so it is drawn back towards the player.
                                        self.attachedChunk = nearest.physicalObject.firstChunk;
                                        self.returning = true;
                                        self.requestedRopeLength = 0f;
                                    }
                                }
                            }
                        }
                        // The terrain check runs after the catch logic. Hitting a wall with
                        // nothing caught ends the shot; with a catch, the tongue just keeps
                        // returning.
                        IntVector2? solidTile = SharedPhysics.RayTraceTilesForTerrainReturnFirstSolid(self.player.room, self.lastPos, self.pos);
                        if (solidTile != null)
                        {
                            if (self.attachedChunk == null)
                            {
                                self.mode = Player.Tongue.Mode.Retracting;
                            }
                            else
                            {
                                self.returning = true;
                                self.requestedRopeLength = 0f;
                            }
                        }
                        else
                        {
                            // Gravity uses the same elastic scaling as the grapple flight. With
                            // elastic at 1, as ShootFrog sets it, none is added.
                            self.vel.y -= 0.9f * Mathf.InverseLerp(0.8f, 0f, self.elastic);
                            if (self.returning)
                            {
                                self.pos += Custom.RNV() / 1000f;
                                // Back within 40 units, the tongue retracts and hands over any
                                // caught insect.
                                if (Custom.DistLess(self.baseChunk.pos, self.pos, 40f))
                                {
                                    self.mode = Player.Tongue.Mode.Retracted;
                                    if (self.attachedChunk != null)
                                    {
                                        // The insect is grabbed only if it is a one-handed or big
                                        // one-handed object and a hand is free. Otherwise it is
                                        // simply let go.
                                        if (self.player.Grabability(self.attachedChunk.owner) == Player.ObjectGrabability.OneHand || self.player.Grabability(self.attachedChunk.owner) == Player.ObjectGrabability.BigOneHand)
                                        {
                                            if (self.player.FreeHand() > -1)
                                            {
                                                self.player.SlugcatGrab(self.attachedChunk.owner, self.player.FreeHand());
                                            }
                                        }
                                        // Cleared in every case, so the next shot starts without a
                                        // held chunk.
                                        self.attachedChunk = null;
                                    }
                                }
                                else if (self.attachedChunk != null)
                                {
                                    // While returning, the caught chunk is moved to the tongue tip
                                    // each tick.
                                    self.attachedChunk.pos = self.pos;
                                }
                            }
                            else if (Vector2.Dot(Custom.DirVec(self.baseChunk.pos, self.pos), self.vel.normalized) < 0f)
                            {
                                self.returning = true;
                            }
                        }
                    }
                    else if (self.mode == Player.Tongue.Mode.AttachedToTerrain)
                    {
                        // A stuck tongue is pinned to its anchor point with zero velocity.
                        self.pos = self.terrainStuckPos;
                        self.vel *= 0f;
                        // With about a 10% chance per tick, the anchor is checked against each
                        // no-stick zone's radius and released on the first match.
                        if (self.noSpearStickZones.Count > 0 && UnityEngine.Random.value < 0.1f)
                        {
                            for (int k = 0; k < self.noSpearStickZones.Count; k++)
                            {
                                if (Custom.DistLess(self.pos, self.noSpearStickZones[k].pos, (self.noSpearStickZones[k].data as PlacedObject.ResizableObjectData).Rad))
                                {
                                    self.Release();
                                    break;
                                }
                            }
                        }
                    }
                    else if (self.mode == Player.Tongue.Mode.AttachedToObject)
                    {
                        // Follows the attached chunk's position and velocity. A lost chunk, or one
                        // that moved to another room, starts retraction.
                        if (self.attachedChunk != null)
                        {
                            self.pos = self.attachedChunk.pos;
                            self.vel = self.attachedChunk.vel;
                            if (self.attachedChunk.owner.room != self.player.room)
                            {
                                self.attachedChunk = null;
                                self.mode = Player.Tongue.Mode.Retracting;
                            }
                        }
                        else
                        {
                            self.mode = Player.Tongue.Mode.Retracting;
                        }
                    }
                    else if (self.mode == Player.Tongue.Mode.Retracting)
                    {
                        // Retracting is a one-tick state that becomes Retracted here.
                        self.mode = Player.Tongue.Mode.Retracted;
                    }
                    // The rope is updated every tick, from the base chunk to the tip.
                    self.rope.Update(self.baseChunk.pos, self.pos);
                    // Elasticity is skipped only when fully retracted, so it also pulls on a
                    // tongue in flight.
                    if (self.mode != Player.Tongue.Mode.Retracted)
                    {
                        self.Elasticity();
                    }
                    // While attached, elastic drops by 0.05 per tick (from 1 to 0 in 20 ticks),
                    // and the requested length moves towards idealRopeLength by (1 - elastic) × 2
                    // per tick: 1 unit at elastic 0.5, 2 at elastic 0.
                    if (self.Attached)
                    {
                        self.elastic = Mathf.Max(0f, self.elastic - 0.05f);
                        if (self.requestedRopeLength < self.idealRopeLength)
                        {
                            self.requestedRopeLength = Mathf.Min(self.requestedRopeLength + (1f - self.elastic) * 2f, self.idealRopeLength);
                        }
                        else if (self.requestedRopeLength > self.idealRopeLength)
                        {
                            self.requestedRopeLength = Mathf.Max(self.requestedRopeLength - (1f - self.elastic) * 2f, self.idealRopeLength);
                        }
                    }
                }
                else
                {
                    orig(self);
                }
            };
            // Replaces the game's rope tension for this character. If the rope is longer than
            // allowed, the excess is split between the player's base chunk and the tip or attached
            // object, as both a velocity and a position correction.
            On.Player.Tongue.Elasticity += delegate (On.Player.Tongue.orig_Elasticity orig, Player.Tongue self)
            {
                if (self.player.SlugCatClass == frogcat)
                {
                    // bodyShare is how much of the correction the player takes: all of it on
                    // terrain, none in flight, and for an object the object's share of the total
                    // mass.
                    float bodyShare = 0f;
                    if (self.mode == Player.Tongue.Mode.AttachedToTerrain)
                    {
                        bodyShare = 1f;
                    }
                    else if (self.mode == Player.Tongue.Mode.AttachedToObject)
                    {
                        // With an attached chunk of mass 0.1 and a body of mass 0.4, bodyShare is
                        // 0.2: the player takes 20% of the pull and the object 80%.
                        bodyShare = self.attachedChunk.mass / (self.attachedChunk.mass + self.baseChunk.mass);
                    }
                    Vector2 pullDirection = Custom.DirVec(self.baseChunk.pos, self.rope.AConnect);
                    float totalLength = self.rope.totalLength;
                    float slack = 0.7f;
                    if (self.player.tongue.Attached)
                    {
                        // While attached, slack is 1.1 when onRopePos is at either end (0 or 1)
                        // and 0.7 when it lies within 0.4 to 0.6.
                        slack = Custom.LerpMap(Mathf.Abs(0.5f - self.onRopePos), 0.5f, 0.4f, 1.1f, 0.7f);
                    }
                    // The allowed length blends from RequestRope × slack at elastic 0 to the full
                    // RequestRope at elastic 1.
                    float allowedLength = self.RequestRope() * Mathf.Lerp(slack, 1f, self.elastic);
                    // Stiffness ranges from 0.85 at elastic 0 to 0.25 at elastic 1.
                    float stiffness = Mathf.Lerp(0.85f, 0.25f, self.elastic);
                    if (totalLength > allowedLength)
                    {
                        // Example: a rope of 100 against an allowed length of 80 at elastic 0 with
                        // bodyShare 1 adds 17 to the body's velocity towards the rope and moves it
                        // 17 units.
                        self.baseChunk.vel += pullDirection * (totalLength - allowedLength) * stiffness * bodyShare;
                        self.baseChunk.pos += pullDirection * (totalLength - allowedLength) * stiffness * bodyShare * Mathf.Lerp(1f, 0.5f, self.elastic);
                        // The far end is pulled along the rope towards its base-side connection
                        // point.
                        pullDirection = Custom.DirVec(self.pos, self.rope.BConnect);
                        // A tongue in flight in either mode has its own tip corrected. An attached
                        // object gets the correction instead; terrain gets none, since its share
                        // is 0.
                        if (self.Free || self.mode == ShootingOutFrog)
                        {
                            self.vel += pullDirection * (totalLength - allowedLength) * stiffness * (1f - bodyShare);
                            self.pos += pullDirection * (totalLength - allowedLength) * stiffness * (1f - bodyShare) * Mathf.Lerp(1f, 0.5f, self.elastic);
                        }
                        else if (self.mode == Player.Tongue.Mode.AttachedToObject)
                        {
                            self.attachedChunk.vel += pullDirection * (totalLength - allowedLength) * stiffness * (1f - bodyShare);
                            self.attachedChunk.pos += pullDirection * (totalLength - allowedLength) * stiffness * (1f - bodyShare) * Mathf.Lerp(1f, 0.5f, self.elastic);
                        }
                    }
                }
                else
                {
                    orig(self);
                }
            };

            // Named method rather than an inline delegate. It runs the game's grab update first
            // and then decides whether a pickup press becomes an insect shot.
            On.Player.GrabUpdate += ReplicateGrabUpdateMod;
            
            //custom colour
            On.PlayerGraphics.DefaultSlugcatColor += delegate (On.PlayerGraphics.orig_DefaultSlugcatColor orig, SlugcatStats.Name i)
            {
                // Fixed default body colour for this character; other characters keep the game's
                // colour.
                if (i == frogcat)
                {
                    return new Color(0.4f, 0.6f, 0.25f);
                }
                return orig(i);
            };
            
            //stats
            On.SlugcatStats.ctor += delegate (On.SlugcatStats.orig_ctor orig, SlugcatStats self, SlugcatStats.Name slugcat, bool malnourished)
            {
                // orig fills in every default first, and only the three factors below are
                // overwritten for this character.
                orig(self, slugcat, malnourished);
                if (slugcat == frogcat)
                {
                    // Slightly lower body weight than rivulet
                    self.bodyWeightFac = 0.95f;
                    // Less stamina than rivulet (slightly longer than artificer)
                    self.lungsFac = 0.3f;
                    // A little faster than Artificer to facilitate easier movement around their tongue, but not enough to make it hard to catch them
                    self.runspeedFac = 1.2f;
                }
            };
            
            // Copies the game's timeline order and puts this character into it.
            On.SlugcatStats.getSlugcatTimelineOrder += delegate (On.SlugcatStats.orig_getSlugcatTimelineOrder orig)
            {
                List<SlugcatStats.Name> timeline = new List<SlugcatStats.Name>(orig());
                // Insert at Rivulet's index places this character just before Rivulet. Rivulet
                // must be in the list, since IndexOf would return -1 and Insert rejects a negative
                // index.
                timeline.Insert(timeline.IndexOf(MoreSlugcatsEnums.SlugcatStatsName.Rivulet), frogcat);
                return timeline.ToArray();
            };
            // Display name used wherever the game asks for a character's name.
            On.SlugcatStats.getSlugcatName += delegate (On.SlugcatStats.orig_getSlugcatName orig, SlugcatStats.Name i)
            {
                if (i == frogcat)
                {
                    return "Frogcat";
                }
                return orig(i);
            };
            
            //food
            On.SlugcatStats.SlugcatFoodMeter += delegate (On.SlugcatStats.orig_SlugcatFoodMeter orig, SlugcatStats.Name slugcat)
            {
                // Both food meter values are 7 for this character.
                if (slugcat == frogcat)           
                    return new IntVector2(7, 7);
                return orig(slugcat);          
            };

            // Restricts this character's diet: the insects accepted by isEdibleInsect give four
            // times their FoodPoints, and everything else gives -1.
            On.SlugcatStats.NourishmentOfObjectEaten += delegate (On.SlugcatStats.orig_NourishmentOfObjectEaten orig, SlugcatStats.Name slugcatIndex, IPlayerEdible eatenObject)
            {
                if (slugcatIndex == frogcat )
                {
                    if (eatenObject is PhysicalObject && isEdibleInsect(eatenObject as PhysicalObject))
                    {
                        // For example, an object worth 1 food point gives 4.
                        return 4 * eatenObject.FoodPoints;
                    }
                    else
                    {
                        // Returned for every non-insect, in place of the game's value.
                        return -1;
                    }
                }
                return orig(slugcatIndex, eatenObject);
            };

            //appear in character menu
            On.Menu.SlugcatSelectMenu.SetSlugcatColorOrder += delegate (On.Menu.SlugcatSelectMenu.orig_SetSlugcatColorOrder orig, Menu.SlugcatSelectMenu self)
            {
                orig(self);
                // Appends the character after the game fills the colour order, so it appears last
                // in the selection menu.
                self.slugcatColorOrder.Add(frogcat);
            };

            //shorter cycle
            On.RainCycle.GetDesiredCycleLength += delegate (On.RainCycle.orig_GetDesiredCycleLength orig, RainCycle self)
            {
                int result = orig(self);
                // Halves the cycle length only for this character's story campaign and not in
                // single-room worlds; other sessions keep the game's length.
                if (!self.world.singleRoomWorld && self.world.game.IsStorySession && (self.world.game.session as StoryGameSession).saveState.saveStateNumber == frogcat)
                {
                    // The product is truncated: 1000 gives 500, and 1001 also gives 500.
                    result = (int)(result * 0.5f);
                }
                return result;
            };
            //den override 
            On.SaveState.setDenPosition += delegate (On.SaveState.orig_setDenPosition orig, SaveState self)
            {
                //If we're running a custom/expedition setup, don't use any hardcoded scug colors/dens.
                if ((!ModManager.MSC || !self.progression.rainWorld.safariMode) && self.progression.rainWorld.setup.startMap == "" && (!ModManager.Expedition || !self.progression.rainWorld.ExpeditionMode))
                {
                    // With no safari, Expedition or custom start map in use, this character always
                    // starts in the fixed den shown; other characters and setups keep the game's
                    // choice.
                    if (self.saveStateNumber == frogcat)
                    {
                        self.denPosition = "MA_A03";
                    }
                    else
                    {
                        orig(self);
                    }
                }
                else
                {
                    orig(self);
                }
            };
        }

        /// <summary>
        /// Turns a fresh pickup press into an insect shot when the normal grab had nothing to do.
        /// It captures the pickup candidate and free hand before the game's update, then compares
        /// after.
        /// </summary>
        private void ReplicateGrabUpdateMod(On.Player.orig_GrabUpdate orig, Player self, bool eu)
        {
            // Read before orig, since the game's grab update may pick something up or fill a hand.
            PhysicalObject candidate = self.PickupCandidate(0f);
            int freeHandBefore = self.FreeHand();
            orig(self, eu);
            // Fires when there was nothing to pick up or both hands stayed full. It also needs a
            // fresh pickup press, no hand switch in progress, no down input, and a retracted
            // tongue.
            if ((candidate == null || (self.FreeHand() == -1 && freeHandBefore == -1)) && self.SlugCatClass == frogcat && self.input[0].pckp && !self.input[1].pckp && self.switchHandsProcess == 0 && self.input[0].y >= 0 && self.tongue.mode == Player.Tongue.Mode.Retracted)
            {
                this.grabInsect(self);
                // Clears the pending pickup request after the shot, so the same press is not also
                // kept as a pickup.
                self.wantToPickUp = 0;
            }
        }
    }
}
