/*
 * Checks fight-scene components against a main camera at z -10. Shake events move the camera
 * through an iTween and put it back. Pawns are marked off screen and slowed by border sensors. The
 * health bar fills by ratio, and faces are parented to head locators.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FightSceneTests : SceneTest
{
	static Camera MainCamera()
	{
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		return camera;
	}

	/// <summary>
	/// A running shake shows as an iTween component on the camera, which is removed once its time
	/// ends.
	/// </summary>
	static bool Shaking(Camera camera) { return camera.GetComponent<iTween>() != null; }

	[Fact]
	public void ACameraShakeEventShakesTheMainCameraAndStopsOnPause()
	{
		Camera camera = MainCamera();
		CameraShake shake = camera.gameObject.AddComponent<CameraShake>();
		shake.shakeSettings = new[] { new ShakeInfo { duration = 0.5f, intensity = 0.3f } };
		Host.Frame();

		// Index 0 uses the one setting: 0.5 s at intensity 0.3. At 0.2 s the camera is off its
		// place; by 0.6 s the shake has ended and put it back.
		GameEventManager.CameraShake(0);
		Host.Run(0.2f);
		Assert.NotEqual(new Vector3(0, 0, -10), camera.transform.position);
		Host.Run(0.4f);
		Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
		Assert.False(Shaking(camera));

		// Index 1 is past the end of shakeSettings, so no shake starts.
		GameEventManager.CameraShake(1);
		Host.Frame();
		Assert.False(Shaking(camera));

		GameEventManager.CameraShake(0);
		Host.Frame();
		// Pausing through the GUI menu state stops a running shake.
		GUIManager.GetInstance().menuState = GUIManager.MenuState.GamePaused;
		Host.Frame();
		Assert.False(Shaking(camera));

		// With the CameraShake component destroyed, later events shake nothing.
		Object.Destroy(shake);
		Host.Frame();
		GameEventManager.CameraShake(0);
		Host.Frame();
		Assert.False(Shaking(camera));
	}

	[Fact]
	public void APawnIsMarkedOutsideTheScreenAndStoppedAtTheArenaBorders()
	{
		MainCamera();
		foreach (float x in new[] { -6f, 6f })
		{
			GameObject sensor = new GameObject("Border");
			sensor.tag = "ArenaBorderSensor";
			sensor.AddComponent<ArenaBorderSensor>().isRightSide = x > 0;
			sensor.AddComponent<BoxCollider>();
			sensor.transform.position = new Vector3(x, 0, 0);
		}
		Pawn pawn = new GameObject("Pawn").AddComponent<Pawn>();
		pawn.gameObject.AddComponent<OuterScreen>();
		List<float> outs = new List<float>(), ins = new List<float>();
		GameEventManager.OnGoOutScreen += (go, limit) => outs.Add(limit);
		GameEventManager.OnGoInScreen += (go, limit) => ins.Add(limit);
		Host.Run(0.2f);

		// The left screen edge is at x = -5 * 16/9 = -8.889, and with 0.3 added the limit is
		// -8.589. That limit is what the out and in events carry.
		float limitLeft = -5f * 16f / 9f + 0.3f;
		pawn.transform.position = new Vector3(-9, 0, 0);
		Host.Frame();
		Assert.True(pawn.isOutsideCamera);
		Assert.False(pawn.outRightSide);
		Assert.Equal(limitLeft, outs[0], 3);
		// The multiplier is 1 past the left sensor at -6 and 0 at the centre. At 4.6, still inside
		// the right sensor at 6, it is already -1.
		Assert.Equal(1f, pawn.arenaBorderMultiplier);
		pawn.transform.position = new Vector3(0, 0, 0);
		Host.Frame();
		Assert.False(pawn.isOutsideCamera);
		Assert.Equal(limitLeft, ins[0], 3);
		Assert.Equal(0f, pawn.arenaBorderMultiplier);
		pawn.transform.position = new Vector3(4.6f, 0, 0);
		Host.Frame();
		Assert.Equal(-1f, pawn.arenaBorderMultiplier);
		Assert.False(pawn.isOutsideCamera);
		pawn.transform.position = new Vector3(9, 0, 0);
		Host.Frame();
		Assert.True(pawn.outRightSide);

		pawn.transform.position = new Vector3(0, 0, 0);
		Host.Frame();
		GameObject screenSensor = new GameObject("Sensor");
		screenSensor.tag = "OuterScreenSensor";
		// Entering an OuterScreenSensor trigger marks the pawn outside as well. Events raised this
		// way carry a limit of 0.
		pawn.SendMessage("OnTriggerEnterEx", screenSensor.AddComponent<BoxCollider>());
		Assert.True(pawn.isOutsideCamera);
		Assert.Equal(0f, outs[outs.Count - 1]);
		pawn.SendMessage("OnTriggerExitEx", screenSensor.GetComponent<BoxCollider>());
		Assert.False(pawn.isOutsideCamera);
		Assert.Equal(0f, ins[ins.Count - 1]);
	}

	[Fact]
	public void TheHealthBarShowsCurrentOverMax()
	{
		HealthBar bar = new GameObject("HealthBar").AddComponent<HealthBar>();
		GameObject slider = new GameObject("Slider");
		slider.AddComponent<UISlider>();
		slider.transform.parent = bar.transform;
		// 30 of 120 gives a slider value of 0.25.
		bar.Init(120, 30);
		Assert.Equal(0.25f, slider.GetComponent<UISlider>().sliderValue);
	}

	[Fact]
	public void TheFaceIsPutOnItsLocatorOrItsAbsenceLogged()
	{
		CharacterSetup setup = new GameObject("parker").AddComponent<CharacterSetup>();
		setup.locFace = new GameObject("HeadLocator");
		setup.locFace.transform.position = new Vector3(1, 2, 0);
		setup.goFace = new GameObject("Face");
		setup.goFace.transform.position = new Vector3(5, 5, 5);
		Host.Frame();
		Assert.Equal(setup.locFace.transform, setup.goFace.transform.parent);
		Assert.Equal(new Vector3(1, 2, 0), setup.goFace.transform.position);

		// With no goFace set, the error names the object (dolph).
		new GameObject("dolph").AddComponent<CharacterSetup>().locFace = new GameObject("HeadLocator");
		Host.Frame();
		Assert.Contains("Error: Not able to find any Facial Animation mesh for the dolph character;", Debug.logs);
	}
}
