/*
 * Describes one crop by its start and end corners as fractions of the source texture's size, plus
 * the cropped texture once CullPictureManager fills tex2D.
 */
using UnityEngine;

public class PictureInfo 
{
	public Vector2 StartPos 
	{
		get
		{
			return _startpos;
		}
		set
		{
			_startpos = value;
		}
	}

	public Vector2 EndPos 
	{
		get
		{
			return _endpos;
		}
		set
		{
			_endpos = value;
		}
	}

	private Vector2 _startpos;
	private Vector2 _endpos;

	public Texture2D tex2D;

	public int width;

	public int height;


	public PictureInfo (Vector2 srart,Vector2 end) 
	{
		_startpos = srart;
		_endpos = end;
	}
}
