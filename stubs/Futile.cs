// Stand-in for Futile, the game's 2D sprite library: nodes, sprites, meshes, shaders and the atlas manager.
using System.Collections.Generic;
using UnityEngine;

public class FShader
{
	public string name;
	public FShader(string name) { this.name = name; }
}

public class FAtlasElement
{
	public string name;
}

public class FAtlasManager
{
	readonly Dictionary<string, FAtlasElement> elements = new Dictionary<string, FAtlasElement>();

	public FAtlasElement GetElementWithName(string name)
	{
		// An unknown name makes a new element here; Futile throws instead.
		if (!elements.TryGetValue(name, out var e))
			elements[name] = e = new FAtlasElement { name = name };
		return e;
	}
}

public static class Futile
{
	public static FAtlasManager atlasManager = new FAtlasManager();
}

public class FNode
{
	public float x, y;
	public float scale = 1f;
	public float alpha = 1f;
	public bool isVisible = true;
}

public class FContainer : FNode { }

public class FSprite : FNode
{
	public Color color = Color.white;
	public FShader shader;
	public FAtlasElement element;

	public FSprite(string elementName, bool quadType = true)
	{
		element = Futile.atlasManager.GetElementWithName(elementName);
	}
}

public class TriangleMesh : FSprite
{
	public Vector2[] vertices;
	public Color[] verticeColors;

	public TriangleMesh(string element, int vertexCount, bool customColor) : base(element, false)
	{
		vertices = new Vector2[vertexCount];
		verticeColors = customColor ? new Color[vertexCount] : new Color[0];
	}

	public void MoveVertice(int index, Vector2 pos) => vertices[index] = pos;

	public static TriangleMesh MakeLongMesh(int segments, bool pointyTip, bool customColor)
	{
		return new TriangleMesh("Futile_White", segments * 4 - (pointyTip ? 1 : 0), customColor);
	}
}
