/*
 * Places a sparkling circle highlight, with an optional bouncing arrow, on a given transform. The
 * circle itself appears 0.1 seconds after the start. JustBeReadyForGlare cancels that reveal and
 * stops the effects, and ScaleGlareEffect then grows the glare object after a delay.
 */
using UnityEngine;
using System.Collections;

public class TutorialHighlight : MonoBehaviour
{
	public Transform sparkleCircleTrans;

	public ParticleSystem sparkleParticle1;
	public ParticleSystem sparkleParticle2;

	public GameObject glareEffect;

	public TutorialArrow tutorialArrow;
	
	public void StartWithCircleRadius(float radius, Transform trans)
	{
		gameObject.SetActive(true);

		if(trans != null)
		{
			transform.parent = trans;
		}

		transform.localPosition = new Vector3(0f, 0f, -10f);

		Vector3 circleSprScale = sparkleCircleTrans.localScale;
		circleSprScale.x = radius;
		circleSprScale.y = radius;
		sparkleCircleTrans.localScale = circleSprScale;
		
		sparkleParticle1.Stop ();
		sparkleParticle2.Stop ();
		
		sparkleParticle1.Play();
		sparkleParticle2.Play();

		sparkleCircleTrans.gameObject.SetActive(false);
		Invoke("ShowSparkle", 0.1f);

		if(tutorialArrow != null)
		{
			tutorialArrow.StopBouncing();

			// Clamp raises any radius under 50 to 50 and leaves larger ones unchanged; it only
			// affects the arrow, because the circle is already scaled. For radius 30 the arrow
			// sits at (-50,-50) and bounces 22.5.
			radius = Mathf.Clamp(radius, 50f, radius);

			tutorialArrow.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);

			// When the highlight is near the screen bottom (y at most 150 pixels), the arrow is
			// placed above the circle instead of below it.
			if(Camera.main.WorldToScreenPoint(gameObject.transform.position).y > 150f)
			{
				tutorialArrow.transform.localPosition = new Vector3(-radius, -radius, 0f);

				tutorialArrow.transform.eulerAngles = new Vector3 (0f, 0f, -45f);
				tutorialArrow.BounceUpDown(radius * 0.45f, 1f);
			}
			else
			{
				tutorialArrow.transform.localPosition = new Vector3(-radius, radius, 0f);
				
				tutorialArrow.transform.eulerAngles = new Vector3 (0f, 0f, -135f);
				tutorialArrow.BounceUpDown(radius * 0.45f, 1f);
			}
		}
	}

	public void JustBeReadyForGlare()
	{
		CancelInvoke("ShowSparkle");
		tutorialArrow.gameObject.SetActive(false);
		sparkleParticle1.Stop ();
		sparkleParticle2.Stop ();
	}

	private void ShowSparkle()
	{
		sparkleCircleTrans.gameObject.SetActive(true);
	}
	
	public IEnumerator ScaleGlareEffect(float scaleTo, float duration, float delay)
	{
		yield return new WaitForSeconds(delay);

		StartCoroutine(Easing.ScaleGameObject(glareEffect.transform, new Vector3(scaleTo, scaleTo, scaleTo), duration, EasingForm.InOut, EasingType.Linear));
	}
}
