/*
 * Specialises the mouse dispatcher for the link dialog. It hit-tests the pointer against morph
 * vertices, video track points and link lines. While no gesture is active, each move records the
 * result as State, stores the matching ID and sets the cursor. A press then reaches the one
 * registered handler, leVideoPointLink, which reads State to decide whether to start. Hover
 * testing is suspended whenever the dialog's frame is not 0.
 */
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using prPlugin;

using vttImportMorph;

namespace inputPlugin
{
    class linkEvManager : evManager
    {
        public enum PointType
        {
            Non,
            Video,
            Morph,
            LinkLine
        }

        public PointType State { get; set; }
        public int MorphPointID { get; set; }
        public int VideoPointID { get; set; }

        public linkDialog LinkDialog { get; set; }

        public linkEvManager(linkDialog dialog)
        {
            LinkDialog = dialog;

            Add(new leVideoPointLink());
            NoEventMouseMove += new NoEventFunc(_event_NoEventMouseMove);
        }

        /// <summary>
        /// Returns the first hit in priority order: morph, then video, then link line. id is set to
        /// the vertex index, track key or morph key; otherwise the result is Non with id -1.
        /// </summary>
        internal PointType GetOnMousePos(MouseEventArgs e, out int id)
        {
            float tr = 5;           // 認識判定幅

            // Without an image or morph, OffsetX stays 0 and video points are tested unshifted.
            float OffsetX = 0;

            linkDialog ld = LinkDialog;
            if (ld.ObjImage != null && ld.Morph != null)
            {
                OffsetX = ld.ObjImage.Width;

                // モーフィングポイントの認識判定
                List<prVector2> morphPoints = ld.Morph.Base.VertexList;
                // Vertices 0 to 3 are skipped, so they can never be hit.
                for (int i = 4; i < morphPoints.Count; i++)
                {
                    if (vttImportUtil.IsHit(e, morphPoints[i].X, morphPoints[i].Y, tr))
                    {
                        id = i;
                        return PointType.Morph;
                    }
                }
            }

            // ビデオポイントの認識判定
            foreach (KeyValuePair<int, List<PointF>> kv in ld.TrackPoints)
            {
                List<PointF> p = kv.Value;

                // Only the first point of each track is tested, shifted by the image width just as
                // it is drawn.
                if (vttImportUtil.IsHit(e, p[0].X + OffsetX, p[0].Y, tr))
                {
                    id = kv.Key;
                    return PointType.Video;
                }
            }

            // リンクしているポイント
            PointF me = new PointF(e.X, e.Y);
            foreach (KeyValuePair<int, List<linkVideoPoint>> kv in ld.LinkPoint.LinkList)
            {
                PointF p1 = ld.FindMorphPoint(kv.Key);
                PointF p2 = ld.FindVideoPoint(kv.Value[0].index);
                p2.X += OffsetX;

                // A link line is hit when this length is under 3, a tighter test than the 5 used
                // for points.
                if (vttImportUtil.GetLinePointLen(p1, p2, me) < 3)
                {
                    id = kv.Key;
                    return PointType.LinkLine;
                }
            }

            id = -1;
            return PointType.Non;
        }

        private void _event_NoEventMouseMove(evManager manager, MouseEventArgs e)
        {
            linkEvManager eMgr = (linkEvManager)manager;

            // フレーム進行中は判定しない
            if (eMgr.LinkDialog.Frame != 0) eMgr.State = PointType.Non;
            else
            {
                // For both Morph and LinkLine hits, MorphPointID receives the morph key.
                int id = 0;
                eMgr.State = GetOnMousePos(e, out id);
                switch (eMgr.State)
                {
                    case PointType.Video:
                        eMgr.VideoPointID = id;
                        Cursor.Current = Cursors.Cross;
                        break;

                    case PointType.Morph:
                        eMgr.MorphPointID = id;
                        Cursor.Current = Cursors.Cross;
                        break;

                    case PointType.LinkLine:
                        eMgr.MorphPointID = id;
                        Cursor.Current = Cursors.Hand;
                        break;

                    default:
                        Cursor.Current = Cursors.Default;
                        break;
                }
            }
        }

    }
}
