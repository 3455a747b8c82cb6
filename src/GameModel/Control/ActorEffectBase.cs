/*
 * Base for timed effects on an actor. Data holds the effect's group and remaining seconds. Start
 * raises OnStart. Each Update counts Seconds down by the frame time until it reaches zero, then
 * disposes the effect and fires OnEnd.
 */
using System;
using Proto.GameModel;
using UnityEngine;

namespace GameModel.Control {
    public abstract class ActorEffectBase : EffectBase {
        public ActorBase actor;
        public EffectStatusData Data { get; set; }
        public String Group {
            get { return Data.Group; }
        }
        /// <summary>
        /// Reads and writes go straight to Data, so Data must be set before Update runs.
        /// </summary>
        public Single Seconds {
            get { return Data.Seconds; }
            set { Data.Seconds = value; }
        }

        public Action OnStart;
        public Action OnEnd;

        public ActorEffectBase() {

        }

        public virtual void ResetTime(Single value) {
            this.Seconds = value;
        }

        public override void Start() {
            base.Start();

            if (OnStart != null) {
                OnStart();
            }
        }

        public override void Update() {
            base.Update();

            // A Seconds of zero or less skips the countdown, so the effect is not ended here.
            if (Seconds > 0) {
                Seconds -= Time.deltaTime;
                if (Seconds <= 0) {
                    Dispose();
                    if (OnEnd != null) {
                        OnEnd();
                        // OnEnd is cleared after it fires, so it runs at most once per assignment.
                        OnEnd = null;
                    }
                }
            }
        }

        public virtual void InitializeValue(Single value) {

        }

        public virtual void Report() {

        }
    }
}
