/*
 * Action for remote actors that adds nothing to ActionBase.
 */
namespace GameModel.Control
{
    public class RemoteAction : ActionBase
    {
        public RemoteAction()
            : base()
        {
        }
    }
}
