using System;
using com.sytelor;
using UnityEngine;

public class CurrentPaveGroup : MonoBehaviour
{
	public static CurrentPaveGroup instance;

	public bool _hasMorePave { get; set; }

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void CurrentPaveingSet(PavingTypeItem pave, bool isInitial)
	{
		throw new NotImplementedException("job 8");
	}

	public void CurrentPaveingSet(PavingTypeItem pave, Texture2D thumbnail, bool isInitial)
	{
		throw new NotImplementedException("job 8");
	}

	public void RestPaveCategory()
	{
		throw new NotImplementedException("job 8");
	}
}
