/*
 * Adds a helper that sends a UseSceneObjectFunction command with the host's ID, this function's
 * class name and a count of 1.
 */
using System.Json;

namespace Proto.GameModel
{
    public abstract class ClientScenePropFunction : SceneObjectFunction
    {
        protected virtual void RequestUseFunction(global::GameModel.Data.SceneObject host)
        {
            global::GameModel.CommandHandle.Send(ServiceMethod.UseSceneObjectFunction, new UseFunctionRequestData() { Id = host.ID, Name = ClassName, Count = 1 });
        }
    }
}
