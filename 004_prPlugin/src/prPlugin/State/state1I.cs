/*
 * Single-integer state in which StateType selects the evState it reports: mask alpha, priority,
 * number, volume, pan or morph control. GetState maps each member through a switch. Clone copies
 * the type and the value.
 */
namespace prPlugin
{
    public class State1I : StateBase
    {
        public enum StateType
        {
            Mask = 0,
            Priority,
            Num,
            Volume,
            Pan,
            MorphControl
        }

        private StateType m_state;
        private int m_value;
        public StateType State { get { return m_state; } set { m_state = value; } }
        public int Value { get { return m_value; } set { m_value = value; } }

        public evState GetState
        {
            get
            {
                // Mask maps to evState.MaskAlpha, not to a member of the same name. Any value
                // outside the enum, such as one cast from an integer, falls through to Unknown.
                switch (State)
                {
                    case StateType.Mask:
                        return evState.MaskAlpha;
                    case StateType.Priority:
                        return evState.Priority;
                    case StateType.Num:
                        return evState.Num;
                    case StateType.Volume:
                        return evState.Volume;
                    case StateType.Pan:
                        return evState.Pan;
                    case StateType.MorphControl:
                        return evState.MorphControl;
                    default:
                        return evState.Unknown;
                }
            }
        }

        /// <summary>
        /// Leaves State at Mask, the zero member, and Value at 0.
        /// </summary>
        public State1I()
        {
        }
        public State1I(StateType state, int value)
        {
            State = state;
            Value = value;
        }

        private State1I(State1I mst)
        {
            this.State = mst.State;
            this.Value = mst.Value;
        }
        public StateBase Clone()
        {
            return new State1I(this);
        }
    }
}
