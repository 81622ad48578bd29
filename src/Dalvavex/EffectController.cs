using UnityEngine;

namespace Dalvavex
{
    /// <summary>
    /// Camera shake. Trauma adds up to at most 1 and wears off over time; the camera's offset and angle
    /// grow with its square, and follow scaled time, so they freeze with the game.
    /// </summary>
    public class EffectController : MonoBehaviour
    {
        #region settables
        public float maxOffset = 0.5f;
        public float maxAngle = 5f;
        public float traumaDecay = 1f;
        public float frequency = 20f;
        #endregion

        static EffectController instance;
        float trauma;

        void Awake()
        {
            instance = this;
        }

        public static void Shake(float amountOfTrauma)
        {
            instance.trauma = Mathf.Clamp(instance.trauma + amountOfTrauma, 0, 1);
        }

        void Update()
        {
            if (trauma <= 0)
            {
                return;
            }
            trauma = Mathf.Clamp(trauma - traumaDecay * Time.deltaTime, 0, 1);

            // Once the trauma is gone the shake is 0, so the camera is back at zero and 0.
            float shake = trauma * trauma;
            float t = Time.time * frequency;
            Vector3 offset = new Vector3(Noise(1, t), Noise(2, t), 0) * maxOffset * shake;
            CameraController.SetTempCameraOffset(offset, maxAngle * shake * Noise(3, t));
        }

        float Noise(float seed, float t)
        {
            // Off the lattice, where the noise would always be 0.5.
            return Mathf.PerlinNoise(seed + 0.5f, t) * 2 - 1;
        }
    }
}
