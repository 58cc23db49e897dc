// Plain stand-in of the game's rooms (tile grids of 20 units a tile) and their physics, for running the plug-in here.
using System.Collections.Generic;
using RWCustom;
using UnityEngine;

public class Room
{
    public class Tile
    {
        public enum TerrainType { Air, Solid }
        public TerrainType Terrain;
        public bool horizontalBeam, verticalBeam;
        public bool Solid => Terrain == TerrainType.Solid;
    }

    public RainWorldGame game;
    public World world;
    public Tile[,] Tiles;
    public float gravity = 1f;
    /// <summary>Objects by collision layer: 0, 1 for creatures, 2 for items.</summary>
    public List<List<PhysicalObject>> physicalObjects = new List<List<PhysicalObject>> { new List<PhysicalObject>(), new List<PhysicalObject>(), new List<PhysicalObject>() };
    public List<UpdatableAndDeletable> updateList = new List<UpdatableAndDeletable>();
    public List<ZapCoil> zapCoils = new List<ZapCoil>();
    public InsectCoordinator insectCoordinator;

    public Room(RainWorldGame game, World world, int width, int height)
    {
        this.game = game;
        this.world = world;
        Tiles = new Tile[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                Tiles[x, y] = new Tile();
            }
        }
        insectCoordinator = new InsectCoordinator(this);
    }

    /// <summary>Outside the grid is solid.</summary>
    public Tile GetTile(int x, int y) => x >= 0 && y >= 0 && x < Tiles.GetLength(0) && y < Tiles.GetLength(1) ? Tiles[x, y] : new Tile { Terrain = Tile.TerrainType.Solid };
    public Tile GetTile(IntVector2 pos) => GetTile(pos.x, pos.y);
    public static IntVector2 GetTilePosition(Vector2 pos) => new IntVector2((int)System.Math.Floor(pos.x / 20f), (int)System.Math.Floor(pos.y / 20f));
    public Vector2 MiddleOfTile(IntVector2 pos) => new Vector2(pos.x * 20f + 10f, pos.y * 20f + 10f);
    public FloatRect TileRect(IntVector2 pos) => new FloatRect(pos.x * 20f, pos.y * 20f, pos.x * 20f + 20f, pos.y * 20f + 20f);

    public void AddObject(UpdatableAndDeletable obj)
    {
        obj.room = this;
        updateList.Add(obj);
        if (obj is PhysicalObject physicalObject)
        {
            physicalObjects[physicalObject.collisionLayer].Add(physicalObject);
        }
    }

    public void RemoveObject(UpdatableAndDeletable obj)
    {
        updateList.Remove(obj);
        if (obj is PhysicalObject physicalObject)
        {
            physicalObjects[physicalObject.collisionLayer].Remove(physicalObject);
        }
    }

    /// <summary>Sounds are not played here.</summary>
    public void PlaySound(SoundID soundId, BodyChunk chunk, bool loop, float vol, float pitch) { }
}

public enum SoundID { Tube_Worm_Shoot_Tongue }

public class PlacedObject
{
    public class ResizableObjectData
    {
        public Vector2 handlePos;
        public float Rad => handlePos.magnitude;
    }

    public Vector2 pos;
    public object data;
}

public class ZapCoil : UpdatableAndDeletable
{
    public class ZapFlash : UpdatableAndDeletable
    {
        public Vector2 pos;
        public float size;
        public ZapFlash(Vector2 pos, float size) { this.pos = pos; this.size = size; }
    }

    public FloatRect rect;
    /// <summary>1 when powered, 0 when off.</summary>
    public float turnedOn = 1f;
    public int zapCount;
    public ZapCoil(Room room, FloatRect rect) { this.room = room; this.rect = rect; }
    public FloatRect GetFloatRect => rect;
    public void TriggerZap(Vector2 zapPos, float size) => zapCount++;
}

public static class SharedPhysics
{
    public struct CollisionResult
    {
        public PhysicalObject obj;
        public BodyChunk chunk;
        public Vector2 collisionPoint;
    }

    /// <summary>The tiles the line from a to b passes through, in order.</summary>
    public static List<IntVector2> RayTracedTilesArray(Vector2 a, Vector2 b)
    {
        List<IntVector2> tiles = new List<IntVector2>();
        IntVector2 start = Room.GetTilePosition(a), end = Room.GetTilePosition(b);
        int x = start.x, y = start.y;
        Vector2 d = b - a;
        int stepX = d.x > 0f ? 1 : -1, stepY = d.y > 0f ? 1 : -1;
        float nextX = d.x != 0f ? ((x + (stepX > 0 ? 1 : 0)) * 20f - a.x) / d.x : float.PositiveInfinity;
        float nextY = d.y != 0f ? ((y + (stepY > 0 ? 1 : 0)) * 20f - a.y) / d.y : float.PositiveInfinity;
        float deltaX = d.x != 0f ? 20f / Mathf.Abs(d.x) : float.PositiveInfinity, deltaY = d.y != 0f ? 20f / Mathf.Abs(d.y) : float.PositiveInfinity;
        tiles.Add(new IntVector2(x, y));
        while ((x != end.x || y != end.y) && tiles.Count < 10000)
        {
            if (nextX < nextY)
            {
                x += stepX;
                nextX += deltaX;
            }
            else
            {
                y += stepY;
                nextY += deltaY;
            }
            tiles.Add(new IntVector2(x, y));
        }
        return tiles;
    }

    public static IntVector2? RayTraceTilesForTerrainReturnFirstSolid(Room room, Vector2 a, Vector2 b)
    {
        foreach (IntVector2 tile in RayTracedTilesArray(a, b))
        {
            if (room.GetTile(tile).Solid)
            {
                return tile;
            }
        }
        return null;
    }

    /// <summary>True when no solid tile is on the line.</summary>
    public static bool RayTraceTilesForTerrain(Room room, Vector2 a, Vector2 b) => RayTraceTilesForTerrainReturnFirstSolid(room, a, b) == null;

    /// <summary>The first body chunk of the layer's objects, other than exemptObject's, that the move
    /// from pos to nextPos passes within its radius plus rad; nextPos is set to the hit.</summary>
    public static CollisionResult TraceProjectileAgainstBodyChunks(object projectile, Room room, Vector2 pos, ref Vector2 nextPos, float rad, int collisionLayer, PhysicalObject exemptObject, bool hitAppendages)
    {
        // projectile and hitAppendages are ignored here; with hitAppendages set, the game also
        // tests creatures' appendages.
        CollisionResult result = new CollisionResult();
        Vector2 d = nextPos - pos;
        float best = 1f;
        foreach (PhysicalObject obj in room.physicalObjects[collisionLayer])
        {
            if (obj == exemptObject)
            {
                continue;
            }
            foreach (BodyChunk chunk in obj.bodyChunks)
            {
                float t = d.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(chunk.pos - pos, d) / d.sqrMagnitude) : 0f;
                if (t <= best && Custom.DistLess(pos + d * t, chunk.pos, chunk.rad + rad))
                {
                    best = t;
                    result = new CollisionResult { obj = obj, chunk = chunk, collisionPoint = pos + d * t };
                }
            }
        }
        if (result.chunk != null)
        {
            nextPos = result.collisionPoint;
        }
        return result;
    }
}
