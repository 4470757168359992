/*
 * One shared registry from hotspot transforms to their list items; re-adding a transform replaces
 * its item.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class HotspotManager : Singleton<HotspotManager>
{
	private readonly Dictionary<Transform, HotSpotListItem> _hotSpotDict = new Dictionary<Transform, HotSpotListItem>();

	public bool IsEditing { get; set; }

	public void AddToHotSpotDict(Transform spot, HotSpotListItem model)
	{
		_hotSpotDict[spot] = model;
	}
}
