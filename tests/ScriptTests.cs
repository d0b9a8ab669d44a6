/*
 * These tests build single objects by hand on a reset engine, with no scene. They check how
 * ScreenAutoScale sets UIRoot.manualHeight for several screen shapes, along with the error it logs
 * when there is no root, and how far SpinLocal turns in one half-second step, with and without a
 * Rigidbody.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is global, as Unity's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests {
	/// <summary>
	/// A reset before each build keeps objects from the earlier case from carrying over.
	/// </summary>
	static UIRoot Scaled(int width, int height) {
		Engine.Reset(width, height);
		GameObject root = new GameObject("UI Root");
		UIRoot uiRoot = root.AddComponent<UIRoot>();
		root.AddComponent<ScreenAutoScale>();
		return uiRoot;
	}

	[Fact]
	public void ScreenAutoScaleSetsTheHeightFromTheScreensShape() {
		Assert.Equal(960, Scaled(640, 960).manualHeight);
		Assert.Equal(1136, Scaled(640, 1136).manualHeight);
		Assert.Equal(720, Scaled(1200, 900).manualHeight);
		Assert.Equal(640, Scaled(1136, 640).manualHeight);

		StringWriter output = new StringWriter();
		Console.SetOut(output);
		new GameObject("Bare").AddComponent<ScreenAutoScale>();
		// An object with no UIRoot makes the script log this error rather than set any height.
		Assert.Contains("Error: Line 22 ---< ScreenAutoScale.cs| Bare >--- | mRoot == null!", output.ToString());
	}

	static Quaternion Spin(bool isSpin, bool withRigidbody) {
		Engine.Reset(640, 960);
		GameObject o = new GameObject("spinner");
		if (withRigidbody) o.AddComponent<Rigidbody>();
		SpinLocal spin = o.AddComponent<SpinLocal>();
		spin.isSpin = isSpin;
		spin.rotationsPerSecond = new Vector3(0, 0, 0.5f);
		// One step runs Start and then Update once, with a deltaTime of 0.5.
		Engine.Step(0.5f);
		return withRigidbody ? o.GetComponent<Rigidbody>().rotation : o.transform.localRotation;
	}

	[Fact]
	public void SpinLocalTurnsByRotationsPerSecond() {
		// half a turn a second for half a second: a quarter turn about z
		Quaternion quarter = new Quaternion(0, 0, (float)Math.Sqrt(0.5), (float)Math.Sqrt(0.5));
		Assert.Equal(quarter.z, Spin(true, false).z, 4);
		Assert.Equal(quarter.w, Spin(true, true).w, 4);
		// With isSpin off, the rotation stays at identity whichever of the two it is applied to.
		Assert.Equal(new Quaternion(0, 0, 0, 1), Spin(false, false));
		Assert.Equal(new Quaternion(0, 0, 0, 1), Spin(false, true));
	}
}
