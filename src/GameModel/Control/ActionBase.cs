/*
 * Base for actor actions: holds the owning actor and a lock flag that only subclasses can set, and
 * passes updates straight to BehaviourBase.
 */
namespace GameModel.Control
{
    public abstract class ActionBase : BehaviourBase
    {
        public ActorBase actor;

        private bool isLocked = false;

        public ActionBase()
            : base()
        {
        }

        public override void Update()
        {
            base.Update();
        }

        public bool IsLocked
        {
            get
            {
                return isLocked;
            }
            protected set
            {
                isLocked = value;
            }
        }
    }
}
