/*
 * Abstract base for skill functions. DeserializeObject reads an optional float Range, which stays
 * 0 when the key is missing. Start, Update and End are empty hooks that subclasses override for
 * the start, each frame and the end of a cast. Owner is the skill type whose Id subclasses send as
 * SkillType in their requests.
 */
using GameModel;
using GameModel.Control;
using Proto.GameModel;
using System;
using System.Json;
using UnityEngine;

namespace Proto.GameModel
{
    public abstract class SkillFunctionBase
    {
        private TimerBehaviour Timer;

        public SkillTypeData Owner { get; set; }

        public string ClassName { get; set; }

        public float Range { get; set; }
        
        /// <summary>
        /// 解析方法
        /// </summary>
        /// <param name="jo"></param>
        public virtual void DeserializeObject(JsonObject jo)
        {
            if (jo.ContainsKey("Range"))
            {
                Range = ((JsonPrimitive)jo["Range"]).ToSingle() ;
            }
        }

        /// <summary>
        /// 技能开始时调用
        /// </summary>
        /// <param name="actor"></param>
        public virtual void Start(LocalActor actor) { }
        /// <summary>
        /// 持续技能每帧执行
        /// </summary>
        /// <param name="actor"></param>
        public virtual void Update(LocalActor actor) { }
        /// <summary>
        /// 技能释放结束执行
        /// </summary>
        /// <param name="actor"></param>
        public virtual void End(LocalActor actor) { }
    }
}
