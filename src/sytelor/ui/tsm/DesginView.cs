using System;
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

namespace sytelor.ui.tsm
{
	public class DesginView : MonoBehaviour
	{
		public static DesginView instance;

		public string sceneSpaceId = "0";
		public string sceneStyleId = "0";
		public List<string> areaIdList = new List<string>();
		public DownloadState sceneDownoad = DownloadState.None;
		public RoomSceneSort sceneSort = RoomSceneSort.Time;
		public bool recommend;
		public string houseId = "0";
		public string houseStyleId = "0";
		public string cityId = "0";
		public string estateId = string.Empty;
		public string houseSortId = "0";
		public string houseDownload = "0";
		public bool isFoceQuit;
		public Action instImage;

		void Awake()
		{
			instance = this;
		}

		void OnDestroy()
		{
			instance = null;
		}

		public void InitScene()
		{
			throw new NotImplementedException("job 6");
		}
	}
}
