/*
 * Calls each plug-in through the entry points the host uses and checks what it returns or hands to
 * a TestHost. The dialog tests start Ui.Drive before CallInput, because CallInput blocks in a
 * modal dialog and only the timer's steps, ticking inside that dialog's message loop, can click
 * through it; the using disposes the timer afterwards. MorphHost, WriteVtt and RunTrackingImport
 * build the host, the tracking file and the whole link-dialog run that RuleTests reuses, with room
 * for extra steps before recording.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using prPlugin;
using Xunit;

// One test for each plug-in, called the way the host calls it.
public class PluginTests
{
    [Fact]
    public void ClockGivesTheCurrentTimeAndZeroForOtherNames()
    {
        prEventListener clock = new ListenerPlugin.BaseEventListener();
        // Reading DateTime.Now before and after lets the test pass when a field rolls over between
        // the reads, e.g. 59 seconds before and 0 after.
        DateTime before = DateTime.Now;
        int[] got = { clock.GetValue("Hour", 0), clock.GetValue("Minute", 0), clock.GetValue("Second", 0) };
        DateTime after = DateTime.Now;
        Assert.Contains(got[0], new[] { before.Hour, after.Hour });
        Assert.Contains(got[1], new[] { before.Minute, after.Minute });
        Assert.Contains(got[2], new[] { before.Second, after.Second });
        Assert.Equal(0, clock.GetValue("Day", 0));
    }

    [Fact]
    public void ImageLoaderReadsPngAndRefusesOtherData()
    {
        prImageLoader loader = new ImagePlugin.BitmapPlugin();
        Assert.Contains(".png", loader.SupportExt());

        var png = new MemoryStream();
        new Bitmap(7, 5).Save(png, ImageFormat.Png);
        // Save leaves the stream at its end; without rewinding, the loader would start reading
        // after the image.
        png.Position = 0;
        Assert.Equal(new Size(7, 5), loader.CreateBmp(png).Size);
        // Eight bytes that are no image must give null, not an exception.
        Assert.Null(loader.CreateBmp(new MemoryStream(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 })));
    }

    internal static TestHost MorphHost(int parts)
    {
        // The constructor already put Base, the rectangle (0,0),(80,0),(80,60),(0,60), in
        // Parts[0], so the added parts with PartsID 10, 20, ... follow at indexes 1 and up.
        var host = new TestHost(0, 0, 80, 0, 80, 60, 0, 60) { ActiveFrame = 5 };
        for (int i = 1; i <= parts; i++) host.Parts.Add(new StateMorphParts { PartsID = i * 10, Name = "part" + i });
        return host;
    }

    [Fact]
    public void BatchRegistrationSetsThePartsAtTheFrameInterval()
    {
        TestHost host = MorphHost(2);
        bool ret;
        using (Ui.Drive(() =>
        {
            var lbMst = Ui.Find<ListBox>(Ui.Top, "lbMst");
            lbMst.ClearSelected();
            // Indexes 1 and 2 are part1 and part2, since Base sits at index 0; the expected
            // PartsIDs 10 and 20 bear this out.
            lbMst.SetSelected(1, true);
            lbMst.SetSelected(2, true);
            Ui.PopupClick(lbMst, "登録");
            Ui.Find<NumericUpDown>(Ui.Top, "nudAddFrame").Value = 3;
            Ui.Find<Button>(Ui.Top, "btOK").PerformClick();
            return true;
        }))
            ret = new inputPlugin.morphRegister().CallInput(host);

        Assert.True(ret);
        // Each tuple is element, frame, value: the first part lands at ActiveFrame 5 and the next
        // 3 frames later at 8, following nudAddFrame.
        Assert.Equal(new[] { "0 5 10", "0 8 20" }, host.ElemStates.Select(s => s.Item1 + " " + s.Item2 + " " + ((State1I)s.Item3).Value));
        Assert.All(host.ElemStates, s => Assert.Equal(evState.MorphControl, s.Item3.GetState));
    }

    // Writes a .vtt file with its video image: point 0 moves, point 1 stands; frame 2 moves less than the threshold.
    internal static string WriteVtt()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        new Bitmap(100, 60).Save(Path.Combine(dir, "clip.png"), ImageFormat.Png);
        string path = Path.Combine(dir, "track.vtt");
        // Point 0 goes from (30,30) to (33,31), then only 0.2 and 0.1 further at frame 2, then to
        // (36,33) at frame 3.
        File.WriteAllText(path, "(video \"clip.avi\")\n(video_image \"clip.png\")\n" +
            "(point 0 (p 0 30 30) (p 1 33 31) (p 2 33.2 31.1) (p 3 36 33))\n" +
            "(point 1 (p 0 60 40) (p 1 60 40) (p 2 60 40) (p 3 60 40))\n");
        return path;
    }

    // The link dialog: loads the .vtt, links video point 0 to morph point 4, runs the extra steps,
    // marks the frames 0..3 with 登録 and presses OK.
    internal static bool RunTrackingImport(TestHost host, string vtt, params Func<bool>[] more)
    {
        Func<bool>[] steps = new Func<bool>[] {
            () =>
            {
                // the menu item opens the file dialog: click it after this tick, so the timer goes on in the dialog
                ToolStripMenuItem load = Ui.MenuItem(Ui.Find<MenuStrip>(Ui.Top, null), "特徴点ファイル読み込み");
                Ui.Top.BeginInvoke((Action)load.PerformClick);
                return true;
            },
            () =>
            {
                // the file dialog: type the path and press Open
                if (Ui.Top.Name == "linkDialog") return false;
                // The check above retries this step until the file dialog, not linkDialog, is on
                // top; its focused control takes the path.
                Ui.Top.ActiveControl.Text = vtt;
                Ui.All(Ui.Top).OfType<Button>().First(b => b.Text.Contains("Open")).PerformClick();
                return true;
            },
            () =>
            {
                if (Ui.Top.Name != "linkDialog") return false;
                Control panel = Ui.Find<Panel>(Ui.Top, "pImage").Controls[0];
                // Video point 0 at (30,30) is shown at (110,30), 80 pixels to the right; pressing
                // there and releasing at (21,20), next to morph point 4 at (20,20), links the two.
                Ui.Mouse(panel, "Move", MouseButtons.None, 110, 30);
                Ui.Mouse(panel, "Down", MouseButtons.Left, 110, 30);
                Ui.Mouse(panel, "Move", MouseButtons.Left, 60, 25);
                Ui.Mouse(panel, "Move", MouseButtons.Left, 21, 20);
                Ui.Mouse(panel, "Up", MouseButtons.Left, 21, 20);
                return true;
            } };
        Func<bool> record = () =>
        {
            // Runs after the fixed steps and any extra ones, so the link is in place before frames
            // are marked and OK sends the result.
            Ui.Find<Button>(Ui.Top, "btAddTen").PerformClick();
            Ui.Find<Button>(Ui.Top, "btRegister").PerformClick();
            Ui.Find<Button>(Ui.Top, "btOK").PerformClick();
            return true;
        };
        using (Ui.Drive(steps.Concat(more).Concat(new[] { record }).ToArray()))
            return new inputPlugin.vttImportMorph().CallInput(host);
    }

    [Fact]
    public void TrackingImportRecordsLinkedVertexMotionAsNewParts()
    {
        // Vertices 0 to 3 form the rectangle; vertex 4 (20,20) and vertex 5 (50,40) lie inside it,
        // and only vertex 4 gets a link.
        var host = new TestHost(0, 0, 80, 0, 80, 60, 0, 60, 20, 20, 50, 40);
        Assert.True(RunTrackingImport(host, WriteVtt()));

        StateMorph sent = Assert.Single(host.ObjStates);
        // frames 0 and 1; frame 2 moved less than the threshold and gives no part of its own
        Assert.Equal(2, sent.Parts.Count);
        Assert.All(sent.Parts, p => Assert.Equal(StateMorphParts.Control.Add, p.ControlType));
        Assert.Equal(new prVector2(20, 20), sent.Parts[0].VertexList[4]);
        // The expected values scale the base coordinate by the video point's move from frame 0:
        // 20*33/30 = 22 in X and 20*31/30 in Y.
        Assert.Equal(22f, sent.Parts[1].VertexList[4].X, 3);
        Assert.Equal(20 * 31 / 30f, sent.Parts[1].VertexList[4].Y, 3);
        Assert.All(sent.Parts, p => Assert.Equal(new prVector2(50, 40), p.VertexList[5]));
        Assert.All(sent.Parts, p => Assert.Equal(host.Base.VertexList.Take(4), p.VertexList.Take(4)));
    }

    [Fact]
    public void StateHandedToTheHostKeepsItsCloneAndMapsToItsEvState()
    {
        var state = new State1I(State1I.StateType.MorphControl, 3);
        StateBase kept = state.Clone();
        state.Value = 4;
        state.State = State1I.StateType.Mask;
        Assert.Equal(3, ((State1I)kept).Value);
        Assert.Equal(evState.MorphControl, kept.GetState);

        var morph = new StateMorph();
        morph.Parts.Add(new StateMorphParts());
        morph.Parts[0].VertexList.Add(new prVector2(1, 2));
        morph.Base = morph.Parts[0];
        morph.IndexList = new ReadOnlyCollection<short>(new short[] { 0, 1, 2 });
        var keptMorph = (StateMorph)morph.Clone();
        // Base and Parts[0] are one object here; the copy's Parts[0] and Base both still read
        // (1,2) after the original vertex changes.
        morph.Parts[0].VertexList[0] = new prVector2(9, 9);
        Assert.Equal(new prVector2(1, 2), keptMorph.Parts[0].VertexList[0]);
        Assert.Equal(new prVector2(1, 2), keptMorph.Base.VertexList[0]);
        Assert.Equal(new short[] { 0, 1, 2 }, keptMorph.IndexList);

        // Enum.GetValues lists the members sorted by their underlying values, so each expected
        // evState lines up with a StateType in that order.
        Assert.Equal(new[] { evState.MaskAlpha, evState.Priority, evState.Num, evState.Volume, evState.Pan, evState.MorphControl },
            Enum.GetValues(typeof(State1I.StateType)).Cast<State1I.StateType>().Select(t => new State1I(t, 0).GetState).ToArray());
        Assert.Equal(new[] { evState.Pos, evState.Scale, evState.Center, evState.Size, evState.UV },
            Enum.GetValues(typeof(State2F.StateType)).Cast<State2F.StateType>().Select(t => new State2F(t, 0, 0).GetState).ToArray());
        Assert.Equal(evState.Rot, new StateRot().Clone().GetState);
    }
}
