// The start: plays Unity's part and no more. Each pair of raw frames given, depth and body index,
// is one frame; with none, one frame with no sensor.
using System.IO;
using UnityEngine;
using Windows.Kinect;

public static class Example
{
	public static void Main(string[] args)
	{
		KinectSensor.Attached = args.Length > 0;
		var script = new MainScript { MainTexture = new Texture2D(640, 480, TextureFormat.ARGB4444, false), ShaderMaterial = new Material() };
		script.SendMessage("Start");
		for (int i = 0; i == 0 || i < args.Length; i += 2)
		{
			if (i < args.Length)
			{
				DepthFrameReader.Data = File.ReadAllBytes(args[i]);
				BodyIndexFrameReader.Data = File.ReadAllBytes(args[i + 1]);
			}
			script.SendMessage("Update");
			script.SendMessage("OnRenderObject");
		}
		script.SendMessage("OnApplicationQuit");
	}
}
