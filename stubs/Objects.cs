// Plain stand-in of the game's room objects, creatures and extensible enums, for running the plug-in here.
using System.Collections.Generic;
using RWCustom;
using UnityEngine;

/// <summary>An extensible enum: a value, added to the type's list when registered; == compares values.</summary>
public class ExtEnum<T> where T : ExtEnum<T>
{
    public static readonly List<string> values = new List<string>();
    public readonly string value;

    public ExtEnum(string value, bool register = false)
    {
        this.value = value;
        if (register && !values.Contains(value))
        {
            values.Add(value);
        }
    }

    public static bool operator ==(ExtEnum<T> a, ExtEnum<T> b) => a is null ? b is null : !(b is null) && a.value == b.value;
    public static bool operator !=(ExtEnum<T> a, ExtEnum<T> b) => !(a == b);
    public override bool Equals(object obj) => obj is ExtEnum<T> other && other.value == value;
    public override int GetHashCode() => value.GetHashCode();
    public override string ToString() => value;
}

public class UpdatableAndDeletable
{
    public Room room;
    public bool slatedForDeletion;
    public void Destroy() => slatedForDeletion = true;
}

public class AbstractPhysicalObject
{
    public World world;
    /// <summary>The tile it is placed on.</summary>
    public IntVector2 pos;
    public AbstractPhysicalObject(World world, IntVector2 pos) { this.world = world; this.pos = pos; }
}

public class AbstractCreature : AbstractPhysicalObject
{
    public CreatureState state;
    public float Hypothermia;
    public AbstractCreature(World world, IntVector2 pos, CreatureState state) : base(world, pos) { this.state = state; }
}

public class CreatureState { }

public class PlayerState : CreatureState
{
    public int playerNumber, foodInStomach, quarterFoodPoints;
    public SlugcatStats.Name slugcatCharacter;
    public PlayerState(int playerNumber, SlugcatStats.Name slugcatCharacter) { this.playerNumber = playerNumber; this.slugcatCharacter = slugcatCharacter; }
}

public class BodyChunk
{
    public PhysicalObject owner;
    public Vector2 pos, lastPos, vel;
    public float rad, mass;
    public BodyChunk(PhysicalObject owner, float rad, float mass) { this.owner = owner; this.rad = rad; this.mass = mass; }
}

public class PhysicalObject : UpdatableAndDeletable
{
    public AbstractPhysicalObject abstractPhysicalObject;
    public BodyChunk[] bodyChunks;
    public List<Creature.Grasp> grabbedBy = new List<Creature.Grasp>();
    public GraphicsModule graphicsModule;
    /// <summary>Which of the room's object lists it is in: 1 for creatures, 2 for items.</summary>
    public int collisionLayer = 2;

    public PhysicalObject(AbstractPhysicalObject abstractPhysicalObject, params float[] chunkMasses)
    {
        this.abstractPhysicalObject = abstractPhysicalObject;
        bodyChunks = new BodyChunk[chunkMasses.Length];
        for (int i = 0; i < bodyChunks.Length; i++)
        {
            // Each chunk's radius here comes from its mass (a mass of 0.35 gives 5 + 1.75 = 6.75),
            // while the game sets each object's chunk radii itself.
            bodyChunks[i] = new BodyChunk(this, 5f + 5f * chunkMasses[i], chunkMasses[i]);
        }
    }

    public BodyChunk firstChunk => bodyChunks[0];
    public float TotalMass { get { float m = 0f; foreach (BodyChunk c in bodyChunks) m += c.mass; return m; } }
    public float EffectiveRoomGravity => room.gravity;

    /// <summary>Adds it to the room, its chunks stacked downward from the middle of its tile.</summary>
    public void PlaceInRoom(Room placeRoom)
    {
        placeRoom.AddObject(this);
        for (int i = 0; i < bodyChunks.Length; i++)
        {
            bodyChunks[i].pos = bodyChunks[i].lastPos = placeRoom.MiddleOfTile(abstractPhysicalObject.pos) - new Vector2(0f, 8f * i);
            bodyChunks[i].vel = Vector2.zero;
        }
    }

    /// <summary>
    /// Chunks here move only by their velocity, with no gravity or terrain collision as in the
    /// game.
    /// </summary>
    public virtual void Update(bool eu)
    {
        foreach (BodyChunk chunk in bodyChunks)
        {
            chunk.lastPos = chunk.pos;
            chunk.pos += chunk.vel;
        }
    }
}

public class Creature : PhysicalObject
{
    public class Grasp
    {
        public Creature grabber;
        public PhysicalObject grabbed;
        /// <summary>
        /// graspUsed is dropped here, though the game's Grasp keeps it as a field.
        /// </summary>
        public Grasp(Creature grabber, PhysicalObject grabbed, int graspUsed) { this.grabber = grabber; this.grabbed = grabbed; }
    }

    public AbstractCreature abstractCreature;
    public Grasp[] grasps = new Grasp[2];
    public bool dead;
    public int stun;

    public Creature(AbstractCreature abstractCreature, params float[] chunkMasses) : base(abstractCreature, chunkMasses)
    {
        this.abstractCreature = abstractCreature;
        collisionLayer = 1;
    }

    public bool Consious => !dead && stun <= 0;
    public void Die() => dead = true;
}

public interface IPlayerEdible
{
    int FoodPoints { get; }
}

public class Fly : Creature, IPlayerEdible
{
    public Fly(AbstractCreature abstractCreature, World world) : base(abstractCreature, 0.1f) { }
    public int FoodPoints => 1;
}

public class Centipede : Creature, IPlayerEdible
{
    public float size;
    public Centipede(AbstractCreature abstractCreature, World world, float size) : base(abstractCreature, 0.3f * size, 0.3f * size) { this.size = size; }
    public bool Small => size < 0.5f;
    public int FoodPoints => Small ? 1 : Mathf.RoundToInt(size * 4f);
}

public class OracleSwarmer : PhysicalObject, IPlayerEdible
{
    public OracleSwarmer(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, 0.1f) { }
    public int FoodPoints => 2;
}

public class DangleFruit : PhysicalObject, IPlayerEdible
{
    public DangleFruit(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject, 0.2f) { }
    public int FoodPoints => 1;
}

public class CosmeticInsect : UpdatableAndDeletable
{
    public Vector2 pos;
    public CosmeticInsect(Room room, Vector2 pos) { this.room = room; this.pos = pos; }
}

public class InsectCoordinator
{
    public Room room;
    public List<CosmeticInsect> allInsects = new List<CosmeticInsect>();
    public InsectCoordinator(Room room) { this.room = room; }

    public void AddInsect(CosmeticInsect insect)
    {
        allInsects.Add(insect);
        room.AddObject(insect);
    }
}
