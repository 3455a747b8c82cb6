/*
 * Runs a skill for the current player: it plays the skill's animation, reports the start to the
 * scene service and, once the ready fraction of the animation has passed, starts the skill's
 * functions. Use resets the state and calls Ready, whose timer drives CheckReady and calls the end
 * callback after the clip length. CheckReady triggers DoFunction once; DoFunction calls each
 * function's Start and then End, and begins a repeating Update timer that runs until
 * ChangeIsDispose(false).
 */
using Proto.GameModel;
using System;
using GameModel.Control;

namespace GameModel.Data
{
    public class Skill
    {
        public Skill(long type)
        {
            TypeData = DataManager.FindSkillType(type);
            // Ready delay in seconds; for example, ReadyTimePercent 30 with AnimationLength 2
            // gives 0.6.
            readyTime = (TypeData.ReadyTimePercent * 0.01f) * TypeData.AnimationLength;
        }
        private LocalActor actor
        {
            get
            {
                // Read anew on each access, so it always follows the scene's current player.
                return (LocalActor)SceneManager.CurrentScene.CurrentPlayer;
            }
        }
        public SkillTypeData TypeData { get; set; }
        private Action onEnd;
        private float readyTime = 0;
        bool isReady = false;
        private bool IsActive = true;
        float readyCheckTime = 0;
        private TimerBehaviour timer;

        public void ChangeIsDispose(bool b)
        {
            IsActive = b;
        }

        #region 释放技能
        public void Use(Action end)
        {
            IsActive = true;
            isReady = false;
            readyCheckTime = 0;
            onEnd = end;
            Ready();
        }
        /// <summary>
        /// 技能前摇
        /// </summary>
        public void Ready()
        {
            //开始动作状态
            var length = actor.Avatar.GetAnimaClipLength(TypeData.Animation);
            actor.ChangeActionStatus(ActionStatus.DoMotion, ActionTargetCategory.None, 0, 0, 0, TypeData.Animation);
            ReportUse();
            //重复动作时间
            TimerBehaviour.AddBehaviour(CheckReady, 0, length, () =>
            {
                if (onEnd != null)
                    onEnd();
            });
        }
        public void ReportUse()
        {
            SkillBeginRequest req = new SkillBeginRequest();
            req.SkillType = TypeData.Id;
            CommandHandle.SendToSceneService(SceneServiceMethod.SkillBegin, req);
        }
        #endregion

        private void CheckReady(float dt)
        {
            readyCheckTime += UnityEngine.Time.deltaTime;
            // isReady makes the functions start only once per Use, however many ticks pass the
            // ready time.
            if (!isReady && readyCheckTime >= readyTime)
            {
                DoFunction();
                isReady = true;
            }
        }
        /// <summary>
        /// 执行功能
        /// </summary>
        private void DoFunction()
        {
            Start();
            // End runs right after Start in the same tick, while the Update timer started by Start
            // keeps running.
            End();
        }
        private void Start()
        {
            foreach (var item in this.TypeData.Functions)
            {
                item.Start(actor);
            }
            StartTimer();
        }
        private void StartTimer()
        {
            TimerBehaviour t = null;
            t = TimerBehaviour.AddBehaviour((f) =>
            {
                Update();
                // The timer disposes itself on the first tick after IsActive turns false.
                if (!IsActive)
                {
                    t.Dispose();
                }
            }, 0.1f, 0, null);
            timer = t;
        }
        private void End()
        {
            foreach (var item in this.TypeData.Functions)
            {
                item.End(actor);
            }
        }
        private void Update()
        {
            foreach (var item in this.TypeData.Functions)
            {
                item.Update(actor);
            }
        }
    }
}
