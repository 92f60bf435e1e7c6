/*
 * Fades this renderer's material alpha between 0 and 1: FadeIn or FadeOut sets the start alpha,
 * target and flag and enables the component, then Update steps alpha toward the target each frame
 * and disables itself on arrival.
 */
using UnityEngine;

public class A0029_Fade : MonoBehaviour
{
	private int fadeDirection;
	public bool fade;

	private Color current;
	private float alpha;
	private float fadeSpeed = 10;

	void Start ()
	{}

	void Update ()
	{
		if (fade) {
			// At speed 10 per second a full fade takes about 0.1 s, and MoveTowards lands exactly
			// on the target, so the equality check ends it.
			alpha = Mathf.MoveTowards (alpha, fadeDirection, fadeSpeed * Time.deltaTime);
			renderer.material.color = new Color (current.r, current.g, current.b, alpha);

			if (alpha == fadeDirection) {
				fade = false;
				enabled = false;
			}
		}
	}

	public void FadeIn()
	{
		current = renderer.material.color;
		renderer.material.color = new Color (current.r, current.g, current.b, 0);
		alpha = 0;
		fadeDirection = 1;
		fade = true;
		enabled = true;
	}

	public void FadeOut()
	{
		current = renderer.material.color;
		renderer.material.color = new Color (current.r, current.g, current.b, 1);
		alpha = 1;
		fadeDirection = 0;
		fade = true;
		enabled = true;
	}
}
