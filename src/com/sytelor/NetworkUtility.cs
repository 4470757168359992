/*
 * True whenever Unity reports carrier data or local area network reachability, false only when
 * unreachable.
 */
using UnityEngine;

namespace com.sytelor
{
    public static class NetworkUtility
    {
        public static bool HasNetworkConnection
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }
    }
}
