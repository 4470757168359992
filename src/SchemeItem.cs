/*
 * Represents one saved scheme slot. A tap restores the bound scheme behind a loading popup, or
 * shows a long-press hint when the slot is empty. A long-press saves the current room as a scheme
 * into this slot.
 */
using UnityEngine;
using com.sytelor;

public class SchemeItem : MonoBehaviour {
    
    [SerializeField]
    UITexture _image;
    [SerializeField]
    UILabel _name;
    [SerializeField]
    GameObject _tag;
    
    public static PaveSchemeListItem model;
    private PaveSchemeListItem _model;

    void OnClick()
    {
        if (_model != null)
        {
            SchemePanel.instance.Close();
            PopupManager.ShowLoading("方案还原中，请稍候……");
            _model.GetPaveSchemeInfoFromFile(true,()=>{
                Loading.Close();
            });
        }
        else
        {
            PopupManager.ShowTitleBtn("长按可以保存该方案哦~", "好 的");
        }   
    }

    public void InfoSet(PaveSchemeListItem model)
    {
        _model = model;

        // A null model is an empty slot, shown with the placeholder name and the gray texture.
        if (model == null)
        {
            _name.text = "未命名";
            _image.mainTexture = UIManager.defauleGray;
            return;
        }

        _name.text = string.IsNullOrEmpty(model.name) ? "未命名" : model.name;

        model.GetThumbnial((tex) =>
        {
            if (null != tex)
            {
                _image.mainTexture = tex;
            }
        });
    }

    void OnLongPress()
    {
        
        // Saving needs RoomSceneInfo.CanSave and an AccountType of "0"; if either check fails, a
        // popup is shown and nothing is saved.
        if (!RoomSceneInfo.CanSave())
        {
            PopupManager.ShowTitleContentBtn("保存方案失败", "您尚未进行换砖操作，不能作为方案保存", "我知道了", () => { });
            return;
        }
        if (AppConfig.AccountType != "0")
        {
            PopupManager.ShowTitleBtn("只有主账号才能保存方案哦~","确认");
            return;
        }
        SchemePanel.instance.OpenInput(_name.text, (str)=> {  
            PopupManager.ShowLoading("方案保存中，请稍后……");
            // An empty input falls back to the label text, which is the current name or the
            // placeholder.
            str = string.IsNullOrEmpty(str) ? _name.text : str;
            Debug.Log("str = " + str);
            // Passes this slot's scheme id when it has one, otherwise an empty string. On success
            // the slot adopts the returned item, its name and its thumbnail, even a null one.
            ModelInfo.AddPaveScheme((kv) =>{
                Loading.Close();
                Debug.Log("新增方案 ： " + kv.Key);
                if (kv.Key)
                {
                    PaveSchemeListItem item = kv.Value.dictItem.item;
                    _model = item;
                    _name.text = item.name;
                    Debug.Log("name:" + item.name + "  " + item.id);
                    item.GetThumbnial((tex) =>
                    {
                        if (tex == null)
                        {
                            Debug.Log("图片空的");
                        }
                        else
                        {
                            Debug.Log("图片是有的 " + tex.name+ "  " + tex.width);
                        }
                        _image.mainTexture = tex;
                    });
                }
                else
                {
                    PopupManager.Prompt("方案保存失败!");
                }
            }, str, true, _model == null ? string.Empty : _model.id);
        });
    }
}
