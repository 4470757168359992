/*
 * Spins its object by rotateValue degrees around z on each physics step, so the speed follows the
 * fixed timestep.
 */
using UnityEngine;

public class Rotating : MonoBehaviour
{
	public float rotateValue = -15;

    private Transform _mTrans;

	void Start()
	{
        _mTrans = transform;
	}

	void FixedUpdate()
	{
		_mTrans.Rotate(new Vector3(0, 0, rotateValue));
	}
}
