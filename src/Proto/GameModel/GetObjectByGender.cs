/*
 * Item function holding two lists of 64-bit ids, one per gender. They are filled from the optional
 * MaleObject and FemaleObject JSON arrays after the base show name is read.
 */
using GameModel.Data;
using System.Json;
using System.Collections.Generic;
using GameModel;
using GameModel.Control;
using UnityEngine;
using Proto.GameModel;

namespace Proto.GameModel
{
    public class GetObjectByGender : ItemFunction
    {
        /// <summary>
        /// Both lists are created with the instance and exposed by reference. They are never null
        /// and stay empty when their key is absent.
        /// </summary>
        List<long> _MaleObject = new List<long>();
        public List<long> MaleObject { get { return _MaleObject; } }

        List<long> _FemaleObject = new List<long>();
        public List<long> FemaleObject { get { return _FemaleObject; } }

        public override void DeserializeObject(System.Json.JsonObject jo)
        {
            base.DeserializeObject(jo);
            if (jo.ContainsKey("MaleObject"))
            {
                var jObjects = (JsonArray)jo["MaleObject"];
                foreach (JsonValue jobject in jObjects)
                {
                    // Each array element is cast straight to long. Elements are appended rather
                    // than replaced, so calling DeserializeObject twice on one instance would hold
                    // both sets.
                    _MaleObject.Add((long)jobject);
                }
            }
            if (jo.ContainsKey("FemaleObject"))
            {
                var jObjects = (JsonArray)jo["FemaleObject"];
                foreach (JsonValue jobject in jObjects)
                {
                    _FemaleObject.Add((long)jobject);
                }
            }
        }
    }
}
