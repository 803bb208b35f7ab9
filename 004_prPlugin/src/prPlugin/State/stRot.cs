/*
 * Rotation state made of an angle, a turn count and a direction of L, R or Non; it reports
 * evState.Rot. The default constructor starts at zero angle, zero turns and Non. Clone copies all
 * three fields.
 */
using System;

namespace prPlugin
{
    public class StateRot : StateBase
    {
        /// <summary>
        /// L is 0, R is 1 and Non is 2. An unset RotType reads as L, so the parameterless
        /// constructor assigns Non explicitly.
        /// </summary>
        public enum RotType
        {
            L = 0,
            R,
            Non
        }
        private float m_rot;
        private int m_rotCount;
        private RotType m_rotType;

        public evState GetState
        {
            get { return evState.Rot; }
        }

        public float Rot
        {
            get { return m_rot; }
            set { m_rot = value; }
        }

        public int Count
        {
            get { return m_rotCount; }
            set { m_rotCount = value; }
        }

        public RotType Type
        {
            get { return m_rotType; }
            set { m_rotType = value; }
        }

        public StateRot()
        {
            Rot = 0;
            Count = 0;
            Type = RotType.Non;
        }
        public StateRot(float rot, int rotCount, RotType rotType)
        {
            Rot = rot;
            Count = rotCount;
            Type = rotType;
        }
        private StateRot(StateRot mst)
        {
            this.Rot = mst.Rot;
            this.Count = mst.Count;
            this.Type = mst.Type;
        }
        public StateBase Clone()
        {
            return new StateRot(this);
        }

    }
}
