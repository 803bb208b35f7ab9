using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using cm;
using inputPlugin;
using prPlugin;

namespace vttImportMorph {
	class vttImportUtil {


		/// <summary>
		/// モーフデータを記録する（制御点に）
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="Morph"></param>
		/// <param name="drawManager"></param>
		/// <param name="before"></param>
		/// <param name="tbar"></param>
		/// <returns></returns>
		internal static bool RecMorphData(prSendEvent sender, StateMorph Morph, ldManager drawManager, int[] before, cmTrackbar tbar) {
			int id = sender.ActiveObject;
			var data = new StateMorph();	//設定モーフ値
			var sameBefore = new List<int>();	//登録したフレームを記憶
			for (int i = 0; i <= tbar.MaxFrame; ++i) {
				//録画しない
				if (!tbar.RecFrames[i]) continue;

				//同じフレームは登録しない
				if(sameBefore.Contains(before[i])){
					continue;
				}
				var parts = Morph.Base.Clone();
				parts.ControlType = StateMorphParts.Control.Add;
				// Vertices that DoOutPoint does not report keep their base position.
				drawManager.DoOutPoint(i, (morphID, x, y) => {
					parts.VertexList[morphID] = new prVector2(x, y);
				});
				sameBefore.Add(before[i]);
				data.Parts.Add(parts);
			}
			sender.SetObjState(id, data);
			return true;
		}

		/// <summary>
		/// 座標上に点があるかどうか
		/// </summary>
		/// <param name="e"></param>
		/// <param name="x">検索座標</param>
		/// <param name="y">対象座標</param>
		/// <param name="len">許容距離</param>
		/// <returns></returns>
		internal static bool IsHit(MouseEventArgs e, float x, float y, float len) {
			float dx=e.X-x;
			float dy=e.Y-y;
			// A distance exactly equal to len counts as a hit.
			return (float)Math.Sqrt(dx*dx + dy*dy)<=len;
		}

		/// <summary>
		/// ベクトルの長さを返す
		/// </summary>
		/// <param name="fX"></param>
		/// <param name="fY"></param>
		/// <returns></returns>
		public static double GetDistance(float fX, float fY) {
			return Math.Sqrt(fX * fX + fY * fY);
		}

		/// <summary>
		/// startPos と endPosを両端とした線分に対する checkPos の 距離を返す
		/// </summary>
		/// <param name="startPos">直線始点</param>
		/// <param name="endPos">直線終点</param>
		/// <param name="checkPos">対象点</param>
		/// <returns></returns>
		public static double GetLinePointLen(PointF startPos, PointF endPos, PointF checkPos) {

			// 点-終点　と　始点-終点の内積から、　checkPos が 終点からstartPos側に直交する範囲内にあるかを判定し、
			// 範囲外なら 終点からの長さを返す。　
			{
				float fTerminalCheckVectorX = checkPos.X - endPos.X;
				float fTerminalCheckVectorY = checkPos.Y - endPos.Y;
				float fTerminalVectorX = startPos.X - endPos.X;
				float fTerminalVectorY = startPos.Y - endPos.Y;

				float fTerminalInnerResult = (fTerminalVectorX * fTerminalCheckVectorX) + (fTerminalVectorY * fTerminalCheckVectorY);
				// This uses < while the start check below uses <=. When start equals end, this
				// test gives 0 and passes, and the one below returns the distance to start before
				// the division by a zero length can happen.
				if (fTerminalInnerResult < 0) {
					return GetDistance(fTerminalCheckVectorX, fTerminalCheckVectorY);
				}
			}

			// 点-始点　と　終点-始点の内積から、　checkPos が 始点からendPos側に直交する範囲内にあるかを判定し、
			// 範囲外なら 始点からの長さを返す。　
			{
				float fStartCheckVectorX = checkPos.X - startPos.X;
				float fStartCheckVectorY = checkPos.Y - startPos.Y;
				float fStartVectorX = endPos.X - startPos.X;
				float fStartVectorY = endPos.Y - startPos.Y;

				float fStartInnerResult = (fStartVectorX * fStartCheckVectorX) + (fStartVectorY * fStartCheckVectorY);
				if (fStartInnerResult <= 0) {
					return GetDistance(fStartCheckVectorX, fStartCheckVectorY);
				}
			}

			// 範囲内なら 外積を使って直線からの距離ベクトルを取得し、長さを返す。
			// （vector_ab.x * vector_ap.y) - (vector_ab.y * vector_ap.x);
			return Math.Abs((startPos.Y - endPos.Y) * (checkPos.X - endPos.X) - (startPos.X - endPos.X) * (checkPos.Y - endPos.Y)) / GetDistance(startPos.X - endPos.X, startPos.Y - endPos.Y);
		}
	}
}
