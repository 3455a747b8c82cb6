/*
 * Abstract camera layer over CameraBase whose only member is a parameterless constructor that
 * calls the base.
 */
using UnityEngine;

namespace GameModel.Control
{
    /// <summary>
    /// 可以跟踪移动Actor的Camera视图。ActorCameraBase主要用于支持Avatar在Open中移动。在BoxRoom或者TinyRoom中，一般不会使用到ActorCameraBase。      
    /// </summary>
    public abstract class ActorCameraBase : CameraBase
    {
        public ActorCameraBase()
            : base()
        { }
    }
}
