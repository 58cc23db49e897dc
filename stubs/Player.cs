// Plain stand-in of the game's player and its tongue, for running the plug-in here.
using System.Collections.Generic;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;

public class Player : Creature
{
    public struct InputPackage
    {
        public int x, y;
        public bool jmp, pckp;
    }

    public enum BodyModeIndex { Default, Stand, Crawl, CorridorClimb, ClimbIntoShortCut, WallClimb, ClimbingOnBeam, Swimming, ZeroG }
    public enum AnimationIndex { None, ClimbOnBeam, AntlerClimb, HangFromBeam, GetUpOnBeam, StandOnBeam, BeamTip, LedgeGrab, DeepSwim, VineGrab, ZeroGPoleGrab, HangUnderVerticalBeam }
    public enum ObjectGrabability { CantGrab, OneHand, BigOneHand, TwoHands }

    public SlugcatStats.Name SlugCatClass;
    public SlugcatStats slugcatStats;
    public Tongue tongue;
    /// <summary>input[0] is this tick's, input[1] the last tick's.</summary>
    public InputPackage[] input = new InputPackage[10];
    /// <summary>What the player's controller holds now; Update takes it into input[0].</summary>
    public InputPackage controllerInput;
    public int canJump, flipDirection = 1, animationFrame, wantToPickUp, switchHandsProcess;
    public BodyModeIndex bodyMode;
    public AnimationIndex animation;
    public bool corridorDrop, monkAscension, bool1;
    public float aerobicLevel, sleepCurlUp;

    public Player(AbstractCreature abstractCreature, World world) : base(abstractCreature, 0.35f, 0.35f)
    {
        HookChain<On.Player.orig_ctor>.Of(On.Player.ctor, (self, ac, w) => self.Init())(this, abstractCreature, world);
    }

    void Init()
    {
        SlugCatClass = playerState.slugcatCharacter;
        slugcatStats = new SlugcatStats(SlugCatClass, false);
    }

    public PlayerState playerState => abstractCreature.state as PlayerState;
    public BodyChunk mainBodyChunk => bodyChunks[0];
    public bool Malnourished => slugcatStats.malnourished;
    public int FoodInStomach => playerState.foodInStomach;
    public int MaxFoodInStomach => slugcatStats.maxFood;

    public void InitiateGraphicsModule() => graphicsModule = new PlayerGraphics(this);

    /// <summary>
    /// Far less than the game's update: there is no movement, climbing or animation, only chunk
    /// linking, input shifting, a ground check and the hooked calls.
    /// </summary>
    public override void Update(bool eu)
    {
        base.Update(eu);
        Vector2 hang = bodyChunks[1].pos - bodyChunks[0].pos;
        if (hang.magnitude > 17f)
        {
            bodyChunks[1].pos = bodyChunks[0].pos + hang.normalized * 17f;
        }
        for (int i = input.Length - 1; i > 0; i--)
        {
            input[i] = input[i - 1];
        }
        input[0] = controllerInput;
        if (input[0].x != 0)
        {
            flipDirection = input[0].x;
        }
        BodyChunk low = bodyChunks[1];
        canJump = room.GetTile(Room.GetTilePosition(low.pos - new Vector2(0f, low.rad + 1f))).Solid ? 5 : System.Math.Max(0, canJump - 1);
        bodyMode = canJump > 0 ? BodyModeIndex.Stand : BodyModeIndex.Default;
        GrabUpdate(eu);
        ClassMechanicsSaint();
        tongue?.Update();
    }

    public void GrabUpdate(bool eu) => HookChain<On.Player.orig_GrabUpdate>.Of(On.Player.GrabUpdate, (self, e) => self.GrabUpdateBody())(this, eu);

    /// <summary>A fresh pick-up press queues a pick-up, which takes the candidate into a free hand.</summary>
    void GrabUpdateBody()
    {
        if (input[0].pckp && !input[1].pckp)
        {
            wantToPickUp = 5;
        }
        if (wantToPickUp > 0)
        {
            wantToPickUp--;
            PhysicalObject candidate = PickupCandidate(0f);
            if (candidate != null && FreeHand() > -1)
            {
                SlugcatGrab(candidate, FreeHand());
                wantToPickUp = 0;
            }
        }
    }

    /// <summary>Saint's own mechanics; the game runs it for every character, and it does nothing for the others.</summary>
    public void ClassMechanicsSaint() => HookChain<On.Player.orig_ClassMechanicsSaint>.Of(On.Player.ClassMechanicsSaint, self => { })(this);

    /// <summary>The nearest object within 40 of the body that a hand can take and this player doesn't hold.</summary>
    public PhysicalObject PickupCandidate(float favorSpears)
    {
        // favorSpears is not used here; the game uses it to weigh spears among the candidates.
        PhysicalObject best = null;
        float bestDist = 40f;
        foreach (List<PhysicalObject> layer in room.physicalObjects)
        {
            foreach (PhysicalObject obj in layer)
            {
                float dist = Custom.Dist(mainBodyChunk.pos, obj.firstChunk.pos);
                if (dist < bestDist && Grabability(obj) != ObjectGrabability.CantGrab && !obj.grabbedBy.Exists(g => g.grabber == this))
                {
                    best = obj;
                    bestDist = dist;
                }
            }
        }
        return best;
    }

    /// <summary>
    /// The game decides grabability by object type; here only total mass and being a player count.
    /// </summary>
    public ObjectGrabability Grabability(PhysicalObject obj) => obj is Player ? ObjectGrabability.CantGrab : obj.TotalMass <= 0.3f ? ObjectGrabability.OneHand : obj.TotalMass <= 0.7f ? ObjectGrabability.BigOneHand : ObjectGrabability.TwoHands;

    public int FreeHand() => grasps[0] == null ? 0 : grasps[1] == null ? 1 : -1;

    public void SlugcatGrab(PhysicalObject obj, int graspUsed)
    {
        grasps[graspUsed] = new Grasp(this, obj, graspUsed);
        obj.grabbedBy.Add(grasps[graspUsed]);
    }

    /// <summary>Adds the food's nourishment in quarter pips; a negative nourishment adds none.</summary>
    public void ObjectEaten(IPlayerEdible edible)
    {
        int quarters = SlugcatStats.NourishmentOfObjectEaten(SlugCatClass, edible);
        for (int i = 0; i < quarters; i++)
        {
            AddQuarterFood();
        }
    }

    public void AddQuarterFood()
    {
        if (FoodInStomach >= MaxFoodInStomach)
        {
            return;
        }
        if (++playerState.quarterFoodPoints >= 4)
        {
            playerState.quarterFoodPoints -= 4;
            AddFood(1);
        }
    }

    public void AddFood(int add) => playerState.foodInStomach = System.Math.Min(FoodInStomach + add, MaxFoodInStomach);

    public class Tongue
    {
        public class Mode : ExtEnum<Mode>
        {
            public Mode(string value, bool register = false) : base(value, register) { }
            public static readonly Mode Retracted = new Mode("Retracted", true);
            public static readonly Mode ShootingOut = new Mode("ShootingOut", true);
            public static readonly Mode AttachedToTerrain = new Mode("AttachedToTerrain", true);
            public static readonly Mode AttachedToObject = new Mode("AttachedToObject", true);
            public static readonly Mode Retracting = new Mode("Retracting", true);
        }

        public Player player;
        public BodyChunk baseChunk, attachedChunk;
        public int attachedTime;
        public Mode mode = Mode.Retracted;
        public Vector2 pos, lastPos, vel, terrainStuckPos;
        public float elastic, requestedRopeLength, onRopePos, maxRopeLength = 200f, idealRopeLength = 120f, baseIdealRopeLength = 120f;
        public bool returning, disableStick;
        public List<PlacedObject> noSpearStickZones = new List<PlacedObject>();
        public Rope rope;

        public Tongue(Player player, int tongueNum)
        {
            this.player = player;
            baseChunk = player.mainBodyChunk;
            pos = lastPos = baseChunk.pos;
            rope = new Rope(pos, pos);
        }

        public bool Attached => mode == Mode.AttachedToTerrain || mode == Mode.AttachedToObject;
        public bool Free => mode == Mode.ShootingOut;
        public float RequestRope() => Mathf.Min(requestedRopeLength, maxRopeLength);
        public bool isZeroGMode() => player.room != null && player.EffectiveRoomGravity == 0f;
        public void resetRopeLength() => idealRopeLength = baseIdealRopeLength;

        public void Shoot(Vector2 dir)
        {
            resetRopeLength();
            if (Attached)
            {
                Release();
            }
            else if (mode == Mode.Retracted)
            {
                mode = Mode.ShootingOut;
                pos = baseChunk.pos + dir * 5f;
                vel = dir * 50f;
                elastic = 1f;
                requestedRopeLength = maxRopeLength;
                returning = false;
            }
        }

        public void Release()
        {
            mode = Mode.Retracting;
            attachedChunk = null;
        }

        public void AttachToTerrain(Vector2 attachPos)
        {
            mode = Mode.AttachedToTerrain;
            terrainStuckPos = pos = attachPos;
            vel = Vector2.zero;
        }

        public void AttachToChunk(BodyChunk chunk)
        {
            mode = Mode.AttachedToObject;
            attachedChunk = chunk;
            pos = chunk.pos;
        }

        public void Update() => HookChain<On.Player.Tongue.orig_Update>.Of(On.Player.Tongue.Update, self => self.UpdateBody())(this);

        void UpdateBody()
        {
            lastPos = pos;
            pos = mode == Mode.Retracted ? baseChunk.pos : pos + vel;
            rope.Update(baseChunk.pos, pos);
            if (mode != Mode.Retracted)
            {
                Elasticity();
            }
        }

        public void Elasticity() => HookChain<On.Player.Tongue.orig_Elasticity>.Of(On.Player.Tongue.Elasticity, self => self.ElasticityBody())(this);

        /// <summary>A rope longer than requested pulls the tip back toward the body.</summary>
        void ElasticityBody()
        {
            float over = rope.totalLength - RequestRope();
            if (over > 0f)
            {
                vel += Custom.DirVec(pos, baseChunk.pos) * over * 0.5f;
            }
        }
    }
}

/// <summary>A straight rope from A (the body) to B (the tip), with no bends.</summary>
public class Rope
{
    Vector2 a, b;
    public Rope(Vector2 a, Vector2 b) => Update(a, b);
    public void Update(Vector2 a, Vector2 b)
    {
        this.a = a;
        this.b = b;
    }
    public void Reset() => b = a;
    public int TotalPositions => 2;
    public Vector2 GetPosition(int index) => index == 0 ? a : b;
    /// <summary>The next point after A along the rope.</summary>
    public Vector2 AConnect => b;
    /// <summary>The point before B along the rope.</summary>
    public Vector2 BConnect => a;
    public float totalLength => Vector2.Distance(a, b);
}
