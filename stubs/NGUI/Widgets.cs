// Stand-in for NGUI (UIWidget, UILabel, UISprite, UISlicedSprite, UITexture, UIAtlas, UIFont): widgets that hold their state; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;
	int mDepth;
	Texture mTex;
	UIPanel mPanel;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public virtual Texture mainTexture { get { return mTex; } set { mTex = value; } }

	public UIPanel panel { get { if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject); return mPanel; } }

	/// <summary>Nothing is drawn, so there is nothing to redraw.</summary>
	public void MarkAsChanged() { }

	/// <summary>Forgets the cached panel so it is looked up again under the new parent.</summary>
	public void ParentHasChanged() { mPanel = null; }

	/// <summary>Size of the drawn area in local units, before the transform's scale (the scale is the pixel size).</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// <summary>Fraction of the size lying left of / above the transform's origin, by pivot.</summary>
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2((p % 3) * 0.5f, (p / 3) * 0.5f);
		}
	}

	/// <summary>Local-space rectangle (before scale): min corner and max corner.</summary>
	public void GetLocalRect(out Vector2 min, out Vector2 max)
	{
		Vector2 s = relativeSize, o = pivotOffset;
		min = new Vector2(-o.x * s.x, (o.y - 1f) * s.y);
		max = new Vector2((1f - o.x) * s.x, o.y * s.y);
	}

	/// <summary>Snaps position and size to whole pixels.</summary>
	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), p.z);
		Vector3 s = t.localScale;
		t.localScale = new Vector3(Math.Max(1f, (float)Math.Round(s.x)), Math.Max(1f, (float)Math.Round(s.y)), 1f);
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }

	string mText = "";
	public int lineWidth;
	public bool shrinkToFit;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	/// <summary>Rough text extent: half an em per character of the longest line, one em per line.</summary>
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float w = Math.Max(1f, longest * 0.5f);
			if (lineWidth > 0 && transform.localScale.x > 0f) w = Math.Min(w, lineWidth / transform.localScale.x);
			return new Vector2(w, lines.Length);
		}
	}

	public override void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 s = t.localScale;
		base.MakePixelPerfect();
		float size = Math.Max(1f, (float)Math.Round(s.y));
		t.localScale = new Vector3(size, size, 1f);
	}
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Filled }

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	float mFill = 1f;
	public Type type = Type.Simple;
	public bool fillCenter = true;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }

	/// <summary>The atlas entry named by spriteName, or null.</summary>
	public UIAtlas.Sprite sprite { get { return mAtlas != null && mSpriteName != null ? mAtlas.GetSprite(mSpriteName) : null; } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UIAtlas.Sprite sp = sprite;
		if (sp != null && sp.outer.width > 0f && (type == Type.Simple || type == Type.Filled))
			transform.localScale = new Vector3(sp.outer.width, sp.outer.height, 1f);
	}
}

public class UISlicedSprite : UISprite
{
	public UISlicedSprite() { type = Type.Sliced; }
}

/// <summary>A widget showing a whole texture (mainTexture).</summary>
public class UITexture : UIWidget { }

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name = "";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
	}

	UIAtlas mReplacement;
	List<Sprite> mSprites = new List<Sprite>();
	Material mMat;

	/// <summary>When set, this atlas hands every lookup to the replacement.</summary>
	public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value == this ? null : value; } }
	public List<Sprite> spriteList { get { return mReplacement != null ? mReplacement.spriteList : mSprites; } set { if (mReplacement != null) mReplacement.spriteList = value; else mSprites = value ?? new List<Sprite>(); } }
	public Material spriteMaterial { get { return mReplacement != null ? mReplacement.spriteMaterial : mMat; } set { if (mReplacement != null) mReplacement.spriteMaterial = value; else mMat = value; } }

	public Sprite GetSprite(string name)
	{
		if (mReplacement != null) return mReplacement.GetSprite(name);
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in mSprites) if (s.name == name) return s;
		return null;
	}

	public BetterList<string> GetListOfSprites()
	{
		if (mReplacement != null) return mReplacement.GetListOfSprites();
		BetterList<string> list = new BetterList<string>();
		foreach (Sprite s in mSprites) list.Add(s.name);
		return list;
	}
}

public class UIFont : MonoBehaviour
{
	/// <summary>Name of the OS font this font renders with, if it is a dynamic font.</summary>
	public string dynamicFontName;
	UIFont mReplacement;

	public UIFont replacement { get { return mReplacement; } set { mReplacement = value == this ? null : value; } }
	public bool isDynamic { get { return mReplacement != null ? mReplacement.isDynamic : !string.IsNullOrEmpty(dynamicFontName); } }
}
