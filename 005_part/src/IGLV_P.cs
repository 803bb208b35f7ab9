/*
 * Defines a vertex with a position and one texture coordinate, and a batcher that draws many
 * axis-aligned quads with it. dx_rect writes four corners and six indices per quad into the base
 * mesh's locked vertex buffer. It draws a full batch as soon as capacity is reached, and Flush
 * draws whatever remains. Register and Flush must be paired, because the buffer stays locked
 * between them.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using System.Runtime.InteropServices;

namespace vttImportMorph
{
    /// <summary>
    /// Sequential layout keeps x, y, z at byte offsets 0 to 11 and u, v at 12 to 19, which matches
    /// the offsets declared in _elems.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct IGLV_P : IVartexForm
    {
        public float x, y, z;
        public float u, v;

        public VertexFormats Format
        {
            get { return VertexFormats.Position | VertexFormats.Texture1; }
        }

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
					  	
					  	 VertexElement.VertexDeclarationEnd
		};

        public VertexElement[] Elem
        {
            get { return _elems; }
        }
    }

    public class dx_rect : dx_meshBase<IGLV_P>
    {
        /// <summary>
        /// _num counts the quads written into the current batch, and _bRec is true while the vertex
        /// buffer is locked for recording.
        /// </summary>
        int _num = 0;
        int _maxNum;

        short[] _idList;

        bool _bRec = false;

        Color _rectColor;

        public Color RectColor
        {
            get { return _rectColor; }
            set { _rectColor = value; }
        }

        /// <summary>
        /// Capacity is num quads at 4 vertices and 6 indices each, so 10 quads need 40 vertices and
        /// 60 indices. Indices are cast to short, so num*4 must stay within the short range.
        /// </summary>
        public dx_rect(int num) : base(num * 4, num * 6) 
        {
            _idList = new short[num*6];
            _maxNum = num;
            RectColor = Color.White;
        }

        public void Register(float cx, float cy, Size size)
        {
            if (!_bRec) 
            {
                BeginEditVertex();
                _bRec = true;
            }

            // u and v stay 0 for every corner, so the whole quad samples a single texture
            // coordinate; its tint is RectColor, passed to Draw.
            IGLV_P	vf;
		    vf.z = 0;
		    vf.u = 0;
		    vf.v = 0;

            float hw = size.Width * 0.5f;
            float hh = size.Height * 0.5f;

		    int i = _num * 4;

		    // Corners run clockwise from the top-left in y-down screen space. For cx=10, cy=20 and
		    // a 5x5 size they are (7.5,17.5), (12.5,17.5), (12.5,22.5) and (7.5,22.5).
		    vf.x = cx - hw;
		    vf.y = cy - hh;
		    _vertex[i] = vf;

		    vf.x = cx + hw;
		    _vertex[i + 1] = vf;

		    vf.y = cy + hh;
		    _vertex[i + 2] = vf;

		    vf.x = cx - hw;
		    _vertex[i + 3] = vf;

		    int num2 = _num * 6;

		    // The two triangles 0-1-2 and 0-2-3 cover the quad.
		    _idList[num2 + 0] = (short)(i + 0);
		    _idList[num2 + 1] = (short)(i + 1);
		    _idList[num2 + 2] = (short)(i + 2);
		    _idList[num2 + 3] = (short)(i + 0);
		    _idList[num2 + 4] = (short)(i + 2);
		    _idList[num2 + 5] = (short)(i + 3);

		    _num++;

		    // A full batch is unlocked and drawn with all num*2 triangles. It is then relocked, so
		    // recording continues without _bRec changing.
		    if (_num >= _maxNum) {
                EndEditVertex();
                SetIndex(_idList);

                Draw(Matrix.Identity, RectColor,Matrix.Identity);

                _num = 0;
                BeginEditVertex();
		    }
	    }

        public void Flush()
        {
            if (_bRec)
            {
                EndEditVertex();
                if (_num > 0)
                {
                    // Only the first _num*2 triangles are drawn. Entries of _idList beyond _num*6,
                    // left from earlier batches, are uploaded but not used; for example, 3 quads
                    // draw 6 triangles.
                    SetIndex(_idList, _num * 2);
                    Draw(Matrix.Identity, RectColor,Matrix.Identity);
                }
                _num = 0;
                _bRec = false;
            }
        }
    }
}
