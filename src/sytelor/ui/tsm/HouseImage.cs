using com.sytelor;
using UnityEngine;

namespace sytelor.ui.tsm
{
	public class HouseImage : MonoBehaviour
	{
		public static HouseSceneListItem houseModel;
	}
}
