/*
 * A toggle row for one paving area. A click flips the area's visibility in PavingAreaUtility, and
 * a sprite's alpha shows the current state.
 */
using UnityEngine;
using com.sytelor;


public class SwitchArea : MonoBehaviour {
    
	[SerializeField]
    private UILabel _name;

    [SerializeField]
    private UISprite _select;

    private PavingAreaType _areaType;

	void OnClick()
    {
        bool isShow = !PavingAreaUtility.IsShow(_areaType);
        PavingAreaUtility.Show(_areaType, isShow);
        _SwitchState(isShow);
    }

    public void InfoSet(string name, PavingAreaType areaType)
    {
        _name.text = name + "   ";
        _areaType = areaType;
        _SwitchState(PavingAreaUtility.IsShow(areaType));

        // The collider spans the label width plus 60 and is centred at half that width, so it
        // extends right from the origin. A label 140 wide gives size 200 and centre x 100.
        float colliderWidth = _name.width + 60;
        BoxCollider col = this.gameObject.GetComponent<BoxCollider>();
        col.size = new Vector3(colliderWidth, 80, 1);
        col.center = new Vector3(colliderWidth * 0.5f, 0, 0);
    }

    private void _SwitchState(bool isShow)
    {
        if (isShow)
        {
            _select.alpha = 1;
        }
        else
        {
            _select.alpha = 0;
        }
    }
}
