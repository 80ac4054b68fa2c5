/*
 * Reads Kinect depth and body-index frames every frame and hands them to a material that draws one
 * point per depth pixel. Start opens the default sensor and its two readers, then sizes a texture,
 * two byte arrays and a compute buffer from the frame descriptions. Update copies the newest
 * frames into them, and OnRenderObject binds them with the photo and the depth size before
 * drawing. OnApplicationQuit releases everything. When no sensor is found, the readers stay null
 * and Update returns at once.
 */
using UnityEngine;
using Windows.Kinect;
using System.Runtime.InteropServices;


public class MainScript : MonoBehaviour
{

	private KinectSensor sensor;          // 深度センサを保持します

	// リーダーと深度データ配列
	private DepthFrameReader depthreader;
	private BodyIndexFrameReader bodyreader;
	private byte[] depthdata;
	private byte[] bodydata;

	public Texture2D MainTexture;           //表示する背景の写真
	public Texture2D MainBumpTexture;
	public Texture2D MainNormalTexture;
	public Material ShaderMaterial;         // シェーダーのマテリアル

	private ComputeBuffer bodyIndexBuffer;  // シェーダーに直接送るバッファ

	public int DepthWidth {get; private set;}       // 深度センサのピクセル幅
	public int DepthHeight { get; private set; }    // 深度センサのピクセル高
	public int BodyWidth { get; private set; }      // 深度センサのピクセル幅
	public int BodyHeight { get; private set; }     // 深度センサのピクセル高
	public Texture2D DepthTexture{get; private set;}	// 深度データの入ったグレースケール



	void Start()
	{
		// センサにアクセスする
		sensor = KinectSensor.GetDefault ();

		// Every reader, array and buffer is created only inside this branch.
		if (sensor != null)
		{

			// 深度、BodyFrameの Reder を開く
			depthreader = sensor.DepthFrameSource.OpenReader ();
			bodyreader = sensor.BodyIndexFrameSource.OpenReader ();

			// Kinectの持つ深度カメラの解像度（depthWidth, depthHeight）を取得
			// 今回は 512x424
			var depthFrameDesc = sensor.DepthFrameSource.FrameDescription;
			var bodyFrameDesc = sensor.BodyIndexFrameSource.FrameDescription;

			DepthWidth = depthFrameDesc.Width;              // 512
			DepthHeight = depthFrameDesc.Height;            // 424
			BodyWidth = bodyFrameDesc.Width;                // 512
			BodyHeight = bodyFrameDesc.Height;              // 424

			// ARGB4444 stores 2 bytes per pixel, so the raw depth bytes can be loaded into it
			// without conversion when a depth pixel is also 2 bytes.
			DepthTexture = new Texture2D (DepthWidth, DepthHeight, TextureFormat.ARGB4444, false);

			// 画像データの配列を作る
			depthdata = new byte[sensor.DepthFrameSource.FrameDescription.LengthInPixels * sensor.DepthFrameSource.FrameDescription.BytesPerPixel];
			bodydata = new byte[sensor.BodyIndexFrameSource.FrameDescription.LengthInPixels * sensor.BodyIndexFrameSource.FrameDescription.BytesPerPixel];
			// BodyIndexを4バイトずつそのまま送るバッファ
			bodyIndexBuffer = new ComputeBuffer (bodydata.Length / 4, 4);

			// センサの通信を開始する
			if (!sensor.IsOpen)
				sensor.Open ();
		}
	}

	void Update()
	{
		// センサーが無いときは何もしない
		if (depthreader == null)
			return;

		// 最新の深度フレームをテクスチャに入れる
		var depthFrame = depthreader.AcquireLatestFrame ();
		if (depthFrame != null)
		{
			// The array is pinned so the garbage collector cannot move it while the native copy
			// writes to its address. The handle is freed right after the copy.
			var handle = GCHandle.Alloc (depthdata, GCHandleType.Pinned);
			depthFrame.CopyFrameDataToIntPtr (handle.AddrOfPinnedObject (), (uint)depthdata.Length);
			handle.Free ();
			depthFrame.Dispose ();
			DepthTexture.LoadRawTextureData (depthdata);
			DepthTexture.Apply ();
		}

		// 最新のBodyIndexフレームをバッファに入れる
		var bodyFrame = bodyreader.AcquireLatestFrame ();
		if (bodyFrame != null)
		{
			bodyFrame.CopyFrameDataToArray (bodydata);
			bodyFrame.Dispose ();
			bodyIndexBuffer.SetData (bodydata);
		}
	}

	void OnRenderObject()
	{

		ShaderMaterial.SetTexture ("_MainTex", MainTexture);             // シェーダーに写真を送る
		ShaderMaterial.SetTexture("_DepthTex", DepthTexture);           // 画像処理済みの画像データを送る
		ShaderMaterial.SetFloat("_DepthImageWidth", DepthWidth);          // 深度の画像の大きさを送る
		ShaderMaterial.SetFloat("_DepthImageHeight", DepthHeight);

		// BodyIndexBufferのセット
		ShaderMaterial.SetBuffer ("_BodyIndexBuffer", bodyIndexBuffer);
			

		ShaderMaterial.SetPass(0);                                      // シェーダーを動かして画像を作る
		// Draws DepthWidth*DepthHeight points with no vertex buffer, for example 512*424 = 217088
		// points.
		Graphics.DrawProcedural(MeshTopology.Points, DepthWidth * DepthHeight, 1); // 1ピクセルの点を描画する



	}

	/// <summary>
	/// Disposes both readers, releases the GPU buffer, then closes the sensor. Each field is set to
	/// null after it is freed, so a later call skips it.
	/// </summary>
	void OnApplicationQuit()
	{
		if (depthreader != null)
		{
			depthreader.Dispose();
			depthreader = null;
		}

		if (bodyreader != null)
		{
			bodyreader.Dispose();
			bodyreader = null;
		}

		if (bodyIndexBuffer != null)
		{
			bodyIndexBuffer.Release();
			bodyIndexBuffer = null;
		}

		if (sensor != null)
		{
			if (sensor.IsOpen)
			{
				sensor.Close();
			}

			sensor = null;
		}
	}



}
