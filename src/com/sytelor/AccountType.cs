using UnityEngine;
using com.sytelor;

namespace com.sytelor
{
    /*
     * 登录账号类型
     */
    public enum AccountType
    {
        /// <summary>
        /// Main is 0, so an unset value reads as Main.
        /// </summary>
        Main = 0,//主账户
        Child = 1,//子账户
        Tryout = 2//试用账户
    }
}
