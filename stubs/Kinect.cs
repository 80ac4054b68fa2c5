// Stand-in for the Kinect v2 sensor, with only what MainScript calls: a reader's frame is what its Data holds.
using System;
using System.Runtime.InteropServices;

namespace Windows.Kinect
{
	public class KinectSensor
	{
		public static bool Attached = true;
		static readonly KinectSensor sensor = new KinectSensor();

		public static KinectSensor GetDefault()
		{
			return Attached ? sensor : null;
		}

		public FrameSource<DepthFrameReader> DepthFrameSource = new(2);
		public FrameSource<BodyIndexFrameReader> BodyIndexFrameSource = new(1);
		public bool IsOpen { get; private set; }

		public void Open()
		{
			IsOpen = true;
		}

		public void Close()
		{
			IsOpen = false;
		}
	}

	public class FrameDescription
	{
		public int Width = 512, Height = 424;
		public uint LengthInPixels = 512 * 424, BytesPerPixel;
	}

	public class FrameSource<T> where T : new()
	{
		public FrameDescription FrameDescription = new FrameDescription();

		public FrameSource(uint bytesPerPixel)
		{
			FrameDescription.BytesPerPixel = bytesPerPixel;
		}

		public T OpenReader()
		{
			return new T();
		}
	}

	// each kind of reader has its own Data
	public class FrameReader<T> where T : Frame, new()
	{
		public static byte[] Data;

		public T AcquireLatestFrame()
		{
			// Unlike the Kinect SDK, which returns null when no new frame has arrived since the
			// last call, this stub returns the same Data as a fresh frame on every call.
			return Data == null ? null : new T { data = Data };
		}

		public void Dispose()
		{
		}
	}

	public class DepthFrameReader : FrameReader<DepthFrame>
	{
	}

	public class BodyIndexFrameReader : FrameReader<BodyIndexFrame>
	{
	}

	public class Frame
	{
		internal byte[] data;

		public void Dispose()
		{
		}
	}

	public class DepthFrame : Frame
	{
		public void CopyFrameDataToIntPtr(IntPtr frameData, uint size)
		{
			Marshal.Copy(data, 0, frameData, (int)size);
		}
	}

	public class BodyIndexFrame : Frame
	{
		public void CopyFrameDataToArray(byte[] frameData)
		{
			data.CopyTo(frameData, 0);
		}
	}
}
