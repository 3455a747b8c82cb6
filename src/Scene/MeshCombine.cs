using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts the loaded equipment parts of an avatar onto its skeleton and merges them into one
/// skinned mesh.
/// </summary>
public static class MeshCombine
{
    public class CombinStruct
    {
        public Transform root;
        public Dictionary<string, Transform> bones = new Dictionary<string, Transform>();
        public List<SkinnedMeshRenderer> parts = new List<SkinnedMeshRenderer>();
    }

    /// <summary>
    /// Collects the skinned parts under holder and the bones of the skeleton under root.
    /// </summary>
    public static CombinStruct LoadAvatarData(GameObject holder, Transform root)
    {
        CombinStruct cs = new CombinStruct();
        cs.root = root;
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
        {
            if (!cs.bones.ContainsKey(t.name)) cs.bones.Add(t.name, t);
        }
        cs.parts.AddRange(holder.GetComponentsInChildren<SkinnedMeshRenderer>(true));
        return cs;
    }

    /// <summary>
    /// Binds every part to the skeleton's bones of the same names and moves it under the root.
    /// </summary>
    public static void ChangePartInit(CombinStruct cs)
    {
        foreach (SkinnedMeshRenderer part in cs.parts)
        {
            Transform[] bones = part.bones;
            for (int i = 0; i < bones.Length; i++)
            {
                Transform bone;
                if (bones[i] != null && cs.bones.TryGetValue(bones[i].name, out bone)) bones[i] = bone;
            }
            part.bones = bones;
            Transform rootBone;
            if (part.rootBone != null && cs.bones.TryGetValue(part.rootBone.name, out rootBone)) part.rootBone = rootBone;
            part.transform.SetParent(cs.root, false);
        }
    }

    /// <summary>
    /// Replaces the parts by one skinned mesh on the root, keeping one submesh per material.
    /// </summary>
    public static void SkinnedMeshCombiner(CombinStruct cs)
    {
        List<CombineInstance> combines = new List<CombineInstance>();
        List<Material> materials = new List<Material>();
        List<Transform> bones = new List<Transform>();
        List<Matrix4x4> bindposes = new List<Matrix4x4>();
        List<BoneWeight> weights = new List<BoneWeight>();
        foreach (SkinnedMeshRenderer part in cs.parts)
        {
            Mesh mesh = part.sharedMesh;
            if (mesh == null) continue;
            // Bone indices of each part move past the bones of the parts before it.
            int offset = bones.Count;
            foreach (BoneWeight w in mesh.boneWeights)
            {
                BoneWeight bw = w;
                bw.boneIndex0 += offset;
                bw.boneIndex1 += offset;
                bw.boneIndex2 += offset;
                bw.boneIndex3 += offset;
                weights.Add(bw);
            }
            bones.AddRange(part.bones);
            bindposes.AddRange(mesh.bindposes);
            materials.AddRange(part.sharedMaterials);
            for (int i = 0; i < mesh.subMeshCount; i++)
            {
                CombineInstance ci = new CombineInstance();
                ci.mesh = mesh;
                ci.subMeshIndex = i;
                combines.Add(ci);
            }
            Object.Destroy(part.gameObject);
        }
        Mesh combined = new Mesh();
        combined.CombineMeshes(combines.ToArray(), false, false);
        combined.boneWeights = weights.ToArray();
        combined.bindposes = bindposes.ToArray();
        SkinnedMeshRenderer renderer = cs.root.gameObject.GetComponent<SkinnedMeshRenderer>();
        if (renderer == null) renderer = cs.root.gameObject.AddComponent<SkinnedMeshRenderer>();
        renderer.sharedMesh = combined;
        renderer.bones = bones.ToArray();
        renderer.sharedMaterials = materials.ToArray();
        cs.parts.Clear();
        cs.parts.Add(renderer);
    }
}
