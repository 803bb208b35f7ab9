/*
 * Keeps an off-screen image of a control's client area and copies it to the control on demand.
 * Init must run before any other member. Resize throws the buffer away and allocates one at the
 * new size. DoRender draws into the buffer through a callback before copying it out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace cm {
	public class cmDoubleBuffer {
		public delegate void RenderFunc(Graphics g);
		private BufferedGraphicsContext _context;
		private BufferedGraphics _grafx;
		private Graphics _targetGraphics;
		public Control Target { get; private set; }
		public Graphics Graph {
			get { return _grafx.Graphics; }
		}

		private void UpdateBuffer() {
			//サイズ+1のバッファを作る
			Size size = Target.ClientSize;
			// One pixel larger than the allocated rectangle, so the request fits inside the
			// context's maximum buffer.
			size.Width += 1;
			size.Height += 1;
			_context.MaximumBuffer = size;
			_targetGraphics = Target.CreateGraphics();
			_grafx = _context.Allocate(_targetGraphics,new Rectangle(new Point(0,0),Target.ClientSize));
		}
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="target"></param>
		public void Init(Control target) {
			Target = target;
			_context = BufferedGraphicsManager.Current;

			UpdateBuffer();
			//サイズ変更時のイベントセット
			Target.Resize+=_target_Resize;
		}

		void _target_Resize(object sender, EventArgs e) {
			//今持ってるバッファを破棄して再作成
			if (_grafx != null) {
				_grafx.Dispose();
				_grafx = null;
				// The Graphics from CreateGraphics is replaced on every reallocation, so the old
				// one is disposed here.
				_targetGraphics.Dispose();
			}
			UpdateBuffer();
		}

		/// <summary>
		/// 描写
		/// </summary>
		/// <param name="e"></param>
		/// <param name="func"></param>
		public void DoRender(PaintEventArgs e,RenderFunc func) {
			func(_grafx.Graphics);
			_grafx.Render();
		}
		public void Render() {
			_grafx.Render();
		}
	}


}
