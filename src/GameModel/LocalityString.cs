/*
 * Holds shared static text shown to the user when login fails.
 */
using UnityEngine;

namespace GameModel
{
    public static class LocalityString
    {
        /// <summary>
        /// 登录失败
        /// </summary>
        public static string loginError = "登陆出错";



    }
}
