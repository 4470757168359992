/*
 * Holds one static instance of a drag preview panel: InfoSet sets its texture and size, and Open
 * and Close toggle its visibility.
 */
using UnityEngine;

public class DragProductPanel : MonoBehaviour {

    public static DragProductPanel _Instance;

    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private GameObject _panel;

    [SerializeField]
    private Transform _mDragProduct;
    public Transform _dragProduct
    {
        get { return _mDragProduct; }
        set { _mDragProduct = value; }
    }

    void Awake()
    {
        _Instance = this;
    }

    void OnDestroy()
    {
        _Instance = null;
    }

    public void InfoSet(Texture tex, int width, int height)
    {
        _image.mainTexture = tex;
        _image.width = width;
        _image.height = height;
    }

    public void Open()
    {
        _panel.SetActive(true);
    }

    public void Close()
    {
        _panel.SetActive(false);
        // Closing also swaps in the shared gray placeholder, so the dragged texture is not left
        // showing.
        _image.mainTexture = UIManager.defauleGray;
    }
}
