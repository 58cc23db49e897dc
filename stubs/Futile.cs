// Plain stand-in of the Futile sprite library: sprites and meshes are data only, nothing is rendered.
using System.Collections.Generic;
using UnityEngine;

public class FNode
{
    public float x, y, rotation, scaleX = 1f, scaleY = 1f, alpha = 1f;
    public bool isVisible = true;
    public float scale { get => scaleX; set => scaleX = scaleY = value; }
}

public class FContainer : FNode
{
    public List<FNode> children = new List<FNode>();
    /// <summary>
    /// This only appends, so a node added twice is listed twice and stays in any other container
    /// too. Futile instead first takes a node out of its old container.
    /// </summary>
    public void AddChild(FNode node) => children.Add(node);
}

public class FFacetElementNode : FNode
{
    public FAtlasElement element;
    public Color color = Color.white;
}

public class FSprite : FFacetElementNode
{
    public float anchorX = 0.5f, anchorY = 0.5f;
    public FSprite(string elementName, bool quadType = true) { element = Futile.atlasManager.GetElementWithName(elementName); }
}

public class FAtlasElement
{
    public string name;
}

public class FAtlasManager
{
    /// <summary>
    /// Any name gives a new element in this stub, unlike Futile, which throws for a name that no
    /// loaded atlas holds.
    /// </summary>
    public FAtlasElement GetElementWithName(string elementName) => new FAtlasElement { name = elementName };
}

public static class Futile
{
    public static FAtlasManager atlasManager = new FAtlasManager();
}

public class TriangleMesh : FSprite
{
    public struct Triangle
    {
        public int a, b, c;
        public Triangle(int a, int b, int c) { this.a = a; this.b = b; this.c = c; }
    }

    public Triangle[] triangles;
    public Vector2[] vertices;
    /// <summary>One colour a vertex, with customColor; null without.</summary>
    public Color[] verticeColors;

    public TriangleMesh(string elementName, Triangle[] triangles, bool customColor, bool atlasedImage = false) : base(elementName)
    {
        this.triangles = triangles;
        int count = 0;
        foreach (Triangle t in triangles)
        {
            count = System.Math.Max(count, System.Math.Max(t.a, System.Math.Max(t.b, t.c)) + 1);
        }
        vertices = new Vector2[count];
        verticeColors = customColor ? new Color[count] : null;
    }

    public void MoveVertice(int index, Vector2 pos) => vertices[index] = pos;

    /// <summary>A strip of quads, four vertices each, joined to the next; a pointy tip ends in one triangle.</summary>
    public static TriangleMesh MakeLongMesh(int segments, bool pointyTip, bool customColor)
    {
        List<Triangle> triangles = new List<Triangle>();
        for (int i = 0; i < segments; i++)
        {
            triangles.Add(new Triangle(i * 4, i * 4 + 1, i * 4 + 2));
            if (i < segments - 1 || !pointyTip)
            {
                triangles.Add(new Triangle(i * 4 + 1, i * 4 + 2, i * 4 + 3));
            }
            if (i < segments - 1)
            {
                triangles.Add(new Triangle(i * 4 + 2, i * 4 + 3, i * 4 + 4));
                triangles.Add(new Triangle(i * 4 + 3, i * 4 + 4, i * 4 + 5));
            }
        }
        return new TriangleMesh("Futile_White", triangles.ToArray(), customColor);
    }
}
