/*
 * Routes one control's mouse events to a list of gesture handlers. On press it captures the mouse
 * and asks each handler, in the order added, whether to start, and the first that accepts becomes
 * active. Moves go to the active handler until its DoEvent returns false or the button is
 * released, and either way End is called. With no active handler, moves raise NoEventMouseMove
 * instead. Init must run before any events are routed.
 */
using System.Collections.Generic;

using System.Windows.Forms;

namespace inputPlugin
{
    class evManager
    {
        private Control _target = null;

        private List<IevProc> _evProc = new List<IevProc>();
        /// <summary>
        /// Handler that accepted the current press. It is null between gestures, so at most one
        /// gesture runs at a time.
        /// </summary>
        private IevProc _active = null;

        // マウスダウン無し処理のハンドラ
        public delegate void NoEventFunc(evManager manager, MouseEventArgs e);
        public event NoEventFunc NoEventMouseMove;

        public void Init(Control target)
        {
            _target = target;
            _target.MouseDown += new MouseEventHandler(_target_MouseDown);
            _target.MouseMove += new MouseEventHandler(_target_MouseMove);
            _target.MouseUp += new MouseEventHandler(_target_MouseUp);
        }

        public void Add(IevProc proc)
        {
            _evProc.Add(proc);
        }
        private void _target_MouseDown(object sender, MouseEventArgs e)
        {
            // Capture keeps move and up events coming even after the pointer leaves the control.
            _target.Capture = true;

            foreach (IevProc ep in _evProc)
            {
                if (ep.IsStart(this, e))
                {
                    _active = ep;
                    return;
                }
            }
        }

        private void _target_MouseUp(object sender, MouseEventArgs e)
        {
            if (_active != null)
            {
                _active.End(this, e);
                _active = null;
            }

            _target.Capture = false;
        }

        private void _target_MouseMove(object sender, MouseEventArgs e)
        {

            // コールバックの生存チェック
            if (_active != null)
            {
                // Returning false ends the gesture early. Later moves, even with the button still
                // held, go to NoEventMouseMove until the next press.
                if (!(_active.DoEvent(this, e)))
                {
                    _active.End(this, e);
                    _active = null;
                }
            }
            else
            {
                if (NoEventMouseMove != null)
                {
                    NoEventMouseMove(this, e);
                }
            }

        }

    }
}
