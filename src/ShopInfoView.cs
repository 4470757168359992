/*
 * Fills a shop information panel once at start. It requests the store info, and on success writes
 * the name, address, contact and description labels, then loads the logo and QR images
 * asynchronously. On failure it shows the response's error message as a prompt.
 */
using UnityEngine;
using com.sytelor;

public class ShopInfoView : MonoBehaviour
{

    [SerializeField] private UITexture _logo;
    [SerializeField] private UITexture _qr;

    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _address;
    [SerializeField] private UILabel _phone;
    [SerializeField] private UILabel _describe;

    void Start()
    {
        ModelInfo.GetStoreInfo(AppConfig.IsLogined, (kv)=>
        {
            // Both branches read kv.Value, so the pair carries the response model either way. Only
            // kv.Key picks the branch.
            if (kv.Key)
            {
                StoreInfoResponseModel model = kv.Value;
                _name.text = model.name;
                _address.text = "地址：" + model.address;
                _phone.text = "电话：" + model.contact_info;
                _describe.text = model.description;

                model.GetLogo(logo =>
                {
                    _logo.SetImage(logo, 160);
                });

                model.GetQRImage(qr =>
                {
                    _qr.SetImage(qr, 228);
                });
            }
            else
            {
                PopupManager.Prompt(kv.Value.errmsg, 2);
            }
        },false);
    }

}
