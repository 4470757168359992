/*
 * A component that only carries a room scene code string.
 */
using UnityEngine;

public class HotSpotInfo : MonoBehaviour
{
	public string RoomSceneCode;
}
