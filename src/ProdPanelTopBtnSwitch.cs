/*
 * Keeps exactly one of three top-bar groups (category, search, favorite) active; both close
 * methods return to the category group.
 */
using UnityEngine;

public class ProdPanelTopBtnSwitch : MonoBehaviour {

    public static ProdPanelTopBtnSwitch instance;

    [SerializeField]
    GameObject _category;
    [SerializeField]
    GameObject _search;
    [SerializeField]
    GameObject _favorite;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void ShowCatogory()
    {
        _BtnSwitch(true, false, false);
    }

    public void ShowSearch()
    {
        _BtnSwitch(false, true, false);
    }

    public void CloseSearch()
    {
        ShowCatogory();
    }

    public void ShowFavorite()
    {
        _BtnSwitch(false, false, true);
    }

    public void CloseFavorite()
    {
        ShowCatogory();
    }

    /// <summary>
    /// Each call sets all three objects, so whichever group was active before is turned off.
    /// </summary>
    private void _BtnSwitch(bool category, bool search, bool favorite)
    {
        _category.SetActive(category);
        _search.SetActive(search);
        _favorite.SetActive(favorite);
    }
}
