// これらのプラグインを読み込むホスト (2D アニメーションツール) の代わりをする例。
// モーフオブジェクト 0 と、それを表示する要素 0 だけを持ち、プラグインの呼ぶメンバだけに答える。
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using prPlugin;

namespace HostExample
{
    /// <summary>
    /// Minimal prSendEvent host. Object 0 is a morph built from the given image and vertices, and
    /// element 0 shows it. GetObjState hands out the current parts, SetObjState takes added parts
    /// back, and SetElemState records per-frame element states.
    /// </summary>
    class Host : prSendEvent
    {
        Bitmap _image;
        /// <summary>
        /// _base is part 0 and also the first entry of _parts, so both refer to the same object.
        /// </summary>
        StateMorphParts _base;
        List<StateMorphParts> _parts;
        /// <summary>
        /// Two triangles over the first four vertices, which Main sets to the image corners in
        /// order. Vertices added from arguments are not indexed.
        /// </summary>
        ReadOnlyCollection<short> _indexList;
        /// <summary>
        /// Keyed by element and frame; a second state for the same pair replaces the first.
        /// </summary>
        Dictionary<Tuple<int, int>, StateBase> _elemStates = new Dictionary<Tuple<int, int>, StateBase>();

        public Host(Bitmap image, IEnumerable<prVector2> vertices)
        {
            _image = image;
            _base = new StateMorphParts();
            _base.PartsID = 0;
            _base.Name = "base";
            _base.VertexList.AddRange(vertices);
            _parts = new List<StateMorphParts> { _base };
            _indexList = new ReadOnlyCollection<short>(new short[] { 0, 1, 2, 0, 2, 3 });
        }

        public int ActiveFrame { get { return 0; } }
        public int ActiveElem { get { return 0; } }
        public int ActiveObject { get { return 0; } }

        public evObject GetObjectType(int objectID) { return objectID == 0 ? evObject.Morph : evObject.Unknown; }
        public evObject GetElemType(int elemID) { return elemID == 0 ? evObject.Morph : evObject.Unknown; }
        public int GetElemObject(int elemID) { return elemID == 0 ? 0 : -1; }
        public Bitmap GetObjectImgae(int objID) { return objID == 0 ? _image : null; }

        public bool GetObjState(int objectID, StateBase state)
        {
            StateMorph morph = state as StateMorph;
            // Returns false for any object other than 0, or for a state that is not a StateMorph,
            // and leaves the state unfilled in that case.
            if (objectID != 0 || morph == null) return false;
            morph.Base = _base;
            // A new list is handed out, so the caller can add or remove entries without changing
            // _parts, though the part objects themselves are shared.
            morph.Parts = new List<StateMorphParts>(_parts);
            morph.IndexList = _indexList;
            return true;
        }

        // 追加パーツ (ControlType Add) を新しいパーツとして受け取る
        public bool SetObjState(int objectID, StateBase state)
        {
            StateMorph morph = state as StateMorph;
            if (objectID != 0 || morph == null) return false;
            // Parts with any other ControlType are ignored.
            foreach (StateMorphParts p in morph.Parts.Where(p => p.ControlType == StateMorphParts.Control.Add))
            {
                StateMorphParts part = p.Clone();
                // Ids follow the list length, so each id equals the part's index. With only the
                // base present, the first added part gets id 1 and the name part1, and the next
                // gets id 2.
                part.PartsID = _parts.Count;
                part.Name = "part" + part.PartsID;
                _parts.Add(part);
                Console.WriteLine("SetObjState: part {0} {1}: {2}", part.PartsID, part.Name,
                    string.Join(" ", part.VertexList.Select(v => string.Format(CultureInfo.InvariantCulture, "({0}, {1})", v.X, v.Y))));
            }
            return true;
        }

        public bool SetElemState(int elemID, int frame, StateBase state)
        {
            if (elemID != 0) return false;
            StateBase kept = state.Clone();
            _elemStates[Tuple.Create(elemID, frame)] = kept;
            // Value prints as empty when the state is not a State1I.
            Console.WriteLine("SetElemState: element {0}, frame {1}, {2} = {3}", elemID, frame, kept.GetState, (kept as State1I)?.Value);
            return true;
        }

        // ここのプラグインが呼ばないメンバ
        public int RegisterResource(string name) { throw new NotSupportedException(); }
        public void DoAllResource(CallResouceID func) { throw new NotSupportedException(); }
        public int CreateObject(evObject objectType, int resourceID) { throw new NotSupportedException(); }
        public void AddResource(int objectID, int resourceID) { throw new NotSupportedException(); }
        public void DoAllObject(CallObjectID func) { throw new NotSupportedException(); }
        public int CreateElem(int objectID) { throw new NotSupportedException(); }
        public bool GetElemState(int elemID, int frame, StateBase state) { throw new NotSupportedException(); }
        public void DoSelectElem(CallElemID func) { throw new NotSupportedException(); }
        public void DoAllElem(CallElemID func) { throw new NotSupportedException(); }
        public void SetKeyJump(KeyTarget key, evJumpType type) { throw new NotSupportedException(); }
        public void AddKeySpeedHermite(KeyTarget key, float rate, float value, float sx, float sy, float ex, float ey) { throw new NotSupportedException(); }
        public void AddKeySpeedLiner(KeyTarget key, float rate, float value) { throw new NotSupportedException(); }
        public void AddKeySpeedPoint(KeyTarget key, float rate, float value) { throw new NotSupportedException(); }
        public void AddKeySpeedSaw(KeyTarget key, float rate, float value, float num, float scale) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Runs the plugins against one image: the image loader, then the clock listener, then each
    /// input plugin with the Host. Returns 1 on a usage, extension or image error and 0 otherwise.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: HostExample IMAGE [X,Y ...]");
                return 1;
            }

            // 画像読み込みプラグイン
            prImageLoader loader = new ImagePlugin.BitmapPlugin();
            string[] exts = loader.SupportExt();
            Console.WriteLine("SupportExt: " + string.Join(" ", exts));
            // GetExtension keeps the dot, so "Face.PNG" is tested as ".png". It matches only if
            // SupportExt lists extensions in that lower-case dotted form.
            if (!exts.Contains(Path.GetExtension(args[0]).ToLower()))
            {
                Console.WriteLine("{0}: extension not supported", args[0]);
                return 1;
            }
            Bitmap image = loader.CreateBmp(File.OpenRead(args[0]));   // Bitmap が使う間ストリームは開いたまま
            // A null from CreateBmp means the loader gave no image, and the program stops with
            // exit code 1.
            if (image == null)
            {
                Console.WriteLine("{0}: not an image", args[0]);
                return 1;
            }

            // モーフオブジェクト: 画像の四隅と引数の点
            var vertices = new List<prVector2> {
                new prVector2(0, 0), new prVector2(image.Width, 0),
                new prVector2(image.Width, image.Height), new prVector2(0, image.Height) };
            // Each argument is X,Y with invariant-culture numbers: "10,20.5" becomes vertex (10,
            // 20.5), appended after the four corners as index 4. Numbers beyond the second are
            // ignored, and a missing or non-numeric one throws.
            foreach (string xy in args.Skip(1))
            {
                float[] v = xy.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                vertices.Add(new prVector2(v[0], v[1]));
            }
            Host host = new Host(image, vertices);

            // 時計の値
            prEventListener clock = new ListenerPlugin.BaseEventListener();
            foreach (string name in new[] { "Hour", "Minute", "Second" })
            {
                // Prints the listener's value for each name, always passing 0 as the second
                // argument.
                Console.WriteLine("{0}: {1}", name, clock.GetValue(name, 0));
            }

            // インプットプラグイン
            foreach (prInput input in new prInput[] { new inputPlugin.vttImportMorph(), new inputPlugin.morphRegister() })
            {
                Console.WriteLine("{0}: {1}", input.Name, input.Help);
                // The inputs run in order against the same host, so any parts the first adds
                // through SetObjState are in the list GetObjState returns to the second.
                Console.WriteLine("CallInput: {0}", input.CallInput(host));
            }
            return 0;
        }
    }
}
