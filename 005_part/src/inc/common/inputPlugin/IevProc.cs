/*
 * Contract for one mouse drag gesture: a start test on press, a step per move, and a finish on
 * release.
 */
using System.Windows.Forms;

namespace inputPlugin
{
    interface IevProc
    {
        bool IsStart(evManager manager, MouseEventArgs e);
        bool DoEvent(evManager manager, MouseEventArgs e);
        void End(evManager manager, MouseEventArgs e);
    }
}
