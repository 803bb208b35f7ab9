/*
 * Two-float state for position, scale, center, size or UV. StateType picks the evState it reports,
 * and Value1 and Value2 hold the pair. Clone copies the type and both values into a new instance.
 */
namespace prPlugin
{
    public class State2F : StateBase
    {
        public enum StateType
        {
            Pos = 0,
            Scale,
            Center,
            Size,
            UV
        }
        private StateType m_state;
        private float m_value1;
        private float m_value2;

        public StateType State { get { return m_state; } set { m_state = value; } }
        public float Value1 { get { return m_value1; } set { m_value1 = value; } }
        public float Value2 { get { return m_value2; } set { m_value2 = value; } }

        public evState GetState
        {
            get
            {
                // Each member maps to the evState of the same name. A value outside the enum
                // returns Unknown; for example, (State2F.StateType)7 gives Unknown.
                switch (State)
                {
                    case StateType.Pos:
                        return evState.Pos;
                    case StateType.Scale:
                        return evState.Scale;
                    case StateType.Center:
                        return evState.Center;
                    case StateType.Size:
                        return evState.Size;
                    case StateType.UV:
                        return evState.UV;
                    default:
                        return evState.Unknown;
                }
            }
        }

        /// <summary>
        /// Defaults to Pos, the zero member, with both values at 0.
        /// </summary>
        public State2F()
        {
        }
        public State2F(StateType state, float v1, float v2)
        {
            State = state;
            Value1 = v1;
            Value2 = v2;
        }
        private State2F(State2F mst)
        {
            this.State = mst.State;
            this.Value1 = mst.Value1;
            this.Value2 = mst.Value2;
        }
        public StateBase Clone()
        {
            return new State2F(this);
        }
    }
}
