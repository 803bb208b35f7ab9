/*
 * Shows a dialog where tracked video points from a .vtt file are linked to vertices of the active
 * object's morph and written back as morph data. The constructor fetches the object's image and
 * morph, then wires the frame trackbar, a drawing manager and a mouse event manager onto panels.
 * Loading a file fills TrackPoints, sets the trackbar's frame count and builds SameBefore, which
 * RecMorph uses to skip frames that did not move.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using inputPlugin;
using prPlugin;
using cm;

namespace vttImportMorph {
	//紐づけダイアログ表示用
	partial class linkDialog : Form {
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btSubTen;
		private System.Windows.Forms.Button btSubOne;
		private System.Windows.Forms.Button btAddOne;
		private System.Windows.Forms.Button btAddTen;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem tsmiFile;
		private System.Windows.Forms.ToolStripMenuItem loadVtt;
		private System.Windows.Forms.Panel pImage;
		private System.Windows.Forms.Panel pEdit;
		private System.Windows.Forms.Button btRegister;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.CheckBox cbRange;
		private System.Windows.Forms.Button btClear;
		private System.Windows.Forms.Label lFrame;
		private System.Windows.Forms.ContextMenuStrip editPopup;
		private System.Windows.Forms.ToolStripMenuItem tsmiRemoveLink;
		private prSendEvent _evSender;

		//出力画像描写用
		class NoBgClearPanel : Panel {
			/// <summary>
			/// Left empty so the panel's background is not filled before each paint, leaving all
			/// drawing to the paint handlers.
			/// </summary>
			protected override void OnPaintBackground(PaintEventArgs e) { }
		}

		//リンクイベント
		private linkEvManager _event;

		//シーンバー
		private cmTrackbar _trackBar;

		/// <summary>
		/// 表示する出力画像
		/// </summary>
		Bitmap _objImage;

		/// <summary>
		/// 表示する動画点
		/// </summary>
		Dictionary<int, List<PointF>> _trackPoints;

		/// <summary>
		/// [出力フレーム->動画フレーム]
		/// </summary>
		int[] _sameBefore;

		/// <summary>
		/// モーフデータ 設定する点を取得するために使用
		/// </summary>
		StateMorph _morph;

		/// <summary>
		/// リンク情報 紐づける頂点とモーフと選択の情報を保持
		/// </summary>
		linkPoint _linkPoint;

		/// <summary>
		/// 描写情報
		/// </summary>
		ldManager _drawManager;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		internal Bitmap ObjImage {
			get { return _objImage; }
			private set { _objImage = value; }
		}

		/// <summary>
		/// Keyed by the point number from each point entry; each list holds that point's position
		/// per frame, index 0 being the first frame.
		/// </summary>
		internal Dictionary<int, List<PointF>> TrackPoints {
			get { return _trackPoints; }
			private set { _trackPoints = value; }
		}

		/// <summary>
		/// SameBefore[i] counts how many frames up to i moved noticeably from their predecessor, so
		/// frames with equal values are treated as identical; null until a file is loaded.
		/// </summary>
		public int[] SameBefore {
			get { return _sameBefore; }
			private set { _sameBefore = value; }
		}

		/// <summary>
		/// 表示してるフレーム
		/// </summary>
		internal int Frame {
			get {
				return _trackBar.ActiveFrame;
			}
		}

		internal StateMorph Morph {
			get { return _morph; }
			private set { _morph = value; }
		}

		internal linkPoint LinkPoint {
			get { return _linkPoint; }
			private set { _linkPoint = value; }
		}

		internal ldManager DrawManager {
			get { return _drawManager; }
			private set { _drawManager = value; }
		}

		/// <summary>
		/// 適当な固定値
		/// </summary>
		private static readonly PointF NonPoint = new PointF(float.NaN, float.NaN);

		/// <summary>
		/// 動画点取得
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		internal PointF FindVideoPoint(int index) {
			// Returns the point's position in the first frame, not the active one.
			if(TrackPoints.ContainsKey(index))
				return TrackPoints[index][0];
			return NonPoint;
		}


		/// <summary>
		/// モーフ点取得
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		internal PointF FindMorphPoint(int index) {
			// Morph stays null when the object's state could not be read, and out-of-range vertex
			// indexes also yield NonPoint.
			if (Morph == null) return NonPoint;
			var lst = Morph.Base.VertexList;
			if(index<0||index>=lst.Count)	return NonPoint;
			return new PointF(lst[index].X, lst[index].Y);
		}

		internal void RecMorph() {
			// Needs a loaded file, since SameBefore is indexed for every frame up to MaxFrame;
			// RecMorphData adds one part per recorded frame with a new SameBefore value and sends
			// them to the active object.
			vttImportUtil.RecMorphData(_evSender,Morph,DrawManager,SameBefore,_trackBar);
		}

		/// <summary>
		/// コンストラクタ,初期化処理
		/// </summary>
		public linkDialog(prSendEvent eventSender) {
			//フォームデザイナの初期化
			InitializeComponent();

			//動画点初期化
			TrackPoints = new Dictionary<int, List<PointF>>();
			SameBefore = null;
			_evSender = eventSender;

			//画像取得
			int id = eventSender.ActiveObject;
			ObjImage = eventSender.GetObjectImgae(id);

			//リンク点取得
			LinkPoint = new linkPoint();

			//モーフデータ取得
			var morph = new StateMorph();
			// The morph is kept only if the object's state could be read; otherwise Morph stays
			// null.
			if (eventSender.GetObjState(id, morph)) {
				Morph = morph;
			}

			//シーンバー設定
			_trackBar = new cmTrackbar();
			_trackBar.Init(this.pEdit);
			// The designer starts cbRange checked, so range mode is on by default.
			_trackBar.EnableRange = cbRange.Checked;

			//描写パネル設定
			var p = new NoBgClearPanel();
			this.pImage.Controls.Add(p);
			p.Dock = DockStyle.Fill;

			//描写マネージャ設定
			DrawManager = new ldManager();
			DrawManager.Init(this, p, eventSender);

			//イベント設定
			_event = new linkEvManager(this);
			_event.Init(p);

			//コンテキストメニューイベント
			editPopup.Opening += editPopup_Opening;

			//シーンバー値更新時
			_trackBar.ChangeFrame += _trackBar_ChangeFrame;
		}

		/// <summary>
		/// コンテキストメニューが開かれるとき
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void editPopup_Opening(object sender, CancelEventArgs e) {
			//リンク中以外は押せないようにする
			bool isLink = (_event.State == linkEvManager.PointType.LinkLine);
			// Removing a link needs a selected link line, so every item is disabled in any other
			// state.
			foreach (ToolStripItem tsmi in editPopup.Items) {
				tsmi.Enabled = isLink;
			}
		}

		/// <summary>
		/// シーンバーの値が変わったとき
		/// </summary>
		/// <param name="frame1"></param>
		/// <param name="frame2"></param>
		void _trackBar_ChangeFrame(int frame1, int frame2, int maxFrame) {
			//見やすいように表示変更
			if (_trackBar.EnableRange) {
				// The two handles can pass each other; for example frame1 30, frame2 10 and max 99
				// show 10:30[max:99].
				int b = Math.Min(frame1, frame2);	//小さい方
				int g = Math.Max(frame1, frame2);	//大きい方
				lFrame.Text = b + ":" + g + "[max:" + maxFrame+"]";
			} else {
				lFrame.Text = frame1 + "[max:" + maxFrame + "]";
			}
			UpdateImage();
		}

		/// <summary>
		/// 画像を再描写する
		/// </summary>
		public void UpdateImage() {
			DrawManager.Target.Invalidate();
		}

		/// <summary>
		/// "特徴点読み込み"が押された時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void loadVtt_Click(object sender, EventArgs e) {
			openFileDialog1.FileName = "";
			openFileDialog1.Filter = "vttファイル|*.vtt|全てのファイル|*.*";
			if (DialogResult.OK == openFileDialog1.ShowDialog()) {
				string img = null;
				int max = -1;
				// Old points are dropped before parsing, so a file that fails to read leaves no
				// points while the trackbar and SameBefore keep their previous values.
				TrackPoints.Clear();

				//.vtt読み込む
				string path = openFileDialog1.FileName;
				cmSegObject tree = cmSegReader.Read(path);
				if (tree == null) return;
				foreach (var a in tree.Child) {
					switch (a.Name) {
						case "video_image":
							//動画画像
							string dir = System.IO.Path.GetDirectoryName(path);
							string videoPath = System.IO.Path.Combine(dir, a.GetString(0));
							DrawManager.RegisterVideoImage(videoPath);
							break;
						case "video":
							//動画名
							img = a.GetString(0);
							break;
						case "out_image":
							//出力画像情報
							//外部から取る
							foreach (var b in a.Child) {
								switch (b.Name) {
									case "in_size":
										break;
									case "out_size":
										break;
									case "mp":
										break;
								}
							}
							break;
						case "frame":
							//フレーム情報
							//今は使わない
							break;
						case "point":
							//特徴点情報
							int pt = a.GetInt(0);
							List<PointF> pt_triple = new List<PointF>();
							foreach (var b in a.Child) {
								switch (b.Name) {
									// Each p entry's values 1 and 2 are its X and Y, and the list
									// order gives the frame order.
									case "p":
										//各フレームの点を追加
										pt_triple.Add(new PointF(b.GetFloat(1), b.GetFloat(2)));
										break;
								}
							}
							// Only the first point sets the frame count, yet the loop below reads
							// every point at every frame up to it; with no points max stays -1 and
							// SameBefore is empty.
							if (max < 0) {
								//最初の特徴点の点数から最大フレームを決める
								max = pt_triple.Count-1;
							}
							TrackPoints.Add(pt, pt_triple);
							break;
					}
				}
				_trackBar.SetMaxFrame(max);
				SameBefore = new int[max + 1];
				int sameFrame = 0;
				// Frame 0 keeps 0. Each later frame sums movement from the previous frame over the
				// points and counts up once the sum reaches 0.5. For example, movements totalling
				// 0.2 then 0.7 give {0, 0, 1}, so frames 0 and 1 count as the same.
				for (int i = 1; i < SameBefore.Length; ++i) {
					//移動量を足して計算
					double len = 0;
					foreach (var p in TrackPoints) {
						var tp = p.Value;
						float dx = tp[i].X - tp[i-1].X;
						float dy = tp[i].Y - tp[i-1].Y;
						len += Math.Sqrt(dx * dx + dy * dy);
						// Stops summing once the threshold is met, so each frame raises the
						// counter at most once.
						if (len >= 0.5) {
							sameFrame++;
							break;
						}
					}
					SameBefore[i] = sameFrame;
				}
				this.Invalidate();
			}
		}

		/// <summary>
		/// 範囲選択チェックボックスが押された時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cbRange_CheckedChanged(object sender, EventArgs e) {
			_trackBar.EnableRange = cbRange.Checked;
			// Calls the frame handler directly so the label switches format right away with the
			// current frames.
			_trackBar_ChangeFrame(_trackBar.NowFrame1, _trackBar.NowFrame2,_trackBar.MaxFrame);
			_trackBar.InvalidateImage();
		}

		/// <summary>
		/// -10進める
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btSubTen_Click(object sender, EventArgs e) {
			_trackBar.SetActiveFrame(-10);
		}

		/// <summary>
		/// -1進める
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btSubOne_Click(object sender, EventArgs e) {
			_trackBar.SetActiveFrame(-1);
		}

		/// <summary>
		/// +1進める
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btAddOne_Click(object sender, EventArgs e) {
			_trackBar.SetActiveFrame(1);
		}

		/// <summary>
		/// ＋10進める
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btAddTen_Click(object sender, EventArgs e) {
			_trackBar.SetActiveFrame(10);
		}

		/// <summary>
		/// リンク変更データを登録
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btRegister_Click(object sender, EventArgs e) {
			// The trackbar's RecFrames flags are what RecMorph reads to choose which frames to
			// write.
			_trackBar.RegisterRec();
		}
		
		/// <summary>
		/// リンク変更データクリア
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btClear_Click(object sender, EventArgs e) {
			_trackBar.ClearRec();
		}

		/// <summary>
		/// 紐づけ解除ボタンが押されたら
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tsmiRemoveLink_Click(object sender, EventArgs e) {
			//紐づけ中にしか呼ばれないはず。
			if (_event.State != linkEvManager.PointType.LinkLine) return;
			// Removes every video link of the morph point the event manager has selected, not just
			// one line.
			LinkPoint.Remove(_event.MorphPointID);
			UpdateImage();
		}
	}
}
