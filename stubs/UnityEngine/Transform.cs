// Stand-in for the engine's Transform and RectTransform (scale is ignored): not the engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }

        public Vector3 position
        {
            get => parentTransform is null ? localPos : parentTransform.position + parentTransform.rotation * localPos;
            set => localPos = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        /// <summary>Setting turns the object about z so that its up points along the given XY vector.</summary>
        public Vector3 up
        {
            get => rotation * Vector3.up;
            // Unity sets rotation with FromToRotation from up to the value, so z counts there;
            // here only x and y count and the result is a pure z turn.
            set => rotation = Quaternion.Euler(0, 0, Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg);
        }

        /// <summary>Moves in local space.</summary>
        public void Translate(Vector3 translation) => position = position + rotation * translation;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
            }
            EngineHost.ActiveChanged(gameObject, was);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform is null) return;
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            // A root object is left in place and GetSiblingIndex then gives 0, whereas Unity
            // orders roots among the scene's root objects.
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public int GetSiblingIndex() => parentTransform is null ? 0 : parentTransform.children.IndexOf(this);

        /// <summary>Finds a descendant by a path of child names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(c => c.gameObject.name == part);
                if (current is null) return null;
            }
            return current;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>The local x and y.</summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
