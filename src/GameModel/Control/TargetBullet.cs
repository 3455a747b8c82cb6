/*
 * A bullet type with no behaviour beyond the shared base.
 */
using Proto.GameModel;

namespace GameModel.Control
{
    public class TargetBullet : BulletBase
    {
    }
}
