/*
 * Builds an ad carousel: for each texture it creates an image under the image parent and a
 * matching indicator dot, then selects the first dot. When the center-on-child component snaps to
 * an image, that image's offset divided by the image spacing gives the index passed to the static
 * AdsPoint selector. Dots and images stay in step only if images are laid out at that spacing in
 * list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdsPanel : MonoBehaviour
{
	public static AdsPanel instance;
	
	[SerializeField] UICenterOnChild _centerChild;
	
	[Header("广告图")]
	[SerializeField] UITexture _imagePrefab;

	[SerializeField] Transform _imageParent;

	[Header("点")]
	[SerializeField] AdsPoint _pointPrefab;

	[SerializeField] Transform _pointParent;
	[SerializeField] float _imageDis = 1920f;
	[SerializeField] bool _isHorizontal = true;
	
	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}
	
	void Start()
	{
		_centerChild.onCenter += _OnCenterChild;
	}

	void _OnCenterChild(GameObject g)
	{
		float x=0;

		if (_isHorizontal)
		{
			x = g.transform.localPosition.x;
		}
		else
		{
			x = -g.transform.localPosition.y;
		}
		// The offset is rounded to the nearest slot, e.g. x = 3840 with spacing 1920 gives index
		// 2; vertically y is negated, so y = -1920 gives index 1.
		int index = Mathf.RoundToInt(x / _imageDis);
		AdsPoint.Select(index);
	}

	public void InitAds(List<Texture2D> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			_InstImage(list[i]);
			AdsPoint ap = _InstPoint();
			if (i==0)
			{
				ap.Select();
			}
		}
	}
	
	UITexture _InstImage(Texture2D image)
	{
		UITexture ut = Instantiate(_imagePrefab);
		Transform t = ut.transform;
		t.parent = _imageParent;
		t.localScale = Vector3.one;
		// A null entry still gets an image and a dot, and keeps the prefab's texture.
		if (null != image)
		{
			ut.mainTexture = image;
		}
		return ut;
	}
	
	AdsPoint _InstPoint()
	{
		AdsPoint ap = Instantiate(_pointPrefab);
		Transform t = ap.transform;
		t.parent = _pointParent;
		t.localScale = Vector3.one;

		return ap;
	}
}
