/*
 * Batches 2D line segments into a managed Direct3D vertex buffer and draws them as a line list,
 * with one material colour and one world matrix. Begin locks the buffer and stores the colour and
 * matrix. Each Register writes one segment's two vertices through the derived SubRegister, and End
 * unlocks and draws whatever was registered. When the buffer fills mid-batch it is drawn and
 * restarted with the same settings, so any number of lines may be registered between Begin and
 * End. dx_lines fills only the x and y of each IGLV_P vertex.
 */
using System;


using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using System.Drawing;

namespace vttImportMorph
{
    public abstract class dx_linesBase<T> : IDisposable where T : struct, IVartexForm
    {
        VertexDeclaration           _decl;
        VertexFormats               _format;
        Material                    _material;
        protected internal T[]      _vertex;
        VertexBuffer                _vertexBuffer;
        int                         _vertexCount;
        int                         _primCount;

        public Matrix LocalMatrix { get; private set; }
        public Color LocalColor { get; private set; }

        /// <summary>
        /// Reads the format and elements from a default T. dx_control's device must already exist.
        /// </summary>
        public dx_linesBase( int iVertexCount)
        {
            Device dev = dx_control.Instance.Device;

            VertexElement[] elem;
            {
                T t = new T();
                elem = t.Elem;
                _format = t.Format;
            }

            _decl = new VertexDeclaration(dev, elem);
            // Segments use two vertices each, so an odd count leaves one vertex unused.
            _vertexCount = iVertexCount;
            _vertexBuffer = new VertexBuffer(typeof(T), iVertexCount, dev, Usage.None, _format, Pool.Managed);
        }

        public void Begin( Matrix m, Color color)
        {
            LocalColor = color;
            LocalMatrix = m;
            _vertex = (T[])_vertexBuffer.Lock(0, LockFlags.None);
            _primCount = 0;
        }

        public void End()
        {
            _vertexBuffer.Unlock();
            // An empty batch is unlocked without drawing.
            if (_primCount > 0)
            {
                Draw(LocalMatrix, LocalColor, Matrix.Identity);
                _primCount = 0;
            }
        }

        // 矩形として登録
        public void Register(Rectangle rect)
        {
            Register(new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top));
            Register(new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom));
            Register(new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom));
            Register(new PointF(rect.Left, rect.Bottom), new PointF(rect.Left, rect.Top));
        }

        // 線を登録
        public void Register(PointF p1, PointF p2)
        {
            // 2点登録
            SubRegister(_primCount * 2, p1, p2);
            _primCount++;

            // バーテックスが埋まったら描画してから再開
            if (_vertexCount / 2 == _primCount)
            {
                End();
                // Relocks with the stored colour and matrix, so the caller's batch continues
                // seamlessly.
                Begin(LocalMatrix, LocalColor);
            }
        }

        protected internal abstract void SubRegister(int id, PointF p1, PointF p2);

        private void Draw(Matrix m, Color color, Matrix mUV)
        {
            Device dev = dx_control.Instance.Device;

            dev.Transform.World = m;

            dev.SetTexture(0, null);
            dev.Transform.Texture0 = mUV;

            _material.Diffuse = color;
            _material.Ambient = color;
            dev.Material = _material;

            dev.SetStreamSource(0, _vertexBuffer, 0);
            dev.VertexFormat = _format;
            if (_decl != null)
            {
                dev.VertexDeclaration = _decl;
            }

            dev.DrawPrimitives(PrimitiveType.LineList, 0, _primCount);
        }

        /// <summary>
        /// Frees the buffer and declaration; Begin must not be called afterwards.
        /// </summary>
        public void Dispose()
        {
            _vertexBuffer.Dispose();
            _decl.Dispose();
        }
    }


    public class dx_lines : dx_linesBase<IGLV_P>
    {
        public dx_lines(int vartexNum)
            : base(vartexNum)
        {

        }

        protected internal override void SubRegister(int id, PointF p1, PointF p2)
        {
            _vertex[id].x = p1.X;
            _vertex[id].y = p1.Y;
            _vertex[id + 1].x = p2.X;
            _vertex[id + 1].y = p2.Y;
        }
    }

}
