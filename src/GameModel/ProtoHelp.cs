/*
 * Converts Unity vectors, quaternions, transforms and colours to and from the proto data types by
 * copying their fields one by one.
 */
using UnityEngine;
using Proto.GameModel;
using GameModel.Control;

namespace GameModel
{
    public static class ProtoHelp
    {
        public static Vector3Data ToProtoData(this Vector3 v)
        {
            var data = new Vector3Data();
            data.X = v.x;
            data.Y = v.y;
            data.Z = v.z;
            return data;
        }

        /// <summary>
        /// Copies the four components as they are, without normalising.
        /// </summary>
        public static QuaternionData ToProtoData(this Quaternion v)
        {
            var data = new QuaternionData();
            data.X = v.x;
            data.Y = v.y;
            data.Z = v.z;
            data.W = v.w;
            return data;
        }

        public static Vector3 FromProtoData(this Vector3Data v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }

        /// <summary>
        /// Components are copied back unchanged, so a non-normalised QuaternionData yields a
        /// non-normalised Quaternion.
        /// </summary>
        public static Quaternion FromProtoData(this QuaternionData v)
        {
            return new Quaternion(v.X, v.Y, v.Z, v.W);
        }

        /// <summary>
        /// Reads world position and rotation but local scale, the same spaces that SetTransform
        /// writes them back into.
        /// </summary>
        public static TransformData ToProtoData(this Transform tf)
        {
            var data = new TransformData();
            data.Position = tf.position.ToProtoData();
            data.Rotation = tf.rotation.ToProtoData();
            data.Scale = tf.localScale.ToProtoData();
            return data;
        }

        /// <summary>
        /// Position and rotation are applied in world space; scale is applied relative to the
        /// parent.
        /// </summary>
        public static void SetTransform(Transform transform, TransformData td)
        {
            transform.position = td.Position.FromProtoData();
            transform.rotation = td.Rotation.FromProtoData();
            transform.localScale = td.Scale.FromProtoData();
        }


        /// <summary>
        ///  转换颜色
        /// </summary>
        public static Color32 FromProtoData(this Color3Data v)
        {
            // Color3Data carries only R, G and B, so alpha is always set to fully opaque (255).
            return new Color32(v.R, v.G, v.B, 255);
        }
    }
}
