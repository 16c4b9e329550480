/*
 * Plays a fixed, timed intro animation and then loads the "MainMenu" scene asynchronously. Start
 * waits 1.1 s and then launches LoadAnimation, which sets positions, scales and tints on
 * effectObjs in 0.15 s steps. It starts dust, light-flash and bounce coroutines along the way,
 * drives blackObj to opaque and back to transparent, and shakes the camera. Finally it sets
 * isOver, which Update clears while starting the load, so the load is requested once. effectObjs
 * needs at least seven entries and effects at least eight, and effectObjs 4 to 6 each need a
 * ShakeEffect component.
 */
using UnityEngine;
using System.Collections;

public class UIWelcome : MonoBehaviour {
	
	public CameraEffect cEffect;
	
	public GUIQuadObj[] effects;
	public GUIQuadObj[] effectObjs;
	public MeshRenderer effectRenderer;
	
	public GUIQuadObj blackObj;
	
	/// <summary>
	/// Set at the end of LoadAnimation; Update resets it in the same frame it requests the scene
	/// load.
	/// </summary>
	public bool isOver = false;
	
	IEnumerator Start() {
		yield return (new WaitForSeconds(1.1f));
		
		StartCoroutine(LoadAnimation());
	}
	
	void Update() {
		if (isOver) {
			isOver = false;
			Application.LoadLevelAsync("MainMenu");
		}
	}
	
	/// <summary>
	/// The waits add up to 0.6 + 1.8 + 0.45 (EffectLight) + 0.15 + 0.5 + 0.15 + 1.0 = 4.65 s. With
	/// the 1.1 s delay in Start, the scene load starts about 5.75 s after Start.
	/// </summary>
	IEnumerator LoadAnimation() {
		// effectObjs[1] is set directly over four steps, with no tween: scale 0.15, 0.3, 1.1, 1.0
		// and y 415, 395, 225, 220. The overshoot to 1.1 gives a pop-in effect.
		effectObjs[1].Scale = new Vector2(0.15f, 0.15f);
		effectObjs[1].Location = new Vector2(450.0f, 415.0f);
		yield return (new WaitForSeconds(0.15f));
		
		effectObjs[1].Scale = new Vector2(0.3f, 0.3f);
		effectObjs[1].Location = new Vector2(450.0f, 395.0f);
		effectObjs[1].Tint = new Color(0.5f, 0.5f, 0.5f, 0.8f);
		
		// The dust coroutine is started without being waited on, so it runs alongside the steps
		// that follow.
		effectObjs[2].Visible = true;
		effectObjs[3].Visible = true;
		StartCoroutine(EffectDust());
		yield return (new WaitForSeconds(0.15f));
		
		effectObjs[1].Scale = new Vector2(1.1f, 1.1f);
		effectObjs[1].Location = new Vector2(450.0f, 225.0f);
		effectObjs[1].Tint = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		effectObjs[2].Scale = new Vector2(0.65f, 0.65f);
		effectObjs[2].Location = new Vector2(650.0f, 400.0f);
		effectObjs[2].Tint = new Color(0.1176471f, 0.1176471f, 0.1176471f, 0.5294118f);
		
		effectObjs[3].Scale = new Vector2(0.65f, 0.65f);
		effectObjs[3].Location = new Vector2(180f, 400.0f);
		effectObjs[3].Tint = new Color(0.1176471f, 0.1176471f, 0.1176471f, 0.5294118f);
		
		yield return (new WaitForSeconds(0.15f));
		
		effectObjs[1].Scale = new Vector2(1.0f, 1.0f);
		effectObjs[1].Location = new Vector2(450.0f, 220.0f);
		
		effectObjs[2].Scale = new Vector2(1.1f, 1.1f);
		effectObjs[2].Location = new Vector2(680.0f, 380f);
		effectObjs[2].Tint = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		effectObjs[3].Scale = new Vector2(1.1f, 1.1f);
		effectObjs[3].Location = new Vector2(150.0f, 380f);
		effectObjs[3].Tint = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// blackObj is tweened to opaque over 0.15 s, then faded to alpha 0 over 1 s while
		// effectObjs[0] fades up to full.
		blackObj.AnimateTo(0.15f, null, "", null, "Tint", new Color(1.0f, 1.0f, 1.0f, 1.0f), "easing", Ani.AnimationEasingType.LinearEasing);
		blackObj.StartAnimation(Ani.Animate.OneShot, null, null, null);
		
		yield return (new WaitForSeconds(0.15f));
		
		effectObjs[2].Scale = new Vector2(1.0f, 1.0f);
		effectObjs[2].Location = new Vector2(680f, 380f);
		
		effectObjs[3].Scale = new Vector2(1.0f, 1.0f);
		effectObjs[3].Location = new Vector2(150.0f, 380f);
		
		blackObj.AnimateTo(1.0f, null, "", null, "Tint", new Color(1.0f, 1.0f, 1.0f, 0.0f), "easing", Ani.AnimationEasingType.LinearEasing);
		blackObj.StartAnimation(Ani.Animate.OneShot, null, null, null);
		
		effectObjs[0].AnimateTo(1.0f, null, "", null, "Tint", new Color(1.0f, 1.0f, 1.0f, 1.0f), "easing", Ani.AnimationEasingType.LinearEasing);
		effectObjs[0].StartAnimation(Ani.Animate.OneShot, null, null, null);
		
		yield return (new WaitForSeconds(1.8f));
		
		// Waiting on EffectLight holds the sequence for its 0.45 s before effectObjs 4 and 5 slide
		// in.
		yield return StartCoroutine(EffectLight());
		
		effectObjs[4].AnimateTo(0.15f, null, "", null, "Location", new Vector2(165.0f, 210.0f), "easing", Ani.AnimationEasingType.SinusoidalEasing);
		effectObjs[4].StartAnimation(Ani.Animate.OneShot, null, null, null);
		
		effectObjs[5].AnimateTo(0.15f, null, "", null, "Location", new Vector2(680.0f, 210.0f), "easing", Ani.AnimationEasingType.SinusoidalEasing);
		effectObjs[5].StartAnimation(Ani.Animate.OneShot, null, null, null);
		
		// This 0.15 s wait matches the slide duration, so the shake starts once the objects land.
		yield return new WaitForSeconds(0.15f);
		
		// A short camera shake is paired with a longer shake of each landed object's ShakeEffect.
		cEffect.CameraEarthQuake(0.05f, 0.06f);
		ShakeEffect se = (effectObjs[4] as Component).GetComponent(typeof(ShakeEffect)) as ShakeEffect;
		se.CameraEarthQuake(0.8f, 0.03f);
		se = (effectObjs[5] as Component).GetComponent(typeof(ShakeEffect)) as ShakeEffect;
		se.CameraEarthQuake(0.8f, 0.03f);
		
		// The bounces are not waited on; with num 1.0 the object drops by 10 units.
		StartCoroutine(BoundEffectByLocation(effectObjs[4], 1.0f));
		StartCoroutine(BoundEffectByLocation(effectObjs[5], 1.0f));
		
		yield return new WaitForSeconds(0.5f);
		
		effectObjs[6].AnimateTo(0.15f, null, "", null, "Location", new Vector2(370.0f, 260.0f), "easing", Ani.AnimationEasingType.SinusoidalEasing);
		effectObjs[6].StartAnimation(Ani.Animate.OneShot, null, null, null);
		
		yield return (new WaitForSeconds(0.15f));
		
		cEffect.CameraEarthQuake(0.05f, 0.06f);
		se = (effectObjs[6] as Component).GetComponent(typeof(ShakeEffect)) as ShakeEffect;
		se.CameraEarthQuake(0.8f, 0.03f);
		
		// With num 0.5 this bounce moves only 5 units.
		StartCoroutine(BoundEffectByLocation(effectObjs[6], 0.5f));
		
		yield return (new WaitForSeconds(1.0f));
		
		isOver = true;
	}
	
	IEnumerator BoundEffectByScale(GUIQuadObj obj, float num) {
		// updateY is 5% of the starting y; for example, y 200 gives 10. The quad moves by updateY
		// + num while its y scale shrinks by 0.1 over 0.04 s, then reverses over 0.02 s.
		float boundNum = 0.9f;
		float updateY = obj.Location.y * (1 - boundNum) / 2.0f;
		obj.AnimateTo(0.04f, null, "", null, "Location", new Vector2(obj.Location.x, obj.Location.y + updateY + num), "Scale", new Vector2(obj.Scale.x, obj.Scale.y - 0.1f), "easing", Ani.AnimationEasingType.SinusoidalEasing);
		obj.StartAnimation(Ani.Animate.OneShot, null, null, null);
		yield return new WaitForSeconds(0.04f);
		
		// This reads the current Location and Scale, so the quad ends back at its start only if
		// the first tween has finished.
		obj.AnimateTo(0.02f, null, "", null, "Location", new Vector2(obj.Location.x, obj.Location.y - updateY - num), "Scale", new Vector2(obj.Scale.x, obj.Scale.y + 0.1f), "easing", Ani.AnimationEasingType.SinusoidalEasing);
		obj.StartAnimation(Ani.Animate.OneShot, null, null, null);
		yield return new WaitForSeconds(0.02f);
	}
	
	/// <summary>
	/// The quad moves by num × 10 and its y scale shrinks by 0.1 over 0.02 s, then both reverse
	/// over 0.08 s. Each step reads Location and Scale at the moment it is called.
	/// </summary>
	IEnumerator BoundEffectByLocation(GUIQuadObj obj, float num) {
		obj.AnimateTo(0.02f, null, "", null, "Location", new Vector2(obj.Location.x, obj.Location.y + num * 10), "Scale", new Vector2(obj.Scale.x, obj.Scale.y - 0.1f), "easing", Ani.AnimationEasingType.SinusoidalEasing);
		obj.StartAnimation(Ani.Animate.OneShot, null, null, null);
		yield return new WaitForSeconds(0.02f);
		
		obj.AnimateTo(0.08f, null, "", null, "Location", new Vector2(obj.Location.x, obj.Location.y - num * 10), "Scale", new Vector2(obj.Scale.x, obj.Scale.y + 0.1f), "easing", Ani.AnimationEasingType.SinusoidalEasing);
		obj.StartAnimation(Ani.Animate.OneShot, null, null, null);
		yield return new WaitForSeconds(0.08f);
	}
	
	IEnumerator EffectDust() {
		// Frames 0, 2 and 4 are shown; after 0.3 s frame 0 is hidden and frames 1 and 3 appear.
		// Frames 1 to 4 stay visible afterwards.
		effects[0].Visible = true;
		effects[2].Visible = true;
		effects[4].Visible = true;
		
		yield return new WaitForSeconds(0.3f);
		
		effects[0].Visible = false;
		
		effects[1].Visible = true;
		effects[3].Visible = true;
	}
	
	IEnumerator EffectLight() {
		// Light frames 5, 6 and 7 are shown in turn for 0.15 s each, and all three are hidden at
		// the end.
		effects[5].Visible = true;
		
		yield return new WaitForSeconds(0.15f);
		
		effects[5].Visible = false;
		
		effects[6].Visible = true;
		
		yield return new WaitForSeconds(0.15f);
		
		effects[6].Visible = false;
		
		effects[7].Visible = true;
		
		yield return new WaitForSeconds(0.15f);
		
		effects[7].Visible = false;
	}
}
