/*
 * Base for plain C# behaviours that carry Unity-style lifecycle hooks for a GameObject they are
 * given. Each instance takes a unique id from a static counter, and Update disposes the behaviour
 * once its transform is gone.
 */
using UnityEngine;

namespace GameModel.Control
{
    public abstract class BehaviourBase : DisposeObject
    {
        public long BehaviourID { get; private set; }

        /// <summary>
        /// Shared counter, incremented before use, so the first instance gets id 1001.
        /// </summary>
        private static long maxID = 1000;

        protected ShowDictionary inspectorShow;

        public BehaviourWrap Wrap { get; set; }

        public GameObject GameObject { get; set; }

        private Transform _transform;

        public Transform Transform
        {
            get
            {
                // Cached from GameObject on first read; a destroyed object's transform compares
                // equal to null, so Update then disposes.
                if (_transform == null && GameObject != null)
                    _transform = GameObject.transform;
                return _transform;
            }
        }

        public BehaviourBase()
        {
            BehaviourID = ++maxID;
        }

        public virtual void Awake()
        {

        }

        public virtual void Start()
        {

        }

        public virtual void Update()
        {
            if (Transform == null)
            {
                Dispose();
            }
        }

        public virtual void DrawGizmos()
        {

        }

        public virtual void LateUpdate()
        {

        }

        public virtual void DrawGUI()
        {

        }

        public bool Disposed { get; set; }

        public override void Dispose()
        {
            // Marks the behaviour disposed, disposes its Wrap and drops the object references, so
            // Transform reads null afterwards.
            Disposed = true;
            if (Wrap != null)
            {
                Wrap.Dispose();
            }
            _transform = null;
            GameObject = null;            
        }
    }
}
