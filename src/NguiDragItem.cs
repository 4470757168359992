/*
 * Moves a crop frame over a picture by drag deltas, clamping it inside the picture, then passes
 * the frame's new lower-left corner to the picture's NguiShaderTest. Start must run before any
 * drag, since it caches the frame and picture textures, the UIRoot and the shader component.
 */
using UnityEngine;

public class NguiDragItem : MonoBehaviour
{
	[SerializeField]
	private GameObject _oriImage;
	private Transform _transform;
	private UITexture _imageTex;
	private UITexture _oriImageTex;

	private UIRoot mRoot;

	private NguiShaderTest _shader;
    


	void Start () {
		_transform = this.transform;
		_imageTex = _transform.GetComponent<UITexture>();
		_oriImageTex = _oriImage.GetComponent<UITexture>();

		mRoot = _oriImage.transform.root.GetComponent<UIRoot>();

		_shader = _oriImage.GetComponent<NguiShaderTest>();
	}

	void Update () {
		
	}
	 
	public void OnDragStart ()
	{
	}

	public void OnDrag (Vector2 delta)
	{
		//获取方框的相对画布的偏移量
		CheckPos(delta);
	}

	public void OnDragEnd ()
	{

	}

	/// <summary>
	/// 移动时拿到这次拖拽的起始位置
	/// </summary>
	/// <param name="delta"></param>
	private void CheckPos(Vector2 delta)
	{

		var frameLowerLeft = _transform.localPosition + _imageTex.localCorners[0];
		var frameUpperRight = _transform.localPosition + _imageTex.localCorners[2];

		// Deltas are scaled by UIRoot.pixelSizeAdjustment before they are compared with local
		// corners.
		float x = delta.x * mRoot.pixelSizeAdjustment;
		float y = delta.y * mRoot.pixelSizeAdjustment;

		Vector2 lowerLeft = new Vector2(frameLowerLeft.x, frameLowerLeft.y);
		Vector2 upperRight = new Vector2(frameUpperRight.x, frameUpperRight.y);

		// Each side clamps only when moving toward it. For example, a frame left edge at -90, a
		// picture left at -100 and a delta of -25 would pass -100, so x becomes -10 and the frame
		// stops flush.
		if (lowerLeft.x + x <= _oriImageTex.localCorners[0].x && x < 0)
		{
			x = _oriImageTex.localCorners[0].x - lowerLeft.x;
		}
	    if (lowerLeft.y + y <= _oriImageTex.localCorners[0].y && y < 0)
	    {
	        y = _oriImageTex.localCorners[0].y - lowerLeft.y;
	    }
        if (upperRight.x + x >= _oriImageTex.localCorners[2].x && x>0)
        {
            x = _oriImageTex.localCorners[2].x - upperRight.x;
        }
        if (upperRight.y + y >= _oriImageTex.localCorners[2].y && y>0)
        {
            y = _oriImageTex.localCorners[2].y - upperRight.y;
        }


        // InverseTransformDirection converts the offset into the frame's own axes before it is
        // added to localPosition.
        _transform.localPosition += _transform.InverseTransformDirection(new Vector3(x, y, 0));
		var movedLowerLeft = _transform.localPosition + _imageTex.localCorners[0];
		_shader.SetPos(new Vector2(movedLowerLeft.x, movedLowerLeft.y));
	}
}
