/*
 * Item behaviour that holds a SceneObjectFunction in a public field.
 */
using Proto.GameModel;

namespace GameModel.UI
{
    public class UsableItem : UIItem
    {
        public SceneObjectFunction function;
    }
}
