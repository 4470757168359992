/*
 * While this component is enabled, every object in hideList is deactivated; disabling it
 * reactivates them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class HideComponent : MonoBehaviour
{
    public List<GameObject> hideList;

    void OnEnable()
    {
        hideList.ForEach(item => { item.SetActive(false); });
    }

    void OnDisable()
    {
        hideList.ForEach(item => { item.SetActive(true); });
    }
}
