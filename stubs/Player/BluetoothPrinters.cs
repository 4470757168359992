// Stands in for the device's Bluetooth printer plug-in (the host's part), which searches printers: when the printer list opens, the printers found (names, numbers
// 0001, 0002 ...) are handed to PrintPanel.
using System.Collections.Generic;
using UnityEngine;

public class BluetoothPrinters : MonoBehaviour
{
	[SerializeField] private List<string> _names = new List<string>();

	void OnEnable()
	{
		List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
		for (int i = 0; i < _names.Count; i++) list.Add(new KeyValuePair<string, string>(_names[i], (i + 1).ToString("0000")));
		PrintPanel.instance.InstPinter(list);
	}
}
