/*
 * Owns the single Direct3D device used by the plugin and renders into an additional swap chain
 * sized to a target control. The constructor registers the instance as the singleton that meshes
 * and textures take their device from. It also creates the device from a fallback list and sets a
 * pixel-space orthographic projection. DoRender builds the swap chain and its back buffer lazily,
 * sets the render states on every draw, runs the caller's drawing callback inside a scene and
 * presents to the target. Reset drops the swap chain so the next DoRender rebuilds it at the
 * current client size, and Dispose releases everything and clears the singleton.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

namespace vttImportMorph
{
	/// <summary>
	/// Pairs a device type with creation flags for one device-creation attempt.
	/// </summary>
	struct DeviceInfo
	{
		public readonly DeviceType	Type;
		public readonly CreateFlags	Flags;

		public DeviceInfo(DeviceType eInType, CreateFlags eInFlags)
		{
			Type = eInType;
			Flags = eInFlags;
		}
	}


	/// <summary>
	/// Direct3Dを制御するクラス
	/// singleton
	/// </summary>
	class dx_control : IDisposable
	{
		/// <summary>
		/// _params holds the presentation settings chosen in Init. They are reused for device
		/// resets and serve as the template for the swap chain.
		/// </summary>
		PresentParameters	_params;
		SwapChain			_swapChain;

		static dx_control		_instance;

        public static dx_control Instance
        {
            get { return _instance; }
            private set { _instance = value; }
        }

        Surface	_targetSurface;

        internal Surface TargetSurface
        {
            get { return _targetSurface; }
            private set { _targetSurface = value; }
        }

        Device	_device;

        internal Device Device
        {
            get { return _device; }
            private set { _device = value; }
        }

        Control	_target;

        internal Control Target
        {
            get { return _target; }
            private set { _target = value; }
        }


		#region Initialize
        /// <summary>
		/// 初期化
		/// </summary>
		private Device Init(Control inTarget, bool bIsMovie)
		{
            // Both branches use a windowed setup with a single back buffer and no depth buffer.
            // The movie variant also requests a lockable X8R8G8B8 back buffer, while the other
            // leaves the format Unknown so the display's format is used.
            if (bIsMovie)
            {
                _params.Windowed = true;
                _params.PresentFlag = PresentFlag.LockableBackBuffer;
                _params.BackBufferCount = 1;
                _params.BackBufferFormat = Format.X8R8G8B8;
                _params.SwapEffect = SwapEffect.Discard;
                _params.EnableAutoDepthStencil = false;
                _params.AutoDepthStencilFormat = DepthFormat.D16;
                _params.PresentationInterval = PresentInterval.One;
            }
            else
            {
                _params.Windowed = true;
                _params.PresentFlag = PresentFlag.None;
                _params.BackBufferCount = 1;
                _params.BackBufferFormat = Format.Unknown;
                _params.SwapEffect = SwapEffect.Discard;
                _params.EnableAutoDepthStencil = false;
                _params.AutoDepthStencilFormat = DepthFormat.D16;
                _params.PresentationInterval = PresentInterval.One;
            }

			// Attempts run in order: hardware vertex processing, then software vertex processing,
			// then the reference rasterizer. The first success ends the loop, and each failure is
			// only traced.
			DeviceInfo[]	list = new DeviceInfo[]
				{
					new DeviceInfo(DeviceType.Hardware, CreateFlags.HardwareVertexProcessing),
					new DeviceInfo(DeviceType.Hardware, CreateFlags.SoftwareVertexProcessing),
					new DeviceInfo(DeviceType.Reference, CreateFlags.SoftwareVertexProcessing)
				};
			foreach (DeviceInfo info in list)
			{
				try
				{
					Device = new Device(	0, info.Type, inTarget, 
											info.Flags, _params );

					break;
				}
				catch (DirectXException ex)
				{
					Trace.Write(ex.ErrorString + "\n");
				}
			}
			// If every attempt failed, the user is shown an error and null is returned.
			if (Device == null)
			{
				MessageBox.Show("デバイスの作成に失敗しました", "エラー",
								MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return null;
			}

			// Left 0, right width, bottom height and top 0 map one unit to one pixel, with the
			// origin at the top-left and y growing downwards; z must stay within 0 to 10.
			Device.Transform.Projection = Matrix.OrthoOffCenterLH(
                0,inTarget.ClientSize.Width, 
                inTarget.ClientSize.Height,0,
                0,10
                );
            
            // The eye sits at the origin looking along +z with y up, which leaves coordinates
            // unchanged.
            Device.Transform.View = Matrix.LookAtLH(
				new Vector3(0.0f, 0.0f, 0.0f), 
				new Vector3(0.0f, 0.0f, 1.0f), 
				new Vector3(0.0f, 1.0f, 0.0f)
				);

			Device.RenderState.Lighting = false;

			// Size changes are handled by Resize instead, which drops the swap chain so DoRender
			// rebuilds it.
			Device.DeviceResizing += new System.ComponentModel.CancelEventHandler(inDevice_DeviceResizing);

			return Device;
		}

		/// <summary>
		/// デバイスの再設定を無効化
		/// 無意味な表示を停止し、パフォーマンス向上を図る
		/// </summary>
        static void inDevice_DeviceResizing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
        }
		#endregion

		#region Member
		/// <summary>
		/// Called when Present reports a lost device. While the device is lost it only waits 20 ms;
		/// once it can be reset, it is reset with the stored _params. Any other failure code trips
		/// the assertion.
		/// </summary>
		private void DeviceReset()
        {
            Device inDev = Device;

            int hr;
            bool bCheckLevel = inDev.CheckCooperativeLevel(out hr);
            if (bCheckLevel == false)
            {
                ResultCode rc = (ResultCode)hr;
                switch (rc)
                {
                    case ResultCode.DeviceLost:
                        // デバイスがリセットできるようになるまで待機
                        System.Threading.Thread.Sleep(20);
                        break;
                    case ResultCode.DeviceNotReset:
                        // デバイスのリセットを行う
                        inDev.Reset(new PresentParameters[] { _params });
                        break;
                    default:
                        Debug.Assert(false);
                        break;
                }
            }
        }
		#endregion

		#region Constructor/Destructor
		/// <summary>
		/// 初期化
		/// </summary>
		public dx_control(Control target, bool bIsMovie)
		{
			// Only one instance may exist at a time; Dispose clears Instance so a new one can be
			// made.
			Debug.Assert(Instance == null);
			Instance = this;

			_params = new PresentParameters();
			Init(target,bIsMovie);

			Target = target;
			// Forms report a finished drag-resize through ResizeEnd, while other controls rely on
			// callers invoking Resize.
			if(target is Form)
			{
				((Form)target).ResizeEnd += new EventHandler(inTarget_ResizeEnd);
			}
		}

		/// <summary>
		/// Drops the swap chain so DoRender rebuilds it at the new size, resizes a non-form target
		/// to match, and resets the projection so one unit still equals one pixel. For example,
		/// 640x480 maps x from 0 to 640 and y from 0 to 480, top to bottom.
		/// </summary>
		internal void Resize(Size size)
		{
			Reset();
			if (!(Target is Form))
			{
                Target.ClientSize = size;
			}

            Device.Transform.Projection = Matrix.OrthoOffCenterLH(
                0, size.Width,
                size.Height, 0,
                0, 10
                );
        }

		/// <summary>
		/// ターゲットサイズが変更された際に呼ばれる
		/// </summary>
		private void inTarget_ResizeEnd(object sender, EventArgs e)
		{
            Resize(Target.ClientSize);
		}

		/// <summary>
		/// Disposes the back buffer surface before its swap chain and nulls both, which makes
		/// DoRender create them again.
		/// </summary>
		internal void Reset()
		{
			if(TargetSurface != null)
			{
				TargetSurface.Dispose();
				TargetSurface = null;
			}
			if(_swapChain != null)
			{
				_swapChain.Dispose();
				_swapChain = null;
			}
		}
		#endregion
		#region Render
		internal delegate void DoRenderFunc();

		/// <summary>
		/// iArgb is the packed clear colour; for example, 0 clears to black with zero alpha. The
		/// device's current render target is saved and restored afterwards, so the callback draws
		/// only onto the swap chain's back buffer.
		/// </summary>
		internal void DoRender(int iArgb, DoRenderFunc inFunc)
		{
            Device inDev = Device;

            // The back buffer takes the target's client size at the moment the swap chain is
            // created.
            if (_swapChain == null)
            {
                PresentParameters sc = new PresentParameters(_params);

                sc.BackBufferWidth = Target.ClientSize.Width;
                sc.BackBufferHeight = Target.ClientSize.Height;

                _swapChain = new SwapChain(inDev, sc);
            }

            if (TargetSurface == null)
            {
                TargetSurface = _swapChain.GetBackBuffer(0, BackBufferType.Mono);
            }
            Surface pSurface = inDev.GetRenderTarget(0);

            inDev.SetRenderTarget(0, TargetSurface);
            inDev.Clear(ClearFlags.Target,
                        System.Drawing.Color.FromArgb(iArgb),
                        1.0f, 0);

            inDev.BeginScene();
            RenderStateManager rsm = inDev.RenderState;
            // Lighting is on, with every light disabled below and a white global ambient. Each
            // vertex therefore takes its colour from the material ambient, which dx_meshBase.Draw
            // sets to the requested colour.
            rsm.Lighting = true;
            // Alpha blending gives result = source*alpha + destination*(1-alpha).
            rsm.AlphaBlendEnable = true;
            rsm.AlphaBlendOperation = BlendOperation.Add;
            rsm.SourceBlend = Blend.SourceAlpha;
            rsm.DestinationBlend = Blend.InvSourceAlpha;
            rsm.SpecularEnable = false;
            rsm.AmbientMaterialSource = ColorSource.Material;
            rsm.DiffuseMaterialSource = ColorSource.Material;
            rsm.EmissiveMaterialSource = ColorSource.Material;
            rsm.ColorVertex = false;
            rsm.Ambient = Color.White;
            rsm.CullMode = Cull.None;

            TextureStateManager tsm = inDev.TextureState[0];
            // Stage 0 alpha is the texture alpha multiplied by the diffuse alpha.
            tsm.AlphaArgument1 = TextureArgument.TextureColor;
            tsm.AlphaArgument2 = TextureArgument.Diffuse;
            tsm.AlphaOperation = TextureOperation.Modulate;
            tsm.TextureTransform = TextureTransform.Count2;  //適用していない
            tsm.TextureCoordinateIndex = 0;

            SamplerStateManager ssm = inDev.SamplerState[0];
            // Clamp addressing stops edge texels from wrapping to the opposite side.
            ssm.AddressU = TextureAddress.Clamp;
            ssm.AddressV = TextureAddress.Clamp;
            ssm.MinFilter = TextureFilter.Linear;
            ssm.MagFilter = TextureFilter.Linear;

            //マルチテクスチャ
            tsm = inDev.TextureState[1];
            // Stage 1 arguments pair its texture with the diffuse colour, and its operations keep
            // whatever the device already has.
            tsm.AlphaArgument1 = TextureArgument.TextureColor;
            tsm.AlphaArgument2 = TextureArgument.Diffuse;
            tsm.ColorArgument1 = TextureArgument.TextureColor;
            tsm.ColorArgument2 = TextureArgument.Diffuse;

            ssm = inDev.SamplerState[1];
            ssm.AddressU = TextureAddress.Clamp;
            ssm.AddressV = TextureAddress.Clamp;
            ssm.MinFilter = TextureFilter.Linear;
            ssm.MagFilter = TextureFilter.Linear;

            //ライトは使用しない
            foreach (Light li in inDev.Lights)
            {
                li.Enabled = false;
            }

            // inFunc runs between BeginScene and EndScene, with the swap chain back buffer as the
            // target.
            inFunc();

            inDev.EndScene();
            // A lost device during Present is handled by DeviceReset instead of propagating.
            try
            {
                if (_swapChain != null)
                {
                    _swapChain.Present(Target);
                }
            }
            catch (DeviceLostException) { DeviceReset(); }

            inDev.SetRenderTarget(0, pSurface);
            // The surface from GetRenderTarget is disposed after it is restored, which releases
            // this method's reference.
            pSurface.Dispose();
        }
		#endregion
		#region IDisposable Members
		/// <summary>
		/// Releasing the device and clearing Instance lets a later dx_control be constructed.
		/// </summary>
		public void Dispose()
		{
			Reset();
			Device.Dispose();
			Instance = null;
		}
		#endregion
	}
}
