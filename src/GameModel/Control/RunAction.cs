/*
 * Local action whose per-frame check is empty, so it behaves like LocalAction.
 */
using UnityEngine;
using Proto.GameModel;

namespace GameModel.Control
{
    public class RunAction : LocalAction
    {
        public RunAction():base()
        {
        }

		public override void Update()
		{
			base.Update();
			CheckAction();
		}

		void CheckAction()
		{
		}
    }
}
