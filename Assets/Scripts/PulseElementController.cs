using UnityEngine;
using System.Collections;

/// <summary>
/// Restarting a pulse first stops every coroutine on this component, so only one pulse runs at a
/// time.
/// </summary>
public class PulseElementController : MonoBehaviour {
	public float speed;

	public AnimationCurve ac;

	private RectTransform rt;

	void Start() {
		rt = transform as RectTransform; 
	}

	public void StartPulse() {
		StopPulse();
		StartCoroutine(Pulse());
	}

	public void StopPulse() {
		StopAllCoroutines();
	}

	/// <summary>
	/// Loops until stopped, yielding once per frame: the element's scale follows the curve over
	/// one unit of time, speed cycles a second.
	/// </summary>
	private IEnumerator Pulse() {
		float phase = 0;

		while(true) {
			phase += Time.deltaTime * speed;
			float scale = ac.Evaluate(phase % 1f);
			rt.localScale = new Vector3(scale, scale, 1f);
			yield return null;
		}
	}
}
