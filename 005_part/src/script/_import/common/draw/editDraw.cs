/*
 * Draws the link dialog's edit overlays: a yellow marker on the targeted morph vertex, green lines
 * joining each linked morph point to its video point, a yellow selection rectangle, and a red line
 * for a link being dragged. Input handlers set this state through TargetMorphID and the set and
 * clear methods. Draw reads that state together with the dialog's current morph, image and link
 * data.
 */
using System;
using System.Collections.Generic;


using Microsoft.DirectX;
using System.Drawing;
using prPlugin;
using inputPlugin;

namespace vttImportMorph
{
    class editDraw
    {
        private dx_lines _drawLines = null;

        /// <summary>
        /// Index into the morph base vertex list. -1, set by the constructor, or any out-of-range
        /// value hides the marker.
        /// </summary>
        internal int TargetMorphID { get; set; }

        private bool _enableEditingLine = false;
        private Point _linePoint1;
        private Point _linePoint2;

        private bool _enableSelectRect = false;
        private Rectangle _selectRect;

        public linkDialog LinkDialog { get; private set; }

        public editDraw(linkDialog linkDialog)
        {
            this.LinkDialog = linkDialog;
            TargetMorphID = -1;

            // Ten vertices hold five segments. The drawer flushes and restarts when full, so more
            // lines still draw.
            _drawLines = new dx_lines(10);
        }

        public void SetEditingLine(Point p1, Point p2)
        {
            _linePoint1 = p1;
            _linePoint2 = p2;
            _enableEditingLine = true;
        }

        public void ClearEditingLine()
        {
            _enableEditingLine = false;
        }

        public void SetSelectRect(Point p1, Point p2)
        {
            int left = Math.Min(p1.X, p2.X);
            int top = Math.Min(p1.Y, p2.Y);
            int right = Math.Max(p1.X, p2.X);
            int bottom = Math.Max(p1.Y, p2.Y);

            // Corners are normalized so width and height are never negative. For example, (10,20)
            // and (4,8) give X 4, Y 8, width 6 and height 12.
            _selectRect = new Rectangle(left, top, right - left, bottom - top);
            _enableSelectRect = true;
        }

        public void ClearSelectRect()
        {
            _enableSelectRect = false;
        }

        public void Draw(ldManager manager)
        {
            StateMorph morph = LinkDialog.Morph;
            if (morph != null && TargetMorphID >= 0 && TargetMorphID < morph.Base.VertexList.Count)
            {
                prVector2 v = morph.Base.VertexList[TargetMorphID];

                // モーフポイントの描画
                dx_rect tmpRect = manager.TmpRect;
                tmpRect.RectColor = Color.Yellow;
                tmpRect.Register(v.X, v.Y, new Size(5, 5));
                tmpRect.Flush();
            }

            // リンクしている線の処理
            Bitmap bitmap = LinkDialog.ObjImage;
            if (bitmap != null)
            {
                Dictionary<int, List<linkVideoPoint>> lp = LinkDialog.LinkPoint.LinkList;
                _drawLines.Begin(Matrix.Identity, Color.Green);

                foreach (KeyValuePair<int,List<linkVideoPoint>> kv in lp)
                {
                    PointF p1 = LinkDialog.FindMorphPoint(kv.Key);
                    // Only the first video point listed for each linked morph point is used.
                    PointF p2 = LinkDialog.FindVideoPoint(kv.Value[0].index);
                    // Video points are shifted right by the bitmap width, matching the offset the
                    // hit test uses.
                    p2.X += bitmap.Width;
                    // A NaN X from either lookup skips that line.
                    if (!(float.IsNaN(p1.X) || float.IsNaN(p2.X)))
                    {
                        _drawLines.Register(p1, p2);
                    }
                }

                _drawLines.End();
            }

            // セレクト領域の描画
            if (_enableSelectRect)
            {
                // Each overlay gets its own Begin and End pass, because the colour is fixed for a
                // pass.
                _drawLines.Begin(Matrix.Identity, Color.Yellow);
                _drawLines.Register(_selectRect);
                _drawLines.End();
            }

            // リンク設定中ラインの表示
            if (_enableEditingLine)
            {
                _drawLines.Begin(Matrix.Identity, Color.Red);
                _drawLines.Register(_linePoint1, _linePoint2);
                _drawLines.End();
            }

        }
    }
}
