/*
 * Rebuilds a UI container as a line of prefab copies, one for each item. It destroys the old
 * children, resizes the container to fit, places each copy along the axis picked by the
 * multipliers, and hands each copy its item through IAttachable<T>.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex {
    public class GUIController : MonoBehaviour {
        public static void Distribute<T> (T[] toAttach, GameObject givenPrefab, GameObject givenConteiner, int vMultiplier = 1, int hMultiplier = 0, float vMargin = 0, float vSpacing = 0, float hMargin = 0, float hSpacing = 0) {
            // Destroy current buttons
            foreach(Transform child in givenConteiner.transform) {
                // Destroy takes effect at the end of the frame, so the old children are still
                // present while the new ones are being added.
                Destroy(child.gameObject);
            }

            // Setup conteiner
            int toAttachLength = toAttach.Length;
            RectTransform prefabRect = givenPrefab.GetComponent<RectTransform>();
            RectTransform conteinerRect = givenConteiner.GetComponent<RectTransform>();
            // Example: a 100x40 prefab, three items, vMultiplier 1, hMultiplier 0, vMargin 5 and
            // vSpacing 10 give a height of 10 + 40 + 2*(10+40) = 150 and a width of 0 + 100 + 0 =
            // 100.
            conteinerRect.sizeDelta = new Vector2(hMargin * 2 + prefabRect.sizeDelta.x + Mathf.Abs(hMultiplier) * ((toAttachLength - 1) * (hSpacing + prefabRect.sizeDelta.x)), vMargin * 2 + prefabRect.sizeDelta.y + Mathf.Abs(vMultiplier) * ((toAttachLength - 1) * (vSpacing + prefabRect.sizeDelta.y)));

            // Spawn elements
            for (int i = 0; i < toAttachLength; i ++) {
                GameObject btn = Instantiate(givenPrefab, Vector3.zero, Quaternion.identity);
                btn.transform.SetParent(givenConteiner.transform, false);
                RectTransform btnRect = btn.GetComponent<RectTransform>();
                // Item i sits at multiplier*(margin + half size + i*(size + spacing)) on each
                // axis. With the example above and vMultiplier -1, the centres fall at y = -25,
                // -75 and -125.
                btnRect.anchoredPosition = new Vector2(hMultiplier * (hMargin + prefabRect.sizeDelta.x/2 + i * (prefabRect.sizeDelta.x + hSpacing)), vMultiplier * (vMargin + prefabRect.sizeDelta.y/2 + i * (prefabRect.sizeDelta.y + vSpacing)));
                // The prefab must carry a component that implements IAttachable<T>; otherwise
                // GetComponent returns null and this call throws.
                btn.GetComponent<IAttachable<T>>().Attach(toAttach[i]);
            }
        }
    }
}
