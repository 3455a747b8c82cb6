/*
 * Scene prop function that lets the actor take items from a pool. Only when the host scene object
 * has no children does the actor walk to it and, on arrival, request the function; otherwise it
 * just logs.
 */
using GameModel.Control;
using GameModel.Data;
using System.Json;
using UnityEngine;

namespace Proto.GameModel
{
    /// <summary>
    /// 从水里捞东西
    /// </summary>
    class GetPoolAwards : ClientScenePropFunction
    {
        public override void Do(LocalActor a, SceneObject host, object param)
        {
            base.Do(a, host, param);
            //只有当宿主不包含子物体时，可以请求执行功能
            if (CheckBoxAvaiable(host))
            {           
                // param must be a boxed Vector3, the target point for MoveToSceneObject. The
                // request is sent only from the arrival callback.
                a.LocalAction.MoveToSceneObject(host, (Vector3)param,
                   (so,aw) =>
                   {
                       RequestUseFunction(host);
                   });

                return;
            }
            Debug.Log("has children");
        }

        /// <summary>
        /// 判断宿主没有子物品时返回ture
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        bool CheckBoxAvaiable(SceneObject obj)
        {
            if (obj.Children.Count > 0)
                return false;
            return true;
        }
    }
}
