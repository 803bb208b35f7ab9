using System;

namespace prPlugin
{
    /// <summary>
    /// Passed to prSendEvent.SetKeyJump.
    /// </summary>
    public enum evJumpType
    {
        LoopStart = 0,
        LoopEnd,
        Wait
    }

    /// <summary>
    /// オブジェクトと省略・要素の状態
    /// </summary>
    public enum evObject
    {
        /// <summary>
        /// Unknown is zero, so an unset evObject field reads as Unknown.
        /// </summary>
        Unknown = 0,
        Color,
        Texture,
        Scene,
        Sound,
        Font,
        Num,
        Frame,
        Mesh,
        MeshChild,
        Grid,
        Particles,
        Morph
    }

    /// <summary>
    /// 各要素動作コントロール
    /// </summary>
    public enum evState : int
    {
        /// <summary>
        /// Members take consecutive values from 0, so inserting one shifts every later value.
        /// </summary>
        Unknown = 0,
        Priority,		/// 要素の優先度
        Attribute,  //要素の属性（movieのループ　等）
        Pos,            /// 座標
        Rot,                /// 回転
        Scale,          /// 拡大縮小
        Center,         /// 画像中心
        MaskAlpha,  /// 合成アルファ値
        Color,          /// 塗りつぶし色
        Size,           /// 表示サイズ
        FrameCtrl,  //枠制御
        Texture,        /// 画像ファイル名
        TextureControl, //テクスチャコントロール
        UV,             /// UV座標
        Loop,           /// ループ
        Num,            /// 数値
        NumState,       /// 表示状態
        SceneAnim,  //albファイル状態
        Load,       //ロード状態（チェックなど使用）
        TextControl,    //テキスト（チェックなど）
        Volume, //再生ボリューム
        Pan,    //パン
        SoundControl, //サウンドコントロール（チェックなどに）
        GridPos1, //メッシュ変形
        GridPos2, //メッシュ変形
        GridPos3, //メッシュ変形
        GridPos4, //メッシュ変形
        ParticleControl,    //パーティクル
        MeshControl,    //メッシュ（アニメオブジェクト）
        MorphControl
    }

    /// <summary>
    /// プラグインパラメータ取得用
    /// </summary>
    public interface prEventListener
    {
        /// <summary>
        /// Both calls are keyed by a parameter name and an element ID.
        /// </summary>
        int GetValue(string name, int iElemID);
        void CallCommand(string name, int iElemID, int iValue);
    }

    /// <summary>
    /// 画像読み込みプラグインインターフェイス
    /// </summary>
    public interface prImageLoader
    {
        string[] SupportExt();
        System.Drawing.Bitmap CreateBmp(System.IO.Stream inFile);
    }

    /// <summary>
    /// インプットプラグインインターフェイス
    /// </summary>
    public interface prInput
    {
        string Name { get; }	
        string Help { get; }
        /// <summary>
        /// The host passes its prSendEvent here, and the plugin creates and edits objects only
        /// through it.
        /// </summary>
        bool CallInput(prSendEvent eventSender);
    }

    /// <summary>
    /// コントロール状態保存用クラス 要素ごとsetで上書きしていく
    /// </summary>
    public interface StateBase
    {
        /// <summary>
        /// GetState tells the host which property this state carries. Clone must return an
        /// independent copy, because states are overwritten on each set.
        /// </summary>
        evState GetState { get; }
        StateBase Clone();
    }
}
