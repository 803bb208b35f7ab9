// Managed DirectX 1.1 (Microsoft.DirectX.Direct3D) の代用品。
// 描画装置は作れたことにし、状態は受け取るだけで何も描画しない。
// 頂点バッファは頂点型の配列を持ち、Lock は毎回同じ配列を返す (書き込みが残る)。
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    public enum VertexFormats { None = 0, Position = 0x002, Texture1 = 0x100, Texture2 = 0x200 }
    public enum DeclarationType { Float2 = 1, Float3 = 2, Unused = 17 }
    public enum DeclarationMethod { Default = 0 }
    public enum DeclarationUsage { Position = 0, TextureCoordinate = 5 }
    public enum Usage { None = 0 }
    public enum Pool { Managed = 1 }
    public enum LockFlags { None = 0 }
    public enum DeviceType { Hardware = 1, Reference = 2 }
    public enum CreateFlags { SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }
    public enum PresentFlag { None = 0, LockableBackBuffer = 1 }
    public enum Format { Unknown = 0, X8R8G8B8 = 22 }
    public enum SwapEffect { Discard = 1 }
    public enum DepthFormat { D16 = 80 }
    public enum PresentInterval { One = 1 }
    public enum BackBufferType { Mono = 0 }
    public enum ResultCode { DeviceLost = -2005530520, DeviceNotReset = -2005530519 }
    public enum ClearFlags { Target = 1 }
    public enum BlendOperation { Add = 1 }
    public enum Blend { SourceAlpha = 5, InvSourceAlpha = 6 }
    public enum ColorSource { Material = 0 }
    public enum Cull { None = 1 }
    public enum TextureArgument { Diffuse = 0, TextureColor = 2 }
    public enum TextureOperation { Modulate = 4 }
    public enum TextureTransform { Count2 = 2 }
    public enum TextureAddress { Clamp = 3 }
    public enum TextureFilter { Linear = 2 }
    public enum PrimitiveType { LineList = 2, TriangleList = 4 }

    public class DeviceLostException : DirectXException { }

    public struct VertexElement
    {
        public short Stream, Offset;
        public DeclarationType DeclarationType;
        public DeclarationMethod DeclarationMethod;
        public DeclarationUsage DeclarationUsage;
        public byte UsageIndex;

        public VertexElement(short stream, short offset, DeclarationType declType, DeclarationMethod declMethod, DeclarationUsage declUsage, byte usageIndex)
        {
            Stream = stream; Offset = offset; DeclarationType = declType;
            DeclarationMethod = declMethod; DeclarationUsage = declUsage; UsageIndex = usageIndex;
        }

        public static readonly VertexElement VertexDeclarationEnd = new VertexElement(0xff, 0, DeclarationType.Unused, 0, 0, 0);
    }

    public class VertexDeclaration : IDisposable
    {
        public VertexDeclaration(Device device, VertexElement[] elements) { }
        public void Dispose() { }
    }

    public struct Material
    {
        public Color Diffuse { get; set; }
        public Color Ambient { get; set; }
    }

    public class Light
    {
        public bool Enabled { get; set; }
    }

    public class VertexBuffer : IDisposable
    {
        readonly Array _data;

        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool)
        {
            _data = Array.CreateInstance(typeVertexType, numVerts);
        }

        /// <summary>
        /// offsetToLock and flags are ignored and the whole array comes back, where Managed DirectX
        /// locks the buffer from that offset.
        /// </summary>
        public Array Lock(int offsetToLock, LockFlags flags) { return _data; }
        public void Unlock() { }
        public void Dispose() { }
    }

    public class IndexBuffer : IDisposable
    {
        public IndexBuffer(Device device, int sizeOfBufferInBytes, Usage usage, Pool pool, bool sixteenBitIndices) { }
        /// <summary>
        /// SetData drops the data, so the buffer holds no indices; Managed DirectX copies it into
        /// the buffer.
        /// </summary>
        public void SetData(object data, int lockAtOffset, LockFlags flags) { }
        public void Dispose() { }
    }

    public class Texture : IDisposable
    {
        public Texture(Device device, Bitmap image, Usage usage, Pool pool) { }
        public void Dispose() { }
    }

    public class Surface : IDisposable
    {
        public void Dispose() { }
    }

    public class PresentParameters
    {
        public bool Windowed { get; set; }
        public PresentFlag PresentFlag { get; set; }
        public int BackBufferCount { get; set; }
        public Format BackBufferFormat { get; set; }
        public SwapEffect SwapEffect { get; set; }
        public bool EnableAutoDepthStencil { get; set; }
        public DepthFormat AutoDepthStencilFormat { get; set; }
        public PresentInterval PresentationInterval { get; set; }
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }

        public PresentParameters() { }
        public PresentParameters(PresentParameters original)
        {
            Windowed = original.Windowed; PresentFlag = original.PresentFlag;
            BackBufferCount = original.BackBufferCount; BackBufferFormat = original.BackBufferFormat;
            SwapEffect = original.SwapEffect; EnableAutoDepthStencil = original.EnableAutoDepthStencil;
            AutoDepthStencilFormat = original.AutoDepthStencilFormat; PresentationInterval = original.PresentationInterval;
            BackBufferWidth = original.BackBufferWidth; BackBufferHeight = original.BackBufferHeight;
        }
    }

    public class SwapChain : IDisposable
    {
        public SwapChain(Device device, PresentParameters presentationParameters) { }
        public Surface GetBackBuffer(int backBuffer, BackBufferType type) { return new Surface(); }
        public void Present(Control overrideWindow) { }
        public void Dispose() { }
    }

    public class Transforms
    {
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public Matrix Texture0 { get; set; }
    }

    public class RenderStateManager
    {
        public bool Lighting { get; set; }
        public bool AlphaBlendEnable { get; set; }
        public BlendOperation AlphaBlendOperation { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
        public bool SpecularEnable { get; set; }
        public ColorSource AmbientMaterialSource { get; set; }
        public ColorSource DiffuseMaterialSource { get; set; }
        public ColorSource EmissiveMaterialSource { get; set; }
        public bool ColorVertex { get; set; }
        public Color Ambient { get; set; }
        public Cull CullMode { get; set; }
    }

    public class TextureStateManager
    {
        public TextureArgument AlphaArgument1 { get; set; }
        public TextureArgument AlphaArgument2 { get; set; }
        public TextureOperation AlphaOperation { get; set; }
        public TextureArgument ColorArgument1 { get; set; }
        public TextureArgument ColorArgument2 { get; set; }
        public TextureTransform TextureTransform { get; set; }
        public int TextureCoordinateIndex { get; set; }
    }

    public class SamplerStateManager
    {
        public TextureAddress AddressU { get; set; }
        public TextureAddress AddressV { get; set; }
        public TextureFilter MinFilter { get; set; }
        public TextureFilter MagFilter { get; set; }
    }

    // 描画装置: 状態を受け取るだけで何も描かない
    public class Device : IDisposable
    {
        /// <summary>
        /// This stub never raises DeviceResizing; in Managed DirectX the device raises it when its
        /// render window is resized, so a handler here never runs.
        /// </summary>
        public event CancelEventHandler DeviceResizing;

        public Transforms Transform { get; } = new Transforms();
        public RenderStateManager RenderState { get; } = new RenderStateManager();
        /// <summary>
        /// Only stages 0 and 1 exist in these arrays and a higher index throws
        /// IndexOutOfRangeException, while Direct3D 9 offers eight texture stages and sixteen
        /// samplers.
        /// </summary>
        public TextureStateManager[] TextureState { get; } = { new TextureStateManager(), new TextureStateManager() };
        public SamplerStateManager[] SamplerState { get; } = { new SamplerStateManager(), new SamplerStateManager() };
        public Light[] Lights { get; } = { new Light() };
        public Material Material { get; set; }
        public VertexFormats VertexFormat { get; set; }
        public IndexBuffer Indices { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }

        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters) { }

        /// <summary>
        /// Always reports a usable device with result 0, so a caller's DeviceLost and
        /// DeviceNotReset paths never run; Managed DirectX returns false with one of those codes
        /// once the device is lost.
        /// </summary>
        public bool CheckCooperativeLevel(out int result) { result = 0; return true; }
        public void Reset(params PresentParameters[] presentationParameters) { }
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil) { }
        public void BeginScene() { }
        public void EndScene() { }
        public Surface GetRenderTarget(int renderTargetIndex) { return new Surface(); }
        public void SetRenderTarget(int renderTargetIndex, Surface renderTarget) { }
        public void SetTexture(int stage, Texture texture) { }
        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes) { }
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primCount) { }
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount) { }
        public void Dispose() { }
    }
}
