// Plain stand-in of the game's player drawing and camera: body parts move plainly, nothing is rendered.
using System.Collections.Generic;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;

public class GenericBodyPart
{
    public Vector2 pos, lastPos, vel;
    public float rad;
    public GenericBodyPart(float rad) { this.rad = rad; }

    /// <summary>Goes to where it is drawn this tick; snap leaves no trail from its last place.</summary>
    public void Follow(Vector2 to, bool snap)
    {
        lastPos = snap ? to : pos;
        vel = to - lastPos;
        pos = to;
    }
}

public class TailSegment : GenericBodyPart
{
    public TailSegment(float rad) : base(rad) { }
    public float StretchedRad => rad;
}

public class Limb : GenericBodyPart
{
    public enum Mode { HuntRelativePosition, HuntAbsolutePosition, Retracted, Dangle }
    public Mode mode = Mode.Dangle;
    public float retractCounter;
    public bool reachedSnapPosition;
    public Limb() : base(2f) { }
}

public class RoomPalette
{
    public Color blackColor = Color.black, fogColor = new Color(0.5f, 0.5f, 0.5f);
}

public class RoomCamera
{
    /// <summary>Holds one drawable's sprites: made with InitiateSprites and ApplyPalette, drawn each frame by Update.</summary>
    public class SpriteLeaser
    {
        public GraphicsModule drawableObject;
        public FSprite[] sprites;

        public SpriteLeaser(GraphicsModule drawableObject, RoomCamera rCam)
        {
            this.drawableObject = drawableObject;
            drawableObject.InitiateSprites(this, rCam);
            drawableObject.ApplyPalette(this, rCam, rCam.currentPalette);
        }

        public void Update(float timeStacker, RoomCamera rCam, Vector2 camPos) => drawableObject.DrawSprites(this, rCam, timeStacker, camPos);
    }

    public Room room;
    public RoomPalette currentPalette = new RoomPalette();
    readonly Dictionary<string, FContainer> containers = new Dictionary<string, FContainer>();
    public RoomCamera(Room room) { this.room = room; }

    public FContainer ReturnFContainer(string layerName)
    {
        if (!containers.ContainsKey(layerName))
        {
            containers[layerName] = new FContainer();
        }
        return containers[layerName];
    }
}

public abstract class GraphicsModule
{
    public PhysicalObject owner;
    public GraphicsModule(PhysicalObject owner) { this.owner = owner; }
    public abstract void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam);
    public abstract void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
    public abstract void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette);

    public void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContainer)
    {
        foreach (FSprite sprite in sLeaser.sprites)
        {
            if (sprite != null)
            {
                (newContainer ?? rCam.ReturnFContainer("Midground")).AddChild(sprite);
            }
        }
    }
}

public class PlayerGraphics : GraphicsModule
{
    public class RopeSegment
    {
        public Vector2 pos, lastPos, vel;
        public bool claimedForBend;
        public RopeSegment(int index, PlayerGraphics pGraphics) { pos = lastPos = pGraphics.player.mainBodyChunk.pos; }

        public void Update()
        {
            lastPos = pos;
            pos += vel;
        }
    }

    public class Gown
    {
        public PlayerGraphics owner;
        public Gown(PlayerGraphics owner) { this.owner = owner; }
        public void InitiateSprite(int sprite, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) => sLeaser.sprites[sprite] = new FSprite("Futile_White");

        public void DrawSprite(int sprite, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
        {
            Vector2 body = Vector2.Lerp(owner.drawPositions[0, 1], owner.drawPositions[0, 0], timeStacker) - camPos;
            sLeaser.sprites[sprite].x = body.x;
            sLeaser.sprites[sprite].y = body.y;
        }
    }

    /// <summary>Each co-op player's colours by body part, as the co-op colour settings chose them.</summary>
    public static Color[][] jollyColors;
    /// <summary>The story's custom colours by body part; null while custom colours are off.</summary>
    public static Color[] customColors;

    public Player player;
    public RopeSegment[] ropeSegments;
    public Gown gown;
    public int gownIndex;
    public Vector2[,] drawPositions = new Vector2[2, 2];
    public GenericBodyPart head = new GenericBodyPart(5f), legs = new GenericBodyPart(3f);
    public TailSegment[] tail = { new TailSegment(6f), new TailSegment(4.5f), new TailSegment(3f), new TailSegment(1.5f) };
    public Limb[] hands = { new Limb(), new Limb() };
    public Vector2 lookDirection, lastLookDir, legsDirection = new Vector2(0f, -1f);
    public float breath, lastBreath, malnourished, markAlpha, lastMarkAlpha, stretch = 1f, lastStretch = 1f, disbalanceAmount;
    public bool RenderAsPup;

    public PlayerGraphics(PhysicalObject ow) : base(ow)
    {
        HookChain<On.PlayerGraphics.orig_ctor>.Of(On.PlayerGraphics.ctor, (self, o) => self.Init())(this, ow);
    }

    void Init()
    {
        player = owner as Player;
        PlaceParts(true);
    }

    public bool useJollyColor => ModManager.CoopAvailable && jollyColors != null;
    public static Color JollyColor(int playerNumber, int bodyPart) => jollyColors[playerNumber][bodyPart];
    public static bool CustomColorsEnabled() => customColors != null;
    public static Color CustomColorSafety(int staticColorIndex) => CustomColorsEnabled() && staticColorIndex < customColors.Length ? customColors[staticColorIndex] : Color.white;
    public string DefaultFaceSprite(float eyeScale) => "FaceA";
    /// <summary>1 for a tongue at its ideal length, down to 0.2 the further it is stretched past it.</summary>
    public float RopeStretchFac => Mathf.Clamp(player.tongue.idealRopeLength / Mathf.Max(1f, player.tongue.rope.totalLength), 0.2f, 1f);

    /// <summary>Puts the body parts on the body chunks: the head above the body, legs and tail down from the hips.</summary>
    void PlaceParts(bool snap)
    {
        for (int i = 0; i < 2; i++)
        {
            drawPositions[i, 1] = snap ? player.bodyChunks[i].pos : drawPositions[i, 0];
            drawPositions[i, 0] = player.bodyChunks[i].pos;
        }
        Vector2 body = player.bodyChunks[0].pos, hips = player.bodyChunks[1].pos, down = Custom.DirVec(body, hips);
        head.Follow(body + new Vector2(0f, 4f), snap);
        legs.Follow(hips + new Vector2(0f, -4f), snap);
        for (int i = 0; i < tail.Length; i++)
        {
            // Tail and hands are put at fixed offsets from the body chunks on every tick, unlike
            // the game, which simulates each tail segment and limb with its own velocity and its
            // links to its neighbours.
            tail[i].Follow(hips + down * 6f * (i + 1), snap);
        }
        for (int i = 0; i < hands.Length; i++)
        {
            hands[i].Follow(body + new Vector2(-4f + 8f * i, -4f), snap);
        }
    }

    public void Update()
    {
        lastBreath = breath;
        breath += 1f / Mathf.Lerp(60f, 15f, player.aerobicLevel);
        lastLookDir = lookDirection;
        lastMarkAlpha = markAlpha;
        PlaceParts(false);
        MSCUpdate();
    }

    public void Reset() => HookChain<On.PlayerGraphics.orig_Reset>.Of(On.PlayerGraphics.Reset, self => self.PlaceParts(true))(this);

    /// <summary>The expansion's own drawing updates, none of which the game's characters here need.</summary>
    public void MSCUpdate() => HookChain<On.PlayerGraphics.orig_MSCUpdate>.Of(On.PlayerGraphics.MSCUpdate, self => { })(this);

    /// <summary>Puts the rope segment at fraction f of the rope, tip 0 to body 1, on the goal; NaN moves nothing.</summary>
    public void AlignRope(float f, Vector2 goal)
    {
        if (float.IsNaN(f))
        {
            return;
        }
        RopeSegment segment = ropeSegments[Mathf.RoundToInt(Mathf.Clamp01(f) * (ropeSegments.Length - 1))];
        segment.pos = goal;
        segment.vel = Vector2.zero;
        segment.claimedForBend = true;
    }

    /// <summary>Pulls two segments to at most an even share of the rope's length apart, moving only unclaimed ones.</summary>
    public void ConnectRopeSegments(int a, int b)
    {
        RopeSegment A = ropeSegments[a], B = ropeSegments[b];
        Vector2 d = B.pos - A.pos;
        float over = d.magnitude - player.tongue.rope.totalLength / (ropeSegments.Length - 1);
        if (over <= 0f || (A.claimedForBend && B.claimedForBend))
        {
            return;
        }
        Vector2 fix = d.normalized * over;
        A.pos += B.claimedForBend ? fix : A.claimedForBend ? Vector2.zero : fix / 2f;
        B.pos -= A.claimedForBend ? fix : B.claimedForBend ? Vector2.zero : fix / 2f;
    }

    public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) =>
        HookChain<On.PlayerGraphics.orig_InitiateSprites>.Of(On.PlayerGraphics.InitiateSprites, (self, s, r) => self.InitiateSpritesBody(s, r))(this, sLeaser, rCam);

    /// <summary>The game's own twelve sprites: body, hips, tail, head, legs, two arms, two hands, face and two mark sprites.</summary>
    void InitiateSpritesBody(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        string[] elements = { "BodyA", "HipsA", "Futile_White", "HeadA0", "LegsA0", "PlayerArm0", "PlayerArm0", "OnTopOfTerrainHand", "OnTopOfTerrainHand", "FaceA0", "Futile_White", "pixel" };
        sLeaser.sprites = new FSprite[elements.Length];
        for (int i = 0; i < elements.Length; i++)
        {
            // Every sprite here is a plain FSprite, the tail included, unlike the game, which
            // builds the tail as a TriangleMesh whose vertices follow the tail segments.
            sLeaser.sprites[i] = new FSprite(elements[i]);
        }
        AddToContainer(sLeaser, rCam, null);
    }

    public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) =>
        HookChain<On.PlayerGraphics.orig_DrawSprites>.Of(On.PlayerGraphics.DrawSprites, (self, s, r, t, c) => self.DrawSpritesBody(s, t, c))(this, sLeaser, rCam, timeStacker, camPos);

    /// <summary>Puts every sprite on the body.</summary>
    void DrawSpritesBody(RoomCamera.SpriteLeaser sLeaser, float timeStacker, Vector2 camPos)
    {
        // All sprites go to one point, the body's drawn position, with no rotation or scale,
        // unlike the game, which places, turns and scales each sprite on its own body part.
        Vector2 body = Vector2.Lerp(drawPositions[0, 1], drawPositions[0, 0], timeStacker) - camPos;
        foreach (FSprite sprite in sLeaser.sprites)
        {
            sprite.x = body.x;
            sprite.y = body.y;
        }
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        HookChain<On.PlayerGraphics.orig_ApplyPalette>.Of(On.PlayerGraphics.ApplyPalette, (self, s, r, p) => self.ApplyPaletteBody(s, p))(this, sLeaser, rCam, palette);

    /// <summary>The body in the character's colour, the face in the palette's black.</summary>
    void ApplyPaletteBody(RoomCamera.SpriteLeaser sLeaser, RoomPalette palette)
    {
        foreach (FSprite sprite in sLeaser.sprites)
        {
            if (sprite != null)
            {
                sprite.color = DefaultSlugcatColor(player.SlugCatClass);
            }
        }
        sLeaser.sprites[9].color = palette.blackColor;
    }

    public static Color DefaultSlugcatColor(SlugcatStats.Name i) => HookChain<On.PlayerGraphics.orig_DefaultSlugcatColor>.Of(On.PlayerGraphics.DefaultSlugcatColor,
        n => n == SlugcatStats.Name.Yellow ? new Color(1f, 1f, 0.45f) : n == SlugcatStats.Name.Red ? new Color(1f, 0.45f, 0.45f) : Color.white)(i);

    public static List<string> ColoredBodyPartList(SlugcatStats.Name slugcatID) => HookChain<On.PlayerGraphics.orig_ColoredBodyPartList>.Of(On.PlayerGraphics.ColoredBodyPartList,
        n => new List<string> { "Body", "Eyes" })(slugcatID);

    /// <summary>The default colours of ColoredBodyPartList's parts, as hex: the body's, then the eyes'.</summary>
    public static List<string> DefaultBodyPartColorHex(SlugcatStats.Name slugcatID) => HookChain<On.PlayerGraphics.orig_DefaultBodyPartColorHex>.Of(On.PlayerGraphics.DefaultBodyPartColorHex, n =>
    {
        Color body = DefaultSlugcatColor(n);
        return new List<string> { $"{Mathf.RoundToInt(body.r * 255f):X2}{Mathf.RoundToInt(body.g * 255f):X2}{Mathf.RoundToInt(body.b * 255f):X2}", "101010" };
    })(slugcatID);
}
