/*
 * Component flag on an area; SupportScale is true unless set otherwise.
 */
using UnityEngine;

namespace com.sytelor
{
    public class PavingAreaController : MonoBehaviour
    {
        public bool SupportScale = true;
    }
}
