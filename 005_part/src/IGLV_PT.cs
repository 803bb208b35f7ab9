/*
 * Provides a second vertex layout with two texture coordinate sets, and a generic mesh that owns a
 * managed vertex buffer, an index buffer and a declaration built from the vertex type's own Format
 * and Elem. Callers lock the vertices with BeginEditVertex, write into _vertex, unlock with
 * EndEditVertex, upload 16-bit indices with SetIndex and then call Draw. Draw binds everything on
 * the device held by dx_control.Instance. dx_mesh adds position and UV setters, plus a one-call
 * textured quad draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using System.Runtime.InteropServices;

namespace vttImportMorph
{
    [StructLayout(LayoutKind.Sequential)]
    public struct IGLV_PT : IVartexForm
    {
        public float x, y, z;
        public float u, v;
        public float u1, v1;

        public VertexFormats Format
        {
            get { return VertexFormats.Position | VertexFormats.Texture2; }
        }

        /// <summary>
        /// Offsets 0, 12 and 20 match x,y,z, then u,v, then u1,v1 under sequential layout; the
        /// second coordinate set uses usage index 1.
        /// </summary>
        static VertexElement[] _elems = new VertexElement[] 
        {
             new VertexElement(0, 0,
				    						DeclarationType.Float3,
				    						DeclarationMethod.Default,
                                            DeclarationUsage.Position, 0),
						new VertexElement(0, 4*3,
                                      		DeclarationType.Float2,
                                      		DeclarationMethod.Default,
                                      		DeclarationUsage.TextureCoordinate, 0),
						new VertexElement(0, 4*5,
					  	                    DeclarationType.Float2,
					  	                    DeclarationMethod.Default,
					  	                    DeclarationUsage.TextureCoordinate, 1),
					
					  	 VertexElement.VertexDeclarationEnd
		};

        public VertexElement[] Elem
        {
            get { return _elems; }
        }
    }

    
    public class dx_meshBase<T> : IDisposable
        where T : struct, IVartexForm
    {
		VertexDeclaration	_decl;
		VertexFormats		_format;

        /// <summary>
        /// _vertex may be written only between BeginEditVertex and EndEditVertex.
        /// </summary>
        protected internal T[] _vertex;

        /// <summary>
        /// dx_mesh.SetPos uses _imageSize to scale positions into the second coordinate set.
        /// </summary>
        protected internal Size _imageSize;

        Material			_material;

		VertexBuffer		_vertexBuffer;
		IndexBuffer			_index;
		int					_vertexCount;
		int					_primCount;


        Texture _texture;

        internal Texture Texture
        {
            get { return _texture; }
            private set { _texture = value; }
        }

        /// <summary>
        /// dx_control.Instance must already exist, because the device is taken from it. A default T
        /// is created only to read its Format and Elem.
        /// </summary>
        public dx_meshBase(	int iVertexCount, int iIndexCount)
        {
			Device		pDevice = dx_control.Instance.Device;

			T vf = new T();
			_format = vf.Format;
			_decl = new VertexDeclaration(pDevice, vf.Elem);

			_vertexCount = iVertexCount;
			_vertexBuffer = new VertexBuffer(	typeof(T), iVertexCount,
												pDevice, 
												Usage.None, _format,
												Pool.Managed );
			
			// The size argument is in bytes, so iIndexCount 16-bit indices take iIndexCount*2
			// bytes.
			_index = new IndexBuffer(	pDevice, iIndexCount*2,
										Usage.None, Pool.Managed, true );
		}

        public void BeginEditVertex()
        {
            _vertex = (T[])_vertexBuffer.Lock(0, LockFlags.None);
        }

        public void EndEditVertex()
        {
            _vertexBuffer.Unlock();
        }

        public void UpdateTexture(Texture texture, Size size)
        {
            Texture = texture;
            _imageSize = size;
        }

        /// <summary>
        /// Copies the list into an array, uploads it at offset 0 and assumes a triangle list, so 6
        /// indices give 2 triangles. The list must fit the capacity given to the constructor.
        /// </summary>
        public void SetIndex(System.Collections.Generic.IList<short> id)
        {
			short[] pIndex = new short[id.Count];
			id.CopyTo(pIndex, 0);

			_index.SetData(pIndex, 0, LockFlags.None);
			_primCount = id.Count / 3;
		}

        /// <summary>
        /// Overrides the triangle count after upload, so callers can draw fewer triangles than the
        /// whole list holds.
        /// </summary>
        public void SetIndex(System.Collections.Generic.IList<short> id,int primCount)
        {
            SetIndex(id);
            _primCount = primCount;
        }

        /// <summary>
        /// mUV becomes the texture 0 transform, and the material's diffuse and ambient both become
        /// color. The draw covers all _vertexCount vertices and _primCount triangles from index 0,
        /// so SetIndex must have set _primCount first.
        /// </summary>
        public void Draw(Matrix m,Color color,Matrix mUV)
        {
			Device		pDevice = dx_control.Instance.Device;
            pDevice.Transform.World = m;

            pDevice.SetTexture(0,Texture);
            pDevice.Transform.Texture0 = mUV;

			_material.Diffuse = _material.Ambient = color;
			pDevice.Material = _material;

			pDevice.SetStreamSource(0, _vertexBuffer, 0);
            pDevice.VertexFormat = _format;
            pDevice.Indices = _index;
            // The declaration is set after the FVF, so the declaration is the one in effect for
            // the draw.
            if (_decl != null) { pDevice.VertexDeclaration = _decl; }
			pDevice.DrawIndexedPrimitives(	PrimitiveType.TriangleList, 0,
											0, _vertexCount, 0, _primCount );
		}

        public void Dispose()
        {
            _index.Dispose();
            _vertexBuffer.Dispose();
            _decl.Dispose();
        }
    }

    public class dx_mesh : dx_meshBase<IGLV_PT>
    {
        public dx_mesh(int iVertexCount, int iIndexCount) : base(iVertexCount, iIndexCount) { }

        /// <summary>
        /// u1 and v1 are the position divided by _imageSize, so UpdateTexture must set the size
        /// first. For example, a 200x100 image and point (50,25) give (0.25,0.25); a zero size
        /// makes them infinite or NaN.
        /// </summary>
        public void SetPos(int id, float x, float y)
        {
            _vertex[id].x = x;
            _vertex[id].y = y;
            _vertex[id].z = 0;
            
            _vertex[id].u1 = x/_imageSize.Width;
            _vertex[id].v1 = y/_imageSize.Height;
        }

        public void SetUV(int id, float u, float v)
        {
            _vertex[id].u = u;
            _vertex[id].v = v;
        }

        /// <summary>
        /// Overwrites vertices 0 to 3 and the index list with a w-by-h quad mapped to the full
        /// texture, so the mesh needs at least 4 vertices and 6 indices. It draws 2 triangles
        /// transformed by m.
        /// </summary>
        public void Draw(Texture tex, Size size, Matrix m, Color color)
        {
            UpdateTexture(tex, size);
            float w = size.Width;
            float h = size.Height;

            this.BeginEditVertex();

            SetPos(0, 0,0);
            SetPos(1, w,0);
            SetPos(2, w, h);
            SetPos(3, 0, h);

            SetUV(0, 0, 0);
            SetUV(1, 1, 0);
            SetUV(2, 1, 1);
            SetUV(3, 0, 1);

            this.EndEditVertex();
            this.SetIndex(new short[] { 0, 1, 2, 0, 2, 3});

            Draw(m, color,Matrix.Identity);
        }
    }
}
