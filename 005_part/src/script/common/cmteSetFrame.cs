/*
 * Drags one trackbar frame handle with the mouse through the event manager's start, move and end
 * calls. A drag starts only when the cursor is over the handle type given at construction, and the
 * second handle also needs range mode to be on. Each call then moves the handle to the mouse,
 * records it as last edited and redraws the trackbar.
 */
using prPlugin;
using System.Windows.Forms;
using inputPlugin;

namespace cm {
	//フレーム変更操作を実装
	class cmteSetFrame:IevProc {
		cmTrackbar _trackbar;
		cmTrackbar.FrameType _frameType;
		MouseButtons _btmType;
		public cmteSetFrame(cmTrackbar trackbar,cmTrackbar.FrameType frameType,MouseButtons btmType) {
			_frameType = frameType;
			_trackbar = trackbar;
			_btmType = btmType;
		}

		//フレーム更新
		private void UpdateFrame(MouseEventArgs e) {
			switch (_frameType) {
				case cmTrackbar.FrameType.Frame1:
				_trackbar.SetFrame1(e);
				break;
				case cmTrackbar.FrameType.Frame2:
				_trackbar.SetFrame2(e);
				break;
			}
			_trackbar.LastEditFrame = _frameType;
			_trackbar.InvalidateImage();
		}

		//フレーム変更が開始されるかどうか
		public bool IsStart(evManager manager, MouseEventArgs e) {
			if (_trackbar.OnCursorType != _frameType) return false;
			if (_frameType == cmTrackbar.FrameType.Frame2 && !_trackbar.EnableRange) return false;
			UpdateFrame(e);
			return true;
		}

		//フレーム変更開始後の動作
		public bool DoEvent(evManager manager, MouseEventArgs e) {
			UpdateFrame(e);
			return true;
		}

		//フレーム変更終了
		public void End(evManager manager, MouseEventArgs e) {
			UpdateFrame(e);
		}

	}
}
