/*
 * Server reply with a contact number and website, which its two methods hand to the platform as a
 * tel: link and a plain URL.
 */
using UnityEngine;

namespace com.sytelor
{
    public class OfficialContactInfoResponseModel : BaseResponseModel
    {
        public string contact_number;
        public string website;

        public void CallPhone()
        {
            Application.OpenURL("tel:" + contact_number);
        }

        public void OpenUrl()
        {
            Application.OpenURL(website);
        }
    }
}
