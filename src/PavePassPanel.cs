/*
 * Spreads a product over up to four PassProduct slots according to the paving type's channel
 * number. PassListSet stores that count first, then either fills slots 0–2 for the uses grouped by
 * String_Expand.Combine or hands off to _PassListSet. CurrentPassInfoSet later places a newly
 * chosen product using the stored count and the static selection PassProduct._currtntIndex and
 * _current. Before PassListSet runs, _currentPassNum is 0, so CurrentPassInfoSet takes the
 * single-channel path.
 */
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public class PavePassPanel : MonoBehaviour {

	public static PavePassPanel instance;

	/// <summary>
	/// Indexes 0–3 are used directly, so this list needs at least four entries.
	/// </summary>
	[SerializeField] private List<PassProduct> _passList = new List<PassProduct> ();

	private int _currentPassNum; //当前通道数

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		instance = null;
	}

	public void PassListSet (PavingTypeItem pave, GoodsListItem product, bool isNewUse = false) {
		// display_channel_number must be integer text, because int.Parse throws otherwise.
		_currentPassNum = int.Parse (pave.display_channel_number);
		UIManager.SetPave (pave);
		string use = product.goods_use;
		string goodsUse = String_Expand.Combine (use);
		// The grouped value decides this branch, while the raw use chooses between the two cases
		// inside it. In both cases slots 0–2 are shown and slot 3 is hidden.
		if (goodsUse == "9" || goodsUse == "11") {
			_passList[0].OpenObj ();
			_passList[1].OpenObj ();
			_passList[2].OpenObj ();
			_passList[3].CloseObj ();
			if (use == "10" || use == "12") {
				_passList[2].InfoSet (product);
				_passList[2].Select ();
				if (_passList[0]._passProduct == null) {
					_passList[1].InfoSet (null);
				} else {
					Debug.LogError (_passList[0]._passProduct.goods_use + "  " + String_Expand.ReduceOne (use));
					// Slots 0 and 1 are cleared when slot 0 holds a product whose use differs from
					// String_Expand.ReduceOne(use).
					if (_passList[0]._passProduct.goods_use != String_Expand.ReduceOne (use)) {
						_passList[0].InfoSet (null);
						_passList[1].InfoSet (null);
					}
				}
			} else {
				_passList[0].InfoSet (product);
				if (_passList[1]._passProduct == null || _passList[1]._passProduct.goods_use != use) {
					_passList[1].InfoSet (product);
				}
				_passList[1].Select ();
				if (_passList[2]._passProduct == null || _passList[2]._passProduct.goods_use != String_Expand.AddOne (use)) {
					_passList[2].InfoSet (product);
				}
			}
			return;
		}
		_PassListSet (_currentPassNum, product, isNewUse);
	}

	private void _PassListSet (int passNum, GoodsListItem productModel, bool isNewUse) {
		// Example: a passNum of 0 or 1 hides all four slots, sends the product to the main and
		// three colour channels, and sets the selection index to -1.
		if (passNum < 2) { // 通道数不足2时按单通道处理
			for (int i = 0; i < 4; i++) {
				_passList[i].CloseObj ();
			}
			UIManager.SetMain (productModel);
			UIManager.SetRed (productModel);
			UIManager.SetGreen (productModel);
			UIManager.SetBlue (productModel);
			PassProduct._currtntIndex = -1;
		} else {
			for (int i = 0; i < 4; i++) {
				if (i < passNum) {
					_passList[i].InfoInit (productModel);
				} else {
					_passList[i].CloseObj ();
				}
			}
			// Example: a passNum of 3 fills slots 0–2 and hides slot 3. isNewUse moves the
			// selection to slot 1, and Select is skipped when that slot is already selected.
			int index = 0;
			if (isNewUse) {
				index = 1;
			}
			if (PassProduct._currtntIndex == index) {
				return; //本身就是选中状态，无需选中
			}
			_passList[index].Select ();

		}
	}

	public void CurrentPassInfoSet (GoodsListItem product) {
		if (_currentPassNum < 2) {
			UIManager.SetMain (product);
			UIManager.SetRed (product);
			UIManager.SetGreen (product);
			UIManager.SetBlue (product);
		} else {
			string use = product.goods_use;

			if (use == "10" || use == "12") {
				_passList[2].InfoSet (product);
				_passList[2].Select ();
			} else if (use == "9" || use == "11") {
				if (PassProduct._currtntIndex == 1) {
					_passList[1].InfoSet (product);
					_passList[0].Select ();
				} else {
					_passList[0].InfoSet (product);
					_passList[1].Select ();
				}
			} else { //切换产品系列时
				// This relies on PassProduct._current having been set by an earlier Select.
				PassProduct._current.InfoSet (product);
				_TakeTurnsSelect ();
			}
		}
	}

	private void _TakeTurnsSelect () {
		// Example: with 3 channels, index 1 gives 2, and index 2 gives 0 because 4 > 3. Index -1
		// gives 0, so the selection wraps within the visible slots.
		int index = PassProduct._currtntIndex + 2 > _currentPassNum ? 0 : PassProduct._currtntIndex + 1;
		_passList[index].Select ();
	}

}
