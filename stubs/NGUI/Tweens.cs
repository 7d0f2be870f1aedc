// Stand-in for NGUI's tweens: play from -> to over `duration` after `delay`, linearly, on unscaled frame time (NGUI's default ignoreTimeScale, so tweens run while the game is paused); a finished tween disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;

	float factor;
	float waited;
	bool started;

	public void ResetToBeginning()
	{
		started = false;
		factor = 0f;
		Sample(0f);
	}

	public void PlayForward()
	{
		enabled = true;
	}

	public void Update()
	{
		float dt = Engine.frameTime;
		if (!started)
		{
			started = true;
			waited = 0f;
		}
		if (waited < delay)
		{
			waited += dt;
			return;
		}
		factor = duration > 0f ? factor + dt / duration : 1f;
		if (factor >= 1f) factor = 1f;
		Sample(factor);
		if (factor >= 1f) enabled = false;
	}

	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f)
	{
		transform.localPosition = Vector3.Lerp(from, to, f);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float f)
	{
		transform.localScale = Vector3.Lerp(from, to, f);
	}
}
