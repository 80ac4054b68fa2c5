/*
 * Drives MainScript through its Unity messages against the stub sensor and checks the lines the
 * stubs print. Send captures standard output for each batch of messages; one test feeds a full
 * frame and checks what reaches the shader, the other detaches the sensor.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Windows.Kinect;
using Xunit;

public class MainScriptTests
{
	static string Send(MainScript script, params string[] messages)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		foreach (var message in messages)
			script.SendMessage(message);
		return output.ToString();
	}

	[Fact]
	public void WithASensorEachFrameReachesTheShaderAndQuitClosesIt()
	{
		KinectSensor.Attached = true;
		var script = new MainScript { ShaderMaterial = new Material() };
		Send(script, "Start", "Update");
		Assert.True(KinectSensor.GetDefault().IsOpen);

		DepthFrameReader.Data = Enumerable.Range(0, 512 * 424 * 2).Select(i => (byte)i).ToArray();
		BodyIndexFrameReader.Data = Enumerable.Range(0, 512 * 424).Select(i => (byte)(i % 7)).ToArray();
		var output = Send(script, "Update", "OnRenderObject");
		// The depth bytes cycle 0–255 through 434176 bytes, which is 1696 cycles, so the expected
		// sum is 1696 × 32640 = 55357440.
		Assert.Contains("_DepthTex: 512x424 ARGB4444 sum 55357440\n", output);
		// The body indices cycle 0–6: 31012 full cycles sum to 651252, and the last four bytes add
		// 0+1+2+3 = 6. The 217088 bytes, read as 4-byte elements, make 54272.
		Assert.Contains("_BodyIndexBuffer: 54272x4 sum 651258\n", output);
		Assert.Contains("_DepthImageWidth: 512\n_DepthImageHeight: 424\n", output);
		Assert.Contains("DrawProcedural: Points 217088 1\n", output);

		Send(script, "OnApplicationQuit", "OnApplicationQuit");
		Assert.False(KinectSensor.GetDefault().IsOpen);
	}

	[Fact]
	public void WithNoSensorEveryMessageRunsAndTheShaderGetsNoDepthTexture()
	{
		KinectSensor.Attached = false;
		var output = Send(new MainScript { ShaderMaterial = new Material() }, "Start", "Update", "OnRenderObject", "OnApplicationQuit");
		Assert.Contains("_DepthTex:\n", output);
	}
}
