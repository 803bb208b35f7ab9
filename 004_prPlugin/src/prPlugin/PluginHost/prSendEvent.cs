/*
 * Defines what the host offers to a plugin through prInput.CallInput. A plugin registers resources
 * by name, creates objects from a resource ID, attaches elements to objects, and reads or writes
 * object and per-frame element state through StateBase instances. The Do methods walk their
 * collections by calling a delegate with each ID. The key methods shape keyframe timing for a
 * KeyTarget.
 */
using System.Drawing;

namespace prPlugin
{
    /// <summary>
    /// オブジェクト関連呼び出し用 delegate
    /// </summary>
    public delegate bool CallElemID(int elemID);
    public delegate bool CallObjectID(int objectID);
    public delegate bool CallResouceID(int resourceID);

    /// <summary>
    /// インプットプラグイン終了用
    /// </summary>
    public interface prSendEvent
    {
        int ActiveFrame { get; }
        int ActiveElem { get; }
        int ActiveObject { get; }

        /// <summary>
        /// オブジェク、要素タイプチェック
        /// </summary>
        evObject GetObjectType(int objectID);
        evObject GetElemType(int elemID);


        /// <summary>
        /// オブジェクト生成関係
        /// テクスチャ等のリソースはオブジェクトとの関連づけを内部で行うためだけの
        /// リソースマネージャiD
        /// </summary>
        int RegisterResource(string name);
        void DoAllResource(CallResouceID func);
        /// <summary>
        /// The resource ID comes from RegisterResource, so a resource is registered before any
        /// object that uses it. AddResource attaches more resources later.
        /// </summary>
        int CreateObject(evObject objectType, int resourceID);
        void AddResource(int objectID, int resourceID);
        bool SetObjState(int objectID, StateBase state);
        /// <summary>
        /// Takes a StateBase from the caller instead of returning one, so the caller picks the
        /// concrete state type to query.
        /// </summary>
        bool GetObjState(int objectID, StateBase state);

        Bitmap GetObjectImgae(int objID);
        void DoAllObject(CallObjectID func);

        /// <summary>
        /// エレメント調整
        /// </summary>
        int CreateElem(int objectID);
        /// <summary>
        /// Element state is keyed by frame as well as by ID, unlike object state.
        /// </summary>
        bool SetElemState(int elemID, int frame, StateBase state);
        bool GetElemState(int elemID, int frame, StateBase state);
        int GetElemObject(int elemID);
        void DoSelectElem(CallElemID func);
        void DoAllElem(CallElemID func);

        /// <summary>
        /// キーフレーム関連
        /// </summary>
        void SetKeyJump(KeyTarget key,evJumpType type);
        void AddKeySpeedHermite(KeyTarget key , float rate,float value, 
            float sx,float sy,float ex,float ey);
        void AddKeySpeedLiner(KeyTarget key, float rate, float value);
        void AddKeySpeedPoint(KeyTarget key, float rate, float value);
        void AddKeySpeedSaw(KeyTarget key, float rate , float value,float num,float scale);

        void Clear();
    }
}
