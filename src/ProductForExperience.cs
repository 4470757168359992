/*
 * Represents one product tile. InfoSet binds a GoodsListItem and loads its thumbnail. Selection is
 * tracked through static fields shared by every tile, so only one border is lit. A click selects
 * the product, stops camera auto-rotation and hands the product to PaveCategoryPanel, and it also
 * closes the category and pave panels.
 */
using UnityEngine;
using com.sytelor;

public class ProductForExperience : MonoBehaviour {

    [SerializeField]
    UITexture _image;
    [SerializeField]
    UILabel _name;
    [SerializeField]
    UISprite _border;

    [SerializeField]
    GameObject _openDetails;

    /// <summary>
    /// Shared by all tiles; OnDestroy on any tile clears these three statics.
    /// </summary>
    public static ProductForExperience _last;
    public static GoodsListItem current;

    private GoodsListItem _model;
    private static string _selectId = string.Empty;

    public UITexture ProductImage
    {
        get { return _image; }
        set { _image = value; }
    }

    public GoodsListItem ProductModel
    {
        get { return _model; }
    }

    public UITexture UITex
    {
        get { return _image; }
        set { _image = value; }
    }

    void OnDestroy()
    {
        _last = null;
        current = null;
        _selectId = string.Empty;
    }

    void Start()
    {
        if (_openDetails != null)
        {
            UIEventListener.Get(_openDetails).onClick += _OpenProductInfo;
        }
    }

    public void Click()
    {
        OnClick();
    }

    void OnClick()
    {
        DefaultClick();
        ProdCategoryForScene.instance.CloseAndClosePeod();
        PavePanel.instance.Close();
    }

    public void DefaultClick()
    {
        Select();
        _StopRotate();
        current = _model;
        PaveCategoryPanel.instance.InstPaveCategory(_model);
    }

    /// <summary>
    /// When auto-rotation is on, it is switched off and this method runs once more 0.2 seconds
    /// later to set it off again. That second run sees it off and schedules nothing.
    /// </summary>
    private void _StopRotate()
    {
        if (AppConfig.IsAutoRotateCamera)
        {
            Invoke("_StopRotate", 0.2f);
        }
        AppConfig.IsAutoRotateCamera = false;
    }

    public void InfoSet(GoodsListItem productModel)
    {
        _model = productModel;
        _name.text = productModel.name;
        _image.mainTexture = UIManager.defauleGray;
        _image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        _image.width = 100;
        _image.height = 100;

        // Selection is matched by id, so a tile reused for another product shows the right border.
        if (productModel.id == _selectId)
        {
            Checked();
        }
        else
        {
            Uncheck();
        }

        productModel.GetPicture_128((image) =>{
            // The tile may be rebound to another product before the picture arrives, and the
            // callback then does nothing. A missing 128 image falls back to the 256 one.
            if (_model != productModel)
            {
                return;
            }
            if (image != null)
            {
                _image.SetImage(image,100,100);
            }
            else
            {
                productModel.GetPicture_256((tex256) =>{
                    if (null != tex256 && _model == productModel)
                    {
                        _image.SetImage(tex256,100,100);
                    }
                });
            }
        });
    }

    public void Select()
    {
        if (null != _last)
        {
            _last.Uncheck();
        }
        current = _model; 
        _selectId = _model.id;
        Checked();
        _last = this;
    }

    public void Checked()
    {
        _border.alpha = 1;
    }

    public void Uncheck()
    {
        _border.alpha = 0;
    }

    private void _OpenProductInfo(GameObject g)
    {
        Details.instance.InfoSet(_model, null);
    }
}
