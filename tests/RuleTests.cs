/*
 * Checks the refusals, cancels and small rules under the two input plug-ins: wrong object types,
 * Cancel, the register list, the cmTrackbar frame lines and marks, the link table, the
 * point-to-segment distance and unlinking in the tracking dialog. Plug-in tests run both inputs or
 * drive one dialog with Ui.Drive, then check what reached the TestHost.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using cm;
using prPlugin;
using vttImportMorph;
using Xunit;

// The rules and error paths that the plug-ins rest on.
public class RuleTests
{
    static prInput[] Inputs => new prInput[] { new inputPlugin.morphRegister(), new inputPlugin.vttImportMorph() };

    [Fact]
    public void InputsRefuseAnElementOrObjectThatIsNoMorph()
    {
        foreach (prInput input in Inputs)
        {
            // Both types are Texture, so each input has to stop with a message box and send
            // nothing.
            var host = new TestHost(0, 0) { ObjectType = evObject.Texture, ElemType = evObject.Texture };
            bool shown = false;
            bool ret;
            using (Ui.Drive(() =>
            {
                // the message box (a form of WinForms itself, not a plug-in's dialog): close it
                if (Ui.Top == null) return false;
                shown = Ui.Top.GetType().Assembly == typeof(Form).Assembly;
                Ui.Top.Close();
                return true;
            }))
                ret = input.CallInput(host);

            Assert.False(ret);
            Assert.True(shown);
            Assert.Empty(host.ElemStates);
            Assert.Empty(host.ObjStates);
        }
    }

    [Fact]
    public void CancelSendsNothing()
    {
        foreach (prInput input in Inputs)
        {
            TestHost host = PluginTests.MorphHost(1);
            bool ret;
            using (Ui.Drive(() =>
            {
                if (Ui.Top == null) return false;
                // Only regDialog has lbMst; registering one part first makes Cancel drop a filled
                // list rather than an empty one.
                if (Ui.Top.Name == "regDialog")
                    Ui.PopupClick(Ui.Find<ListBox>(Ui.Top, "lbMst"), "登録");
                Ui.Find<Button>(Ui.Top, "btCancel").PerformClick();
                return true;
            }))
                ret = input.CallInput(host);

            Assert.False(ret);
            Assert.Empty(host.ElemStates);
            Assert.Empty(host.ObjStates);
        }
    }

    [Fact]
    public void RegisteredPartsShowOnTheRightAndRemoveTakesTheSelectedOnes()
    {
        TestHost host = PluginTests.MorphHost(2);
        int shown = -1;
        using (Ui.Drive(() =>
        {
            var lbMst = Ui.Find<ListBox>(Ui.Top, "lbMst");
            // Indexes 0 to 2 are Base, part1 and part2, so all three appear on the right.
            for (int i = 0; i < 3; i++) lbMst.SetSelected(i, true);
            Ui.PopupClick(lbMst, "登録");
            var lbRegister = Ui.Find<morphRegister.regDialog.MyListBox>(Ui.Top, null);
            shown = lbRegister.Items.Count;
            lbRegister.ClearSelected();
            // Index 1 is part1, PartsID 10; removing it leaves Base (PartsID 0) and part2 (20),
            // sent at frames 5 and 6 with no gap.
            lbRegister.SetSelected(1, true);
            Ui.PopupClick(lbRegister, "削除");
            Ui.Find<Button>(Ui.Top, "btOK").PerformClick();
            return true;
        }))
            Assert.True(new inputPlugin.morphRegister().CallInput(host));

        Assert.Equal(3, shown);
        Assert.Equal(new[] { 0, 20 }, host.ElemStates.Select(s => ((State1I)s.Item3).Value));
        Assert.Equal(new[] { 5, 6 }, host.ElemStates.Select(s => s.Item2));
    }

    static cmTrackbar Trackbar(int maxFrame)
    {
        // Frames run 0..maxFrame, so RecFrames holds maxFrame + 1 flags, as the asserts count.
        var bar = new cmTrackbar();
        bar.Init(new Panel { Width = 100 });
        bar.SetMaxFrame(maxFrame);
        return bar;
    }

    [Fact]
    public void TrackbarFrameStaysInRange()
    {
        cmTrackbar bar = Trackbar(5);
        bar.SetActiveFrame(10);
        // 10 is clamped to the last frame 5; the asserts then expect 4 after -1 and 0 after -10,
        // so the frame stays within 0..5.
        Assert.Equal(5, bar.ActiveFrame);
        bar.SetActiveFrame(-1);
        Assert.Equal(4, bar.ActiveFrame);
        bar.SetActiveFrame(-10);
        Assert.Equal(0, bar.ActiveFrame);

        // a shorter file brings both frame lines into its range
        bar.SetActiveFrame(10);
        bar.LastEditFrame = cmTrackbar.FrameType.Frame2;
        bar.SetActiveFrame(10);
        // Both frame lines stand at 5; SetMaxFrame(2) pulls them to 2, so RegisterRec without a
        // range marks frame 2 and, with a range from 2 to before 2, marks nothing more.
        bar.SetMaxFrame(2);
        bar.RegisterRec();
        bar.EnableRange = true;
        bar.RegisterRec();
        Assert.Equal(new[] { false, false, true }, bar.RecFrames.Cast<bool>());
        Assert.Equal(2, bar.ActiveFrame);
    }

    [Fact]
    public void RegisterAndClearMarkTheRangeFromStartToBeforeEnd()
    {
        cmTrackbar bar = Trackbar(6);
        bar.EnableRange = true;
        bar.SetActiveFrame(5);
        bar.LastEditFrame = cmTrackbar.FrameType.Frame2;
        bar.SetActiveFrame(1);
        bar.RegisterRec();
        // Frame2 at 1 and Frame1 at 5 mark frames 1 to 4; the end frame 5 stays unmarked.
        Assert.Equal(new[] { false, true, true, true, true, false, false }, bar.RecFrames.Cast<bool>());

        bar.LastEditFrame = cmTrackbar.FrameType.Frame1;
        bar.SetActiveFrame(-2);
        bar.ClearRec();
        // The asserts expect 1 and 2 cleared and 3 and 4 kept, so after -2 the range ends before
        // frame 3.
        Assert.Equal(new[] { false, false, false, true, true, false, false }, bar.RecFrames.Cast<bool>());

        // without a range, 登録 at the last frame marks that frame
        bar.EnableRange = false;
        bar.SetActiveFrame(10);
        bar.RegisterRec();
        Assert.Equal(new[] { false, false, false, true, true, false, true }, bar.RecFrames.Cast<bool>());
    }

    [Fact]
    public void LastFrameMarkedAloneGivesItsPart()
    {
        var host = new TestHost(0, 0, 80, 0, 80, 60, 0, 60, 20, 20, 50, 40);
        Assert.True(PluginTests.RunTrackingImport(host, PluginTests.WriteVtt(), () =>
        {
            // With cbRange off, the recording marks one frame; the part's vertex 4 at 20*36/30 =
            // 24 and 20*33/30 = 22 is that of frame 3, the track's last.
            Ui.Find<CheckBox>(Ui.Top, "cbRange").Checked = false;
            return true;
        }));

        StateMorphParts part = Assert.Single(Assert.Single(host.ObjStates).Parts);
        Assert.Equal(24f, part.VertexList[4].X, 3);
        Assert.Equal(22f, part.VertexList[4].Y, 3);
    }

    [Fact]
    public void LinkKeepsOnePerPairAndRemoveDropsTheMorphPointsLinks()
    {
        var links = new linkPoint();
        links.Link(4, 0);
        // A repeated link is kept once, so Find(4) lists video points 0 and 1 only.
        links.Link(4, 0);
        links.Link(4, 1);
        links.Link(5, 0);
        Assert.Equal(new[] { 0, 1 }, links.Find(4).Select(l => l.index));

        // Remove(4) drops every link of morph point 4 and leaves morph point 5's link.
        links.Remove(4);
        Assert.Null(links.Find(4));
        Assert.NotNull(links.Find(5, 0));
    }

    [Fact]
    public void LinePointLengthIsToTheSegmentOrItsNearestEnd()
    {
        PointF a = new PointF(0, 0), b = new PointF(10, 0);
        // (5,3) lies over the segment, 3 away; (-3,4) is past a and (13,-4) past b, each 5 from
        // that end as a 3-4-5 triangle.
        Assert.Equal(3, vttImportUtil.GetLinePointLen(a, b, new PointF(5, 3)), 5);
        Assert.Equal(5, vttImportUtil.GetLinePointLen(a, b, new PointF(-3, 4)), 5);
        Assert.Equal(5, vttImportUtil.GetLinePointLen(a, b, new PointF(13, -4)), 5);
    }

    [Fact]
    public void UnlinkedVertexMovesNoMoreAndAClickOnAVideoPointLinksNothing()
    {
        var host = new TestHost(0, 0, 80, 0, 80, 60, 0, 60, 20, 20, 50, 40);
        Assert.True(PluginTests.RunTrackingImport(host, PluginTests.WriteVtt(), () =>
        {
            // right-click on the link line, half way from the morph point (20,20) to the video point (30+80,30)
            Control panel = Ui.Find<Panel>(Ui.Top, "pImage").Controls[0];
            Ui.Mouse(panel, "Move", MouseButtons.None, 65, 25);
            Ui.PopupClick(panel, "リンクを解除", 65, 25);
            // a press and release on video point 0, no drag
            Ui.Mouse(panel, "Move", MouseButtons.None, 110, 30);
            Ui.Mouse(panel, "Down", MouseButtons.Left, 110, 30);
            Ui.Mouse(panel, "Up", MouseButtons.Left, 110, 30);
            return true;
        }));

        // With its link removed and no new one made, vertex 4 stays at (20,20) in every part.
        Assert.All(Assert.Single(host.ObjStates).Parts, p => Assert.Equal(new prVector2(20, 20), p.VertexList[4]));
    }
}
