/*
 * Base for per-object function records that look up their function definition by name in the
 * owner's type data and can ask the server to use it once.
 */
using System.Json;
using Proto.GameModel;

namespace GameModel.Data
{
    public abstract class FunctionRecord
    {
        private SceneObjectFunction _function;

        public abstract string FunctionName { get; }

        public SceneObject Owner { get; set; }

        public SceneObjectFunction Function
        {
            get
            {
                // Looked up on first access and cached, so Owner must be set by then.
                if (_function == null)
                {
                    _function = Owner.TypeData.GetFunction(FunctionName);
                }
                return _function;
            }
        }

        public virtual void DeserializeObject(JsonObject jo)
        {
        }

        public virtual void Initialize()
        {
        }

        public virtual void Reset(JsonObject jo)
        {
        }

        protected virtual void RequestUseFunction(SceneObject host)
        {
            var data = new UseFunctionRequestData();
            data.Id = host.ID;
            data.Name = FunctionName;
            // Each request uses the function a single time.
            data.Count = 1;
            CommandHandle.Send(ServiceMethod.UseSceneObjectFunction, data);
        }
    }
}
