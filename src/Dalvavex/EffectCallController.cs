/*
 * Triggers screen shake through EffectController. Single sends amountOfTrauma once each time the
 * component is enabled, and OverTime sends a curve-driven amount every frame.
 */
using UnityEngine;

namespace Dalvavex
{
    public class EffectCallController : MonoBehaviour {

        public enum EffectCallType
        {
            Single,
            OverTime
        }

        // Variables

        public EffectCallType effectCallType;

        // FOR SINGLE CALL -------
        public float amountOfTrauma;

        // FOR OVER TIME CALL
        float lifeTime = 0.0f;
        public AnimationCurve traumaOverTime;

        // Initialize call system by its type

    	void OnEnable () {
            if (effectCallType == EffectCallType.Single) {
                EffectController.Shake(amountOfTrauma);
            }
    		
    	}
    	

    	void Update () {

            if (effectCallType == EffectCallType.OverTime) {
                if (traumaOverTime != null) {
                    // The curve value is multiplied by deltaTime, so the curve gives trauma per
                    // second at time lifeTime. For example, a curve value of 2 at 60 fps adds
                    // about 0.033 per frame.
                    EffectController.Shake( this.traumaOverTime.Evaluate(this.lifeTime)*Time.deltaTime);
                }

                // lifeTime is not reset in OnEnable, so re-enabling the component continues along
                // the curve from where it stopped.
                lifeTime += Time.deltaTime;
            }

    		
    	}
    }
}
