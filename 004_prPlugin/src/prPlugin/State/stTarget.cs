/*
 * Names one keyframe slot by element ID, frame and evState, for use with prSendEvent's key
 * methods. Clone gives an independent copy.
 */
namespace prPlugin
{
    public class TargetID
    {
        public const int Invalidity = 1;
    }

    public class KeyTarget
    {
        private int m_elemID;
        private int m_frame;
        /// <summary>
        /// Starts as Unknown, so a target from the empty constructor names no state until State is
        /// set.
        /// </summary>
        private evState m_state = evState.Unknown;

        public int ElemID { get { return m_elemID; } set { m_elemID = value; } }
        public int Frame { get { return m_frame; } set { m_frame = value; } }
        public evState State { get { return m_state; } set { m_state = value; } }

        public KeyTarget() { }

        public KeyTarget(int elemID, int frame, evState state)
        {
            ElemID = elemID;
            Frame = frame;
            State = state;
        }

        private KeyTarget(KeyTarget mst)
        {
            this.ElemID = mst.ElemID;
            this.Frame = mst.Frame;
            this.State = mst.State;
        }
        public KeyTarget Clone()
        {
            return new KeyTarget(this);
        }
    }
}
