/*
 * Turns a control into a frame timeline with two markers and a record of registered frames. Two
 * cmteSetFrame handlers are registered on an evManager, one for frame 1 on the left button and one
 * for frame 2 on the right. Hovering near a marker sets OnCursorType and a resize cursor. Frames
 * map to x as frame * width / MaxFrame. Registered frames are kept as bits and turned into red
 * rectangles for painting, and changes to the frames or their maximum raise ChangeFrame. Init must
 * run first, then SetMaxFrame, which clears all registration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using inputPlugin;

namespace cm
{
    class cmTrackbar
    {
        internal delegate void ChangeFrameProc( int frame1, int frame2, int maxFrame );
        // フレーム状態変化イベント
        public event ChangeFrameProc ChangeFrame;

        internal enum FrameType
        {
            Non,
            Frame1,
            Frame2
        }

        // ターゲット
        private Control _target = null;

        // 入力イベントマネージャ
        private evManager _event = null;


        private List<Rectangle> _recDraws = null;

        public int MaxFrame{ get; private set; }
        public int NowFrame1{ get; private set; }
        public int NowFrame2{ get; private set; }

        public FrameType OnCursorType{ get; private set; }

        /// <summary>
        /// With range off this is always frame 1; otherwise it is whichever marker was edited last.
        /// </summary>
        public int ActiveFrame{
            get{
                if (!(EnableRange)) return NowFrame1;

                return ((LastEditFrame == FrameType.Frame1) ? (NowFrame1) : (NowFrame2));
            }
        }

        public bool EnableRange{ get; set; }
        internal FrameType LastEditFrame{ get; set; }

        /// <summary>
        /// After SetMaxFrame there is one bit per frame from 0 to MaxFrame, and true means
        /// registered.
        /// </summary>
        internal BitArray RecFrames{ get; private set; }

        public void Init( Control target )
        {
            OnCursorType = FrameType.Non;

            MaxFrame = 0;
            NowFrame1 = 0;
            NowFrame2 = 0;
            EnableRange = false;
            LastEditFrame = FrameType.Frame1;

            _event = new evManager();
            _target = target;

            //  登録チェックをBitArrayで行う
            RecFrames = new BitArray(10, false);
            _recDraws = new List<Rectangle>();

            _event.Init(_target);

            // イベント処理の登録
            _event.Add(new cmteSetFrame(this, FrameType.Frame1, MouseButtons.Left));
            _event.Add(new cmteSetFrame(this, FrameType.Frame2, MouseButtons.Right));

            _target.Paint += new PaintEventHandler(_target_Paint);
            _target.Resize += new EventHandler(_target_Resize);
            _event.NoEventMouseMove += new evManager.NoEventFunc(_event_NoEventMouseMove);
        }

        private void _event_NoEventMouseMove( evManager manager, MouseEventArgs e )
        {

            // カーソルの判定などを行う
            OnCursorType = FrameType.Non;

            // Returning early avoids dividing by zero before a frame count is set.
            if (MaxFrame == 0)
            {
                Cursor.Current = Cursors.Default;
                return;
            }

            int TargetRange = 3;     // ターゲットの認識幅

            Size target = _target.ClientSize;
            int p1 = NowFrame1 * target.Width / MaxFrame;
            int p2 = NowFrame2 * target.Width / MaxFrame;

            // Frame 1 is checked first, so it wins when the markers overlap. With width 200,
            // MaxFrame 100 and frame 1 at 30, x is 60, so x 58 to 62 hits.
            if (e.X > p1 - TargetRange && e.X < p1 + TargetRange)
            {
                Cursor.Current = Cursors.SizeWE;
                OnCursorType = FrameType.Frame1;
            }
            else
                if (e.X > p2 - TargetRange && e.X < p2 + TargetRange)
                {
                    Cursor.Current = Cursors.SizeWE;
                    OnCursorType = FrameType.Frame2;
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                }
        }

        // フレーム状態イベント
        private void CallChangeFrameEvent()
        {
            if (ChangeFrame != null)
            {
                ChangeFrame(NowFrame1, NowFrame2, MaxFrame);
            }
        }

        /// <summary>
        /// Scans the bits for runs of true and turns each run into a full-height rectangle. With
        /// width 100 and MaxFrame 10 there are 10 px per frame, so frames 2 to 4 set yield x 20,
        /// width 30.
        /// </summary>
        private void UpdateRecDraw()
        {
            _recDraws.Clear();

            Size target = _target.ClientSize;
            float frameToX = (float)target.Width / MaxFrame;
            int st = 0;
            bool b = false;

            for (int i = 0; i < this.RecFrames.Count; i++)
            {
                if (RecFrames[i] != b)
                {
                    if (b)
                    {
                        int x = (int)(st * frameToX);
                        // A width of at least 1 pixel keeps single frames visible at small scales.
                        int w = Math.Max( 1, (int)((i - st) * frameToX) );
                        _recDraws.Add(new Rectangle(x, 0, w, target.Height));
                    }
                    b = RecFrames[i];
                    st = i;
                }
            }

            // A run reaching the last bit extends to the right edge.
            if (b)
            {
                int x = (int)(st * frameToX);
                _recDraws.Add(new Rectangle(x, 0, target.Width - x, target.Height));
            }

        }
        private void SetRec(bool bRec)
        {
            if (EnableRange)
            {
                int start = Math.Min(NowFrame1, NowFrame2);
                int end = Math.Max(NowFrame1, NowFrame2);
                // The range covers start up to but not including end, so the later marker's own
                // frame is left unchanged.
                for (int f = start; f < end; f++)
                {
                    RecFrames[f] = bRec;
                }
            }
            else
            {
                // Without a range, only frame 1 is changed.
                RecFrames[NowFrame1] = bRec;
            }

            UpdateRecDraw();
            InvalidateImage();
        }

        internal void RegisterRec()
        {
            SetRec(true);
        }

        internal void ClearRec()
        {
            SetRec(false);
        }

        internal void SetMaxFrame(int frame)
        {
            // Markers are clamped into 0..frame. ChangeFrame fires before the bits are resized and
            // cleared.
            MaxFrame = frame;
            NowFrame1 = Math.Max(0, Math.Min(frame, NowFrame1));
            NowFrame2 = Math.Max(0, Math.Min(frame, NowFrame2));
            CallChangeFrameEvent();

            // Frame + 1 bits cover every index from 0 to MaxFrame.
            RecFrames.Length = frame + 1;
            RecFrames.SetAll(false);
            _recDraws.Clear();
        }

        /// <summary>
        /// Moves only the marker edited last, clamped into 0..MaxFrame. For example, frame 2 at 98
        /// with MaxFrame 100 and offset +5 ends at 100.
        /// </summary>
        public void SetActiveFrame(int offset)
        {
            switch (LastEditFrame)
            {
                case FrameType.Frame1: NowFrame1 = Math.Min(MaxFrame, Math.Max(0, NowFrame1 + offset)); break;
                case FrameType.Frame2: NowFrame2 = Math.Min(MaxFrame, Math.Max(0, NowFrame2 + offset)); break;
            }

            CallChangeFrameEvent();
            InvalidateImage();
        }

        private void DrawLineV(Graphics g, int x, Color color)
        {
            Point p1 = new Point(x, 0);
            Point p2 = new Point(x, _target.ClientSize.Height);
            Pen Line = new Pen(color);
            g.DrawLine(Line, p1, p2);
            Line.Dispose();
        }

        internal void InvalidateImage()
        {
            _target.Invalidate();
        }

        private void _target_Resize(object sender, EventArgs e)
        {
            UpdateRecDraw();
            _target.Invalidate();
        }

        private void _target_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Nothing is drawn before a frame count is set, which also avoids dividing by zero.
            if (MaxFrame == 0) return;

            // 登録済フレームの描画
            Brush brush = new SolidBrush(Color.Red);
            foreach (Rectangle r in _recDraws)
            {
                g.FillRectangle(brush, r);
            }
            brush.Dispose();

            // フレームの描画
            Size target = _target.ClientSize;
            int p1 = NowFrame1 * target.Width / MaxFrame;
            int p2 = NowFrame2 * target.Width / MaxFrame;

            // レンジ描画
            if (EnableRange)
            {
                // The range bar fills the middle third of the height, between the two markers.
                int height = target.Height / 3;
                Brush b = new SolidBrush(Color.Green);
                int start = Math.Min(p1, p2);
                int end = Math.Max(p1, p2);
                g.FillRectangle(b, new Rectangle(start, height, end - start, height));
                b.Dispose();

                DrawLineV(g, p2, Color.Blue);
            }
            DrawLineV(g, p1, Color.Black);

            // 編集開始位置の表示
            if (EnableRange)
            {
                // The yellow box marks the marker that SetActiveFrame moves.
                int markFrame = (LastEditFrame == FrameType.Frame1) ? (p1) : (p2);
                Pen p = new Pen( Color.Yellow);
                g.DrawRectangle(p, new Rectangle(markFrame - 1, 0, 2, target.Height));
                p.Dispose();
            }
        }

        private int CursorFrame(MouseEventArgs e)
        {
            // Maps x back to a frame by integer division. The result is clamped because capture
            // keeps reporting positions outside the control. For example, x 150 on width 200 with
            // MaxFrame 100 gives frame 75.
            int frame = e.X * MaxFrame / _target.ClientSize.Width;
            return Math.Min(MaxFrame, Math.Max(0, frame));
        }

        internal void SetFrame1(MouseEventArgs e)
        {
            NowFrame1 = CursorFrame( e );

            CallChangeFrameEvent();
        }

        internal void SetFrame2(MouseEventArgs e)
        {
            NowFrame2 = CursorFrame( e );

            CallChangeFrameEvent();
        }
    }
}
