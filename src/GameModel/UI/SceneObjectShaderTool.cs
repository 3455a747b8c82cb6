/*
 * Swaps the shaders on a scene object's materials and, recursively, on all its children, to show a
 * rim highlight, restore the default look, or play a timed jelly effect that reverts itself. The
 * tool is a single lazily created instance with no state of its own. All effect state lives on
 * each ShaderEffect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameModel.Data;
using UnityEngine;

namespace GameModel.UI
{
    public class SceneObjectShaderTool
    {
        /// <summary>
        /// Created on the first read of Instance.
        /// </summary>
        private static SceneObjectShaderTool instance;
        public static SceneObjectShaderTool Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SceneObjectShaderTool();
                }
                return instance;
            }
        }

        //改变对象的光环效果
        public void ChangeShaderRim(SceneObject sceneObj)
        {
            foreach (ShaderEffect item in sceneObj.ShaderEffects)
            {
                // Shaders named ending in "Transparent" get the transparent rim variant,
                // "Particles" shaders keep their shader, and all others get ShaderRim.
                if (item.material.shader.name.EndsWith("Transparent"))
                {
                    item.material.shader = SceneObject.ShaderRimTransparent;
                }
                else if (!item.material.shader.name.StartsWith("Particles"))
                    item.material.shader = SceneObject.ShaderRim;
                // _Outline is set to 0.25 on every effect, including particle ones whose shader
                // was not changed.
                item.material.SetFloat("_Outline", 0.25f);
            }

            // Recursion applies the highlight to the whole subtree.
            foreach (KeyValuePair<long, SceneObject> item in sceneObj.Children)
            {
                ChangeShaderRim(item.Value);
            }
        }

        //改变对象为正常效果
        public void ChangeShaderNormal(SceneObject sceneObj)
        {
            // Only this method tolerates a null object; the rim and jelly methods dereference it
            // directly.
            if (sceneObj != null)
            {
                foreach (ShaderEffect item in sceneObj.ShaderEffects)
                {
                    // Restoring defalutShader undoes both the rim and the jelly shaders.
                    item.material.shader = item.defalutShader;
                }
                foreach (KeyValuePair<long, SceneObject> item in sceneObj.Children)
                {
                    ChangeShaderNormal(item.Value);
                }
            }
        }

        //改变对象为贴图随时间变化
        public void ChangeShaderJelly(SceneObject sceneObj)
        {
            foreach (ShaderEffect item in sceneObj.ShaderEffects)
            {
                // Status 1 marks a jelly effect already running, so skipping it avoids starting a
                // second timer on the same material.
                if (item.status == 0)
                {
                    if (item.material.shader.name.EndsWith("Transparent"))
                    {
                        item.material.shader = SceneObject.ShaderJellyTransparent;
                    }
                    else if (!item.material.shader.name.StartsWith("Particles"))
                        item.material.shader = SceneObject.ShaderJelly;

                    // Prefabs whose name contains "Carpet" are flagged to the shader as floors.
                    if (sceneObj.TypeData.Prefab.Contains("Carpet"))
                    {
                        item.material.SetInt("_IsFloor", 1);
                    }
                    else
                    {
                        item.material.SetInt("_IsFloor", 0);
                    }
                    item.status = 1;
                    // A per-iteration local makes the lambdas act on this effect.
                    var shader = item;
                    // Each timer update sets _TimeCurrent to 1.6 minus t. On completion the
                    // default shader returns and status resets to 0, allowing another run.
                    TimerBehaviour.AddBehaviour(t => shader.material.SetFloat("_TimeCurrent", 1.6f - t), 0f, 1.6f,
                        () =>
                        {
                            shader.material.shader = shader.defalutShader;
                            shader.status = 0;
                        });
                }
            }

            foreach (KeyValuePair<long, SceneObject> i in sceneObj.Children)
            {
                ChangeShaderJelly(i.Value);
            }
        }
    }
}
