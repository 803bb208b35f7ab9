/*
 * Records, for each morph vertex, which tracked video points it is linked to and with what weight.
 * Link adds a pair once, ignoring repeats, and creates the vertex's list on first use. Remove
 * drops every link of a vertex, and the Find overloads return null when nothing matches.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using cm;
using inputPlugin;
using prPlugin;

namespace vttImportMorph {
	//リンク動画点
	class linkVideoPoint {
		public float power;	//影響度
		public int index;	//動画点
	}

	//リンクしているかどうかの情報
	class linkPoint {
		//モーフ点ID->[リンク情報]
		private Dictionary<int, List<linkVideoPoint>> _linkList;

		//読み込み専用
		public Dictionary<int, List<linkVideoPoint>> LinkList {
			// The getter hands out the live dictionary, so callers can change links without going
			// through Link.
			get { return _linkList; }
			private set { _linkList = value; }
		}

		//コンストラクタ
		public linkPoint() {
			LinkList = new Dictionary<int, List<linkVideoPoint>>();
		}

		//モーフ点IDから紐づく動画点情報を検索
		internal List<linkVideoPoint> Find(int morphID) {
			if (LinkList.ContainsKey(morphID)) {
				return LinkList[morphID];
			}
			return null;
		}

		//モーフ点IDと動画点以下同文
		internal linkVideoPoint Find(int morphID, int videoID) {
			if (!LinkList.ContainsKey(morphID)) return null;
			foreach (var e in LinkList[morphID]) {
				if (e.index == videoID) return e;
			}
			return null;
		}

		//リンク情報削除
		internal void Remove(int morphID) {
			if (LinkList.ContainsKey(morphID)) {
				LinkList.Remove(morphID);
			}
		}

		//モーフ点IDと動画点をリンクする
		public void Link(int morphID,int videoID) {
			List<linkVideoPoint> objs=null;
			if (LinkList.ContainsKey(morphID)) {
				if (Find(morphID, videoID) != null) return;
				objs = LinkList[morphID];
			}else {
				objs = new List<linkVideoPoint>();
				LinkList.Add(morphID, objs);
			}
			linkVideoPoint add = new linkVideoPoint();
			add.index = videoID;
			// New links always start at weight 1.
			add.power = 1;
			objs.Add(add);
		}
	}
}
