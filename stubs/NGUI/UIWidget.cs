// Stand-in for NGUI's UIWidget, UILabel, UISprite, UITexture, UIAtlas and UISpriteData (Tasharen NGUI), for running the game's scripts outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A drawn rectangle: size, colour and alpha. Nothing is drawn here.</summary>
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	/// <summary>Corners (left, bottom, right, top) in local space, for a centred pivot.</summary>
	public Vector4 drawingDimensions
	{
		get { return new Vector4(-width * 0.5f, -height * 0.5f, width * 0.5f, height * 0.5f); }
	}

	/// <summary>Places the widget's bottom-left corner at (x, y) with the given size.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		this.width = Mathf.RoundToInt(width);
		this.height = Mathf.RoundToInt(height);
		transform.localPosition = new Vector3(x + width * 0.5f, y + height * 0.5f, transform.localPosition.z);
	}

	public virtual void MakePixelPerfect()
	{
	}

	public void Update()
	{
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int fontSize = 20;
	public int spacingX;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = string.Empty;
	public Vector4 border;

	public bool hasBorder { get { return border.x != 0f || border.y != 0f || border.z != 0f || border.w != 0f; } }

	/// <summary>The atlas entry of spriteName; the atlases' art is not here, so a sprite that no atlas lists is a blank entry named after it.</summary>
	public UISpriteData GetAtlasSprite()
	{
		return (atlas == null ? null : atlas.GetSprite(spriteName)) ?? new UISpriteData { name = spriteName };
	}

	/// <summary>Takes the size of the atlas entry, if the atlas lists it.</summary>
	public override void MakePixelPerfect()
	{
		UISpriteData sprite = atlas == null ? null : atlas.GetSprite(spriteName);
		if (sprite != null)
		{
			width = sprite.width;
			height = sprite.height;
		}
	}
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData sprite in spriteList)
		{
			if (sprite.name == name)
			{
				return sprite;
			}
		}
		return null;
	}
}

[System.Serializable]
public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}
