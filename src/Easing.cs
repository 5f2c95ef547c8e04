using UnityEngine;
using System.Collections;

public enum EasingForm {
	In,
	InOut
}

public enum EasingType {
	Linear,
	Sine
}

/// <summary>
/// Coroutines for StartCoroutine that ease a transform or sprite to a target over duration seconds and end on the target.
/// </summary>
public static class Easing {

	public static IEnumerator MoveObject(Transform target, Vector3 to, float duration, EasingForm form = EasingForm.InOut, EasingType type = EasingType.Linear)
	{
		return Ease(target.localPosition, to, duration, form, type, value => target.localPosition = value);
	}

	public static IEnumerator ScaleGameObject(Transform target, Vector3 to, float duration, EasingForm form, EasingType type)
	{
		return Ease(target.localScale, to, duration, form, type, value => target.localScale = value);
	}

	public static IEnumerator ScaleObject(tk2dSprite sprite, Vector3 to, float duration, EasingForm form, EasingType type)
	{
		return Ease(sprite.scale, to, duration, form, type, value => sprite.scale = value);
	}

	static IEnumerator Ease(Vector3 from, Vector3 to, float duration, EasingForm form, EasingType type, System.Action<Vector3> apply)
	{
		for(float elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
		{
			apply(Vector3.Lerp(from, to, Ease(elapsed / duration, form, type)));
			yield return null;
		}
		apply(to);
	}

	/// <summary>
	/// Maps the share of time gone (0 to 1) to the share of the way gone. Linear ignores the form.
	/// </summary>
	static float Ease(float t, EasingForm form, EasingType type)
	{
		if(type == EasingType.Linear)
		{
			return t;
		}
		if(form == EasingForm.In)
		{
			return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
		}
		return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
	}
}
