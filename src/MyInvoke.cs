/*
 * Runs a callback once after `_invokeTime` seconds, restarting the countdown on each `Set`.
 * Earlier `Invoke`s are not cancelled, so `_InvokeOver` compares real elapsed time against the
 * latest start and ignores stale firings. `Stop` clears `_invokeAction`, so any pending firing
 * does nothing.
 */
using UnityEngine;
using System;

/// <summary>
/// 解決，在一個界面點擊開發後關閉，然後點擊返回到上一個界面報錯的情況
/// 因為舉例點開到關閉之間的時間取決於服務器返回列表的時間
/// 此時，可以使用每次開啓關閉時，重新計時
/// 如果是由關閉開啓，則派發一個用來關閉的委託
/// 這樣就可以避免這個問題
/// </summary>
public class MyInvoke : MonoBehaviour {

    [SerializeField]
    float _invokeTime = 80f;

    Action _invokeAction;
    float _startSyncTime;

    Action _overAction;

    public void Set(Action overAction)
    {
        _InvokeStart();
        _overAction = overAction;
    }

    /// <summary>打開時開啓計時</summary>
    void _InvokeStart()
    {
        _startSyncTime = Time.realtimeSinceStartup;
        _invokeAction = _InvokeOver;
        Invoke("_InvokeDo", _invokeTime);
    }

    /// <summary>執行開啓計時</summary>
    void _InvokeDo()
    {
        if (_invokeAction != null)
        {
            _invokeAction();
        }
    }

    /// <summary>執行計時執行後委託</summary>
    void _InvokeOver()
    {
        // Example with 80 s: `Set` at 0 and again at 50. The first firing at 80 sees 30 s elapsed
        // and returns; the second, at 130, sees 80 s and runs.
        if (Time.realtimeSinceStartup - _startSyncTime < _invokeTime)
        {
            Debug.Log("小于指定的时间，应该是上次的Invoke执行的");
            return;
        }

        // Clearing the action first makes any later stale firing a no-op.
        _invokeAction = null;

        if (_overAction != null)
        {
            _overAction();
        }
    }

    public void Stop()
    {
        _invokeAction = null;
    }
}
