/*
 * Base for effects; Update only forwards to BehaviourBase.Update.
 */
namespace GameModel.Control {
    public abstract class EffectBase : BehaviourBase {
        public EffectBase() {

        }

        public override void Update() {
            base.Update();
        }
    }
}
