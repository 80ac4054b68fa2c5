// Stand-in for the Unity engine and its renderer, with only what MainScript calls: it prints instead of drawing.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour
	{
		public void SendMessage(string methodName)
		{
			// A name with no matching method throws here, whereas Unity's SendMessage with its
			// default options logs an error instead.
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
		}
	}

	public enum TextureFormat { ARGB4444 }

	public enum MeshTopology { Points }

	public class GraphicsData
	{
		protected string size;
		protected byte[] data;

		public override string ToString()
		{
			return data == null ? size : size + " sum " + data.Sum(b => (long)b);
		}
	}

	public class Texture2D : GraphicsData
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			size = $"{width}x{height} {format}";
		}

		public void LoadRawTextureData(byte[] data)
		{
			this.data = (byte[])data.Clone();
		}

		public void Apply()
		{
		}
	}

	public class ComputeBuffer : GraphicsData
	{
		public ComputeBuffer(int count, int stride)
		{
			size = $"{count}x{stride}";
		}

		public void SetData(byte[] data)
		{
			this.data = (byte[])data.Clone();
		}

		public void Release()
		{
			data = null;
		}
	}

	public class Material
	{
		public void SetTexture(string name, Texture2D value)
		{
			Print(name, value);
		}

		public void SetFloat(string name, float value)
		{
			Print(name, value);
		}

		public void SetBuffer(string name, ComputeBuffer value)
		{
			Print(name, value);
		}

		public bool SetPass(int pass)
		{
			return true;
		}

		static void Print(string name, object value)
		{
			Console.WriteLine($"{name}: {value}".TrimEnd());
		}
	}

	public static class Graphics
	{
		public static void DrawProcedural(MeshTopology topology, int vertexCount, int instanceCount)
		{
			Console.WriteLine($"DrawProcedural: {topology} {vertexCount} {instanceCount}");
		}
	}
}
