/*
 * A component that only carries a settable float value.
 */
using UnityEngine;

public class MyScrollView : MonoBehaviour
{
	public float value { get; set; }
}
