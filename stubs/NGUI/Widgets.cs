// Stands in for NGUI's widgets: UIRect (anchors), UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIDrawCall.
using System;
using UnityEngine;

/// <summary>
/// Only the clipping enum and the render callback type are kept here, while NGUI's UIDrawCall is a
/// MonoBehaviour that builds and draws the widgets' meshes, and its Clipping enum has more modes
/// than these two.
/// </summary>
public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
	public delegate void OnRenderCallback(Material mat);
}

public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f), rightAnchor = new AnchorPoint(1f), bottomAnchor = new AnchorPoint(0f), topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }
	// Bottom-left, top-left, top-right, bottom-right in the object's own space.
	public abstract Vector3[] localCorners { get; }
	public Vector3[] worldCorners { get { Vector3[] c = localCorners; for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]); return c; } }

	/// <summary>
	/// Anchors are placed once, at Start, while NGUI's UIRect can also re-anchor on enable or on
	/// every update, as its updateAnchors setting picks.
	/// </summary>
	protected virtual void Start() { ResetAnchors(); }

	// Places each anchored edge at its target's edge (lerped by relative) plus absolute, in parent space.
	public void ResetAnchors()
	{
		if (!leftAnchor.target && !rightAnchor.target && !bottomAnchor.target && !topAnchor.target) return;
		Vector3[] c = worldCorners;
		Vector3 bl = ToParent(c[0]), tr = ToParent(c[2]);
		SetRect(Edge(leftAnchor, bl.x, true), Edge(bottomAnchor, bl.y, false), Edge(rightAnchor, tr.x, true), Edge(topAnchor, tr.y, false));
	}

	Vector3 ToParent(Vector3 world) { return transform.parent != null ? transform.parent.InverseTransformPoint(world) : world; }

	float Edge(AnchorPoint a, float current, bool horizontal)
	{
		if (!a.target) return current;
		UIRect r = a.target.GetComponent<UIRect>();
		Vector3 lo = ToParent(r != null ? r.worldCorners[0] : a.target.position), hi = ToParent(r != null ? r.worldCorners[2] : a.target.position);
		float l = horizontal ? lo.x : lo.y, h = horizontal ? hi.x : hi.y;
		return l + (h - l) * a.relative + a.absolute;
	}

	// Edges in parent space.
	protected abstract void SetRect(float left, float bottom, float right, float top);
}

public class UIWidget : UIRect
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] AspectRatioSource mKeep = AspectRatioSource.Free;
	[SerializeField] bool mAutoResize;
	public float aspectRatio = 1f;
	public Vector4 drawRegion = new Vector4(0f, 0f, 1f, 1f);
	public Material material;
	public UIDrawCall.OnRenderCallback onRender;
	Material mDrawMat;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int width
	{
		get { return mWidth; }
		set { mWidth = Math.Max(value, 2); if (mKeep != AspectRatioSource.Free) mHeight = Math.Max(Mathf.RoundToInt(mWidth / aspectRatio), 2); ResizeCollider(); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Math.Max(value, 2); if (mKeep != AspectRatioSource.Free) mWidth = Math.Max(Mathf.RoundToInt(mHeight * aspectRatio), 2); ResizeCollider(); }
	}

	// Switching away from Free keeps the current proportions from then on.
	public AspectRatioSource keepAspectRatio
	{
		get { return mKeep; }
		set { if (value != AspectRatioSource.Free && mKeep == AspectRatioSource.Free) aspectRatio = (float)mWidth / mHeight; mKeep = value; }
	}

	public bool autoResizeBoxCollider { get { return mAutoResize; } set { mAutoResize = value; ResizeCollider(); } }

	public override Vector3[] localCorners
	{
		get
		{
			float x = mWidth * 0.5f, y = mHeight * 0.5f;
			return new[] { new Vector3(-x, -y, 0f), new Vector3(-x, y, 0f), new Vector3(x, y, 0f), new Vector3(x, -y, 0f) };
		}
	}

	// x0, y0, x1, y1 of the drawn part (drawRegion) in local space.
	public Vector4 drawingDimensions
	{
		get
		{
			float x = -mWidth * 0.5f, y = -mHeight * 0.5f;
			return new Vector4(x + drawRegion.x * mWidth, y + drawRegion.y * mHeight, x + drawRegion.z * mWidth, y + drawRegion.w * mHeight);
		}
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), Mathf.RoundToInt(p.z));
		ResizeCollider();
	}

	protected void SetSizeDirect(int w, int h)
	{
		mWidth = Math.Max(w, 2); mHeight = Math.Max(h, 2);
		if (mKeep != AspectRatioSource.Free) aspectRatio = (float)mWidth / mHeight;
		ResizeCollider();
	}

	protected void ResizeCollider()
	{
		if (!mAutoResize) return;
		BoxCollider bc = GetComponent<BoxCollider>();
		if (bc != null) { bc.size = new Vector3(mWidth, mHeight, bc.size.z); bc.center = new Vector3(0f, 0f, bc.center.z); }
	}

	protected override void SetRect(float left, float bottom, float right, float top)
	{
		transform.localPosition = new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, transform.localPosition.z);
		SetSizeDirect(Mathf.RoundToInt(right - left), Mathf.RoundToInt(top - bottom));
	}

	// Nothing is drawn; a visible widget "renders" once a frame and hands its draw material to onRender.
	protected virtual void LateUpdate()
	{
		if (onRender == null) return;
		if (mDrawMat == null) mDrawMat = material != null ? material : new Material(Shader.Find("Unlit/Transparent Colored"));
		onRender(mDrawMat);
	}
}

public class UIBasicSprite : UIWidget
{
	[SerializeField] float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture != null) SetSizeDirect(mainTexture.width, mainTexture.height);
		base.MakePixelPerfect();
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
	public int spacingX;
	public int overflowWidth;
}
