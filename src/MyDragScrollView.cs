/*
 * Records the last vertical drag delta while pressed and hands it to `myScroll.value` on release;
 * pressing again zeroes it.
 */
using UnityEngine;

public class MyDragScrollView : MonoBehaviour
{
    public MyScrollView myScroll;
    float _value = 0f;

    void OnPress(bool isPress)
    {
        if (isPress)
        {
            _value = 0f;
            myScroll.value = 0;
        }
        else
        {
            myScroll.value = _value;
        }
    }

    void OnDrag(Vector2 v2)
    {
        _value = v2.y;
    }
}
