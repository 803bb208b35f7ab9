/*
 * Drag gesture that links a video point to a morph point. It starts only when the manager's hover
 * state is Video, and it remembers that video point ID and the press location. While dragging, it
 * tracks the morph point under the pointer and shows a red preview line to it. On release over a
 * morph point, it replaces that point's existing link with one to the video point.
 */
using System.Collections.Generic;

using System.Windows.Forms;
using vttImportMorph;

namespace inputPlugin
{
    class leVideoPointLink : IevProc
    {
        int _videoID;

        int _morphID;


        System.Drawing.Point _startPos;

        public bool IsStart(evManager manager, MouseEventArgs e)
        {
            linkEvManager eMgr = (linkEvManager)manager;
            if (eMgr.State != linkEvManager.PointType.Video) return false;
            _videoID = eMgr.VideoPointID;
            // -1 means no morph target yet. End skips linking if it is still -1 on release.
            _morphID = -1;

            _startPos = e.Location;
            return true;
        }

        public bool DoEvent(evManager manager, MouseEventArgs e)
        {
            linkEvManager eMgr = (linkEvManager)manager;
            linkDialog dialog = eMgr.LinkDialog;

            int id = 0;
            if (eMgr.GetOnMousePos(e, out id) == linkEvManager.PointType.Morph)
                _morphID = id;
            else
                _morphID = -1;
            // Highlights the morph point under the pointer, or clears the highlight when none is
            // hit.
            dialog.DrawManager.EditDraw.TargetMorphID = _morphID;
            dialog.DrawManager.EditDraw.SetEditingLine(_startPos, e.Location);
            dialog.UpdateImage();
            return true;
        }

        public void End(evManager manager, MouseEventArgs e)
        {
            linkEvManager eMgr = (linkEvManager)manager;

            linkDialog dialog = eMgr.LinkDialog;

            if (_morphID != -1)
            {
                dialog.LinkPoint.Remove(_morphID);
                dialog.LinkPoint.Link(_morphID, _videoID);
            }

            dialog.DrawManager.EditDraw.ClearEditingLine();
            dialog.DrawManager.EditDraw.TargetMorphID = -1;
            dialog.UpdateImage();
        }
    }
}
