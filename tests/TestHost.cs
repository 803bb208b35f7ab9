/*
 * Plays the host and the user: TestHost answers the plug-in's queries from its public fields and
 * records each state it is sent, and Ui clicks through the modal dialogs the plug-ins open. Ui
 * works on Application.OpenForms and a WinForms timer that ticks inside whichever modal loop is
 * running, so a test starts Drive before the plug-in call and disposes it after. Host members that
 * throw NotSupportedException make an unexpected call fail the test.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using prPlugin;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The host's part, as the animation tool plays it: one morph object shown by one element.
class TestHost : prSendEvent
{
    public evObject ObjectType = evObject.Morph;
    public evObject ElemType = evObject.Morph;
    public Bitmap Image = new Bitmap(80, 60);
    public StateMorphParts Base = new StateMorphParts { Name = "base" };
    public List<StateMorphParts> Parts = new List<StateMorphParts>();
    public List<Tuple<int, int, StateBase>> ElemStates = new List<Tuple<int, int, StateBase>>();
    public List<StateMorph> ObjStates = new List<StateMorph>();

    public TestHost(params float[] xy)
    {
        // xy holds x,y pairs; an odd count throws on the last xy[i + 1]. Base goes into Parts
        // first, at index 0.
        for (int i = 0; i < xy.Length; i += 2) Base.VertexList.Add(new prVector2(xy[i], xy[i + 1]));
        Parts.Add(Base);
    }

    public int ActiveFrame { get; set; }
    public int ActiveElem => 0;
    public int ActiveObject => 0;
    public evObject GetObjectType(int objectID) => ObjectType;
    public evObject GetElemType(int elemID) => ElemType;
    public int GetElemObject(int elemID) => 0;
    public Bitmap GetObjectImgae(int objID) => Image;

    public bool GetObjState(int objectID, StateBase state)
    {
        // Any state other than StateMorph throws InvalidCastException. Base and the part objects
        // are handed over as they are, only the list is new, and the index list is the rectangle's
        // two triangles over vertices 0..3 whatever the vertex count.
        var morph = (StateMorph)state;
        morph.Base = Base;
        morph.Parts = new List<StateMorphParts>(Parts);
        morph.IndexList = new ReadOnlyCollection<short>(new short[] { 0, 1, 2, 0, 2, 3 });
        return true;
    }

    public bool SetObjState(int objectID, StateBase state)
    {
        // Cloning keeps the recorded state fixed if the plug-in changes or reuses its object
        // afterwards.
        ObjStates.Add((StateMorph)state.Clone());
        return true;
    }

    public bool SetElemState(int elemID, int frame, StateBase state)
    {
        ElemStates.Add(Tuple.Create(elemID, frame, state.Clone()));
        return true;
    }

    public int RegisterResource(string name) => throw new NotSupportedException();
    public void DoAllResource(CallResouceID func) => throw new NotSupportedException();
    public int CreateObject(evObject objectType, int resourceID) => throw new NotSupportedException();
    public void AddResource(int objectID, int resourceID) => throw new NotSupportedException();
    public void DoAllObject(CallObjectID func) => throw new NotSupportedException();
    public int CreateElem(int objectID) => throw new NotSupportedException();
    public bool GetElemState(int elemID, int frame, StateBase state) => throw new NotSupportedException();
    public void DoSelectElem(CallElemID func) => throw new NotSupportedException();
    public void DoAllElem(CallElemID func) => throw new NotSupportedException();
    public void SetKeyJump(KeyTarget key, evJumpType type) => throw new NotSupportedException();
    public void AddKeySpeedHermite(KeyTarget key, float rate, float value, float sx, float sy, float ex, float ey) => throw new NotSupportedException();
    public void AddKeySpeedLiner(KeyTarget key, float rate, float value) => throw new NotSupportedException();
    public void AddKeySpeedPoint(KeyTarget key, float rate, float value) => throw new NotSupportedException();
    public void AddKeySpeedSaw(KeyTarget key, float rate, float value, float num, float scale) => throw new NotSupportedException();
    public void Clear() => throw new NotSupportedException();
}

// Drives modal dialogs from a WinForms timer on the UI thread, as a user would.
static class Ui
{
    // Runs the steps in turn, one a tick; a step that returns false is tried again.
    // Past the deadline every open form is closed, so no test waits on a dialog.
    public static IDisposable Drive(params Func<bool>[] steps)
    {
        var timer = new Timer { Interval = 50 };
        int next = 0;
        DateTime deadline = DateTime.Now.AddSeconds(20);
        timer.Tick += (s, e) =>
        {
            // The deadline is checked before the step count, so a timer left undisposed still
            // closes every form after 20 seconds, steps done or not.
            if (DateTime.Now > deadline)
            {
                timer.Stop();
                // ToList copies the list first, since closing a form removes it from OpenForms
                // during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
                return;
            }
            if (next >= steps.Length) return;
            // next moves on before the step runs, so a nested tick during a step that blocks in a
            // modal loop takes the following step; false sets it back to i for a retry.
            int i = next++;
            if (!steps[i]()) next = i;
        };
        timer.Start();
        return timer;
    }

    /// <summary>
    /// The most recently opened form, or null when none is open.
    /// </summary>
    public static Form Top => Application.OpenForms.Cast<Form>().LastOrDefault();

    public static IEnumerable<Control> All(Control root) =>
        root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

    /// <summary>
    /// A null name takes the first control of type T; no match throws InvalidOperationException
    /// from First.
    /// </summary>
    public static T Find<T>(Control root, string name) where T : Control =>
        All(root).OfType<T>().First(c => name == null || c.Name == name);

    /// <summary>
    /// Searches top-level items and their direct drop-down items only, matching by text prefix.
    /// </summary>
    public static ToolStripMenuItem MenuItem(ToolStrip strip, string text) =>
        strip.Items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(i.DropDownItems.OfType<ToolStripMenuItem>()))
            .First(i => i.Text.StartsWith(text));

    // Right-click: the control gets WM_CONTEXTMENU, the menu opens (Opening runs); then one item is clicked.
    public static void PopupClick(Control on, string text, int x = 5, int y = 5)
    {
        Point p = on.PointToScreen(new Point(x, y));
        // 0x7B is WM_CONTEXTMENU; lParam packs the screen point, y in the high 16 bits and x in
        // the low. WndProc is protected, hence the reflection call.
        var m = Message.Create(on.Handle, 0x7B, on.Handle, (IntPtr)((p.Y << 16) | p.X));
        typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(on, new object[] { m });
        // If no control up the chain has a menu, owner becomes null and the loop throws
        // NullReferenceException.
        Control owner = on;
        while (owner.ContextMenuStrip == null) owner = owner.Parent;    // a control without a menu shows its parent's
        MenuItem(owner.ContextMenuStrip, text).PerformClick();
        owner.ContextMenuStrip.Close();
    }

    /// <summary>
    /// Calls the protected OnMouseMove, OnMouseDown or OnMouseUp named by evt, with no clicks and
    /// no wheel delta, so the control's own handlers run as for a real mouse.
    /// </summary>
    public static void Mouse(Control on, string evt, MouseButtons button, int x, int y) =>
        typeof(Control).GetMethod("OnMouse" + evt, BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(on, new object[] { new MouseEventArgs(button, 0, x, y, 0) });
}
