/*
 * Drives a preview that shows a morph object image next to a tracked video frame and moves the
 * morph's vertices according to the tracked points. Init creates the dx_control device for the
 * target control, a scratch quad batch and a scratch mesh. When the dialog has a morph, it also
 * builds a mesh from the morph's base vertices and indices. Each paint renders through
 * dx_control.DoRender: DoOutPoint updates the morph mesh for the dialog's current frame, and the
 * video texture is drawn to the right of the object image. At frame 0 the paint also adds marker
 * squares and the edit overlay.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace vttImportMorph
{
    class ldManager
    {
        linkDialog _dialog = null;

        Control _target;

        internal Control Target
        {
            get { return _target; }
            private set { _target = value; }
        }

        /// <summary>
        /// _mesh is null when the dialog has no morph, and both DoOutPoint and painting check for
        /// that before use.
        /// </summary>
        dx_mesh _mesh;

        Texture _objTex;
        Size _objTexSize;

        dx_mesh _tmpMesh;

        internal dx_mesh TmpMesh
        {
            get { return _tmpMesh; }
            private set { _tmpMesh = value; }
        }

        Texture _videoTex;
        Size _videoTexSize;

        dx_rect _tmpRect;

        internal dx_rect TmpRect
        {
            get { return _tmpRect; }
            private set { _tmpRect = value; }
        }

        editDraw _editDraw;

        internal editDraw EditDraw
        {
            get { return _editDraw; }
            private set { _editDraw = value; }
        }


        public void Init(linkDialog dialog, Control target, prPlugin.prSendEvent eventSender)
        {
            _dialog = dialog;
            _target = target;
            dx_control c = new dx_control(target, false);

            // The marker batch holds ten quads. TmpMesh's 10 vertices and 20 indices cover the
            // 4-vertex, 6-index quad that dx_mesh.Draw needs.
            _tmpRect = new dx_rect(10);
            _tmpMesh = new dx_mesh(10, 20);

            if (_dialog.Morph != null)
            {
                Bitmap pb = _dialog.ObjImage;

                _objTex = new Texture(c.Device, pb,
                                      Usage.None, Pool.Managed);
                _objTexSize = pb.Size;


                prPlugin.StateMorphParts mp = _dialog.Morph.Base;

                _mesh = new dx_mesh(mp.VertexList.Count, _dialog.Morph.IndexList.Count);
                _mesh.UpdateTexture(_objTex, pb.Size);

                _mesh.BeginEditVertex();
                int id = 0;
                float w = pb.Size.Width;
                float h = pb.Size.Height;
                // Positions are in object image pixels, and UVs are those positions divided by the
                // image size; for example, vertex (100,150) on a 400x300 image gets UV (0.25,0.5).
                // Vertex order follows VertexList, which the index list refers to.
                foreach (prPlugin.prVector2 t in mp.VertexList)
                {
                    _mesh.SetPos(id, t.X,t.Y);
                    _mesh.SetUV(id, t.X / w, t.Y / h);
                    id++;
                }
                _mesh.EndEditVertex();
                _mesh.SetIndex(_dialog.Morph.IndexList);
            }
            else
            {
                _objTexSize = Size.Empty;
            }

            EditDraw = new editDraw(_dialog);

            Target.Paint += new PaintEventHandler(_target_Paint);
            Target.Resize += new EventHandler(_target_Resize);
        }

        void CallDispose(IDisposable dispose)
        {
            if (dispose != null) { dispose.Dispose(); }
        }

        /// <summary>
        /// CallDispose skips fields left null, such as _mesh and _objTex when there is no morph and
        /// _videoTex before any video image is registered.
        /// </summary>
        ~ldManager()
        {
            CallDispose(_mesh);
            CallDispose(_objTex);
            CallDispose(_tmpRect);
            CallDispose(_tmpMesh);
            CallDispose(_videoTex);
        }

        /// <summary>
        /// The old texture is released first, so a missing file leaves no video texture and
        /// painting skips the video; _videoTexSize then keeps its earlier value. The bitmap is
        /// disposed after the texture has been created from it.
        /// </summary>
        internal void RegisterVideoImage(string path)
        {
            if (_videoTex != null)
            {
                _videoTex.Dispose();
                _videoTex = null;
            }

            Bitmap bitmap = System.IO.File.Exists(path) ? new Bitmap(path) : null;
            if (bitmap == null) { return; }
            _videoTex = new Texture(dx_control.Instance.Device, bitmap,
                                      Usage.None, Pool.Managed);
            _videoTexSize = bitmap.Size;
            bitmap.Dispose();
        }

        void _target_Resize(object sender, EventArgs e)
        {
            dx_control.Instance.Resize(Target.ClientSize);
        }

        internal delegate void MovePointFunc(int morphID,float x,float y);

        /// <summary>
        /// For each link, the key is a morph vertex index and the first linked point's index
        /// selects a track. The vertex moves by the ratio of the track's position at frame to its
        /// position at frame 0 on each axis, and the normalisations cancel. For example, vertex
        /// (100,50) with begin (40,20) and now (60,10) goes to (150,25). frame must be within the
        /// track's list, and a begin coordinate of 0 gives an infinite or NaN result.
        /// </summary>
        internal void DoOutPoint(int frame, MovePointFunc func)
        {
            if (_mesh == null) { return; }
            //最初のポイントを捕まえ、フレームに対応するポイントを探す
            prPlugin.StateMorphParts morphList = _dialog.Morph.Base;
            Dictionary<int, List<PointF>> list = _dialog.TrackPoints;

            float vsw = _videoTexSize.Width;
            float vsh = _videoTexSize.Height;

            float osw = _objTexSize.Width;
            float osh = _objTexSize.Height;

            foreach (KeyValuePair<int, List<linkVideoPoint>> item in _dialog.LinkPoint.LinkList)
            {
                int mid = item.Value[0].index;
                // Links whose track has no point list are skipped.
                if (!list.ContainsKey(mid)) { continue; }
                List<PointF> pointList = list[mid];
                PointF begin = pointList[0];
                PointF now = pointList[frame];

                float bx = begin.X / vsw;
                float by = begin.Y / vsh;
                float nx = now.X / vsw;
                float ny = now.Y / vsh;

                prPlugin.prVector2 obj = morphList.VertexList[item.Key];
                float ox = obj.X / osw;
                float oy = obj.Y / osh;

                float rx = ox * nx / bx;
                float ry = oy * ny / by;

                func(item.Key, rx * osw, ry * osh);
            }
        }

        /// <summary>
        /// Clear colour 0 is black with zero alpha.
        /// </summary>
        void _target_Paint(object sender, PaintEventArgs e)
        {
            dx_control.Instance.DoRender(0, delegate
                {
                    float mx = 0;
                    if (_mesh != null)
                    {
                        // mx is the object image width, used to place the video and its markers to
                        // the right of the object.
                        mx = _objTexSize.Width;

                        // The buffer stays locked while DoOutPoint writes positions through
                        // SetPos, and is unlocked before the draw.
                        _mesh.BeginEditVertex();

                        int frame = _dialog.Frame;

                        MovePointFunc func = delegate(int morphID, float x, float y)
                        {
                            _mesh.SetPos(morphID, x,y);
                        };

                        DoOutPoint(frame,func);

                        _mesh.EndEditVertex();
                        _mesh.Draw(Matrix.Identity, Color.White, Matrix.Identity);

                        //開始時ののポイントを描画する
                        if (_dialog.Frame == 0)
                        {
                            TmpRect.RectColor = Color.Red;
                            Size size = new Size(5, 5);
                            prPlugin.StateMorphParts m = _dialog.Morph.Base;
                            // Markers start at vertex 4 and show base positions, not the positions
                            // moved for the frame.
                            for (int i = 4; i < m.VertexList.Count; i++)
                            {
                                prPlugin.prVector2 vec = m.VertexList[i];
                                TmpRect.Register(vec.X, vec.Y,
                                                size);
                            }
                            // Flush draws the markers left over after the automatic draw at every
                            // tenth registration.
                            TmpRect.Flush();
                        }
                    }

                    if (_videoTex != null)
                    {

                        Matrix mV = Matrix.Identity;
                        // Translating by mx draws the video quad beside the object image.
                        mV.Translate(mx, 0, 0);

                        TmpMesh.Draw(_videoTex, _videoTexSize, mV, Color.White);

                        if (_dialog.Frame == 0)
                        {

                            Size size = new Size(5, 5);
                            TmpRect.RectColor = Color.Blue;
                            foreach (List<PointF> list in _dialog.TrackPoints.Values)
                            {
                                // Each track's frame-0 point is marked, shifted by mx like the
                                // video.
                                PointF p = list[0];
                                TmpRect.Register(p.X + mx, p.Y,
                                                size);
                            }

                            TmpRect.Flush();
                        }
                    }

                    if (_dialog.Frame == 0)
                    {
                        EditDraw.Draw(this);
                    }
                });
        }
    }
}
