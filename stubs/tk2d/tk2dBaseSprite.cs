// Stand-in for tk2dBaseSprite, tk2dSprite and tk2dSlicedSprite (2D Toolkit), for running the game's scripts outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sprite of a collection, drawn by the object's Renderer (added if missing). The collection is an engine
/// asset: a sprite without one keeps the sprites it is set to by name as its own.
/// </summary>
public abstract class tk2dBaseSprite : MonoBehaviour
{
	internal tk2dSpriteCollectionData m_collection;
	private readonly List<tk2dSpriteDefinition> m_ownDefinitions = new List<tk2dSpriteDefinition>();
	private int m_spriteId;

	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;
	public int spriteId { get { return m_spriteId; } }
	public tk2dSpriteCollectionData Collection { get { return m_collection; } }

	public int SortingOrder
	{
		get { return SpriteRenderer().sortingOrder; }
		set { SpriteRenderer().sortingOrder = value; }
	}

	/// <summary>The sprite shown; an id outside the collection shows a blank sprite named after the object.</summary>
	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			List<tk2dSpriteDefinition> definitions = Definitions();
			return m_spriteId >= 0 && m_spriteId < definitions.Count ? definitions[m_spriteId] : new tk2dSpriteDefinition { name = name };
		}
	}

	public void SetSprite(int newSpriteId)
	{
		m_spriteId = newSpriteId;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		m_collection = newCollection;
		m_spriteId = newSpriteId;
	}

	public bool SetSprite(string spriteName)
	{
		List<tk2dSpriteDefinition> definitions = Definitions();
		int id = definitions.FindIndex(definition => definition.name == spriteName);
		if (id < 0)
		{
			id = definitions.Count;
			definitions.Add(new tk2dSpriteDefinition { name = spriteName });
		}
		m_spriteId = id;
		return true;
	}

	/// <summary>0 when the name is not found, as in 2D Toolkit.</summary>
	public int GetSpriteIdByName(string spriteName)
	{
		int id = Definitions().FindIndex(definition => definition.name == spriteName);
		return id < 0 ? 0 : id;
	}

	/// <summary>Local bounds of the current sprite, centred on the object and multiplied by scale.</summary>
	public virtual Bounds GetBounds()
	{
		Vector3 size = CurrentSprite.size;
		return new Bounds(Vector3.zero, new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z));
	}

	public Bounds GetUntrimmedBounds()
	{
		return GetBounds();
	}

	private void Awake()
	{
		SpriteRenderer();
	}

	private Renderer SpriteRenderer()
	{
		return GetComponent<Renderer>() ?? gameObject.AddComponent<Renderer>();
	}

	private List<tk2dSpriteDefinition> Definitions()
	{
		return m_collection != null ? m_collection.spriteDefinitions : m_ownDefinitions;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
	/// <summary>A new object showing the region of the texture, with its own collection (a child object) holding it.</summary>
	public static GameObject CreateFromTexture(Texture2D texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
	{
		GameObject spriteObject = new GameObject("SpriteFromTexture");
		GameObject collectionObject = new GameObject("SpriteFromTexture Collection");
		collectionObject.transform.parent = spriteObject.transform;
		tk2dSpriteCollectionData collection = collectionObject.AddComponent<tk2dSpriteCollectionData>();
		collection.spriteDefinitions.Add(new tk2dSpriteDefinition { name = texture.name, size = new Vector3(region.width / size.pixelsPerMeter, region.height / size.pixelsPerMeter, 0f) });
		tk2dSprite sprite = spriteObject.AddComponent<tk2dSprite>();
		sprite.m_collection = collection;
		sprite.SetSprite(0);
		return spriteObject;
	}
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	/// <summary>Size in pixels of the collection's default size (100 per unit).</summary>
	public Vector2 dimensions = new Vector2(50f, 50f);

	public override Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(dimensions.x * 0.01f * scale.x, dimensions.y * 0.01f * scale.y, 0f));
	}
}
