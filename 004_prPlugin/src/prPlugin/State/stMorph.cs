/*
 * Holds morph data as a base part and a list of parts, plus an index list they share. Each part
 * has a vertex list, an ID, a master-part ID and an Edit or Add control type. StateMorph reports
 * MorphControl as its state. Its Clone is deep: the base and every part get new vertex lists,
 * while the index list is shared between copies.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace prPlugin
{
    public class StateMorphParts
    {
        public enum Control
        {
            Edit,
            Add
        }
        Control m_control;

        int m_PartsID;
        string m_Name;
        int m_MstPartsID;
        List<prVector2> m_VertexList;

        public Control ControlType
        {
            get { return m_control; }
            set { m_control = value; }
        }
        public int PartsID
        {
            get { return m_PartsID; }
            set { m_PartsID = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int MstPartsID
        {
            get { return m_MstPartsID; }
            set { m_MstPartsID = value; }
        }

        public List<prVector2> VertexList
        {
            get { return m_VertexList; }
            private set { m_VertexList = value; }
        }

        public StateMorphParts()
        {
            VertexList = new List<prVector2>();
        }
        /// <summary>
        /// Copies the vertices into a new list. prVector2 is a struct, so changing the clone's
        /// points leaves the source's points unchanged.
        /// </summary>
        private StateMorphParts(StateMorphParts mst)
        {
            this.ControlType = mst.ControlType;
            this.PartsID = mst.PartsID;
            this.Name = mst.Name;
            this.MstPartsID = mst.MstPartsID;
            this.VertexList = new List<prVector2>(mst.VertexList);
        }
        public StateMorphParts Clone()
        {
            return new StateMorphParts(this);
        }
    }

    public struct prVector2
    {
        public float X;
        public float Y;
        public prVector2(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public class StateMorph : StateBase
    {
        private StateMorphParts m_base;
        private List<StateMorphParts> m_parts = null;
        private ReadOnlyCollection<short> m_indexList;
        public evState GetState
        {
            get { return evState.MorphControl; }
        }
        public StateMorphParts Base
        {
            get { return m_base; }
            set { m_base = value; }
        }
        public List<StateMorphParts> Parts
        {
            get { return m_parts; }
            set { m_parts = value; }
        }

        public ReadOnlyCollection<short> IndexList
        {
            get { return m_indexList; }
            set { m_indexList = value; }
        }

        public StateMorph()
        {
            Parts = new List<StateMorphParts>();
        }

        private StateMorph(StateMorph mst)
        {
            // A null base stays null in the copy.
            Base = (mst.Base == null) ? null : mst.Base.Clone();
            // The index list is shared by reference. ReadOnlyCollection exposes no mutators, but
            // it still reflects changes to the list it wraps.
            IndexList = mst.IndexList;
            Parts = new List<StateMorphParts>();
            // Parts must not be null on the source here, even though the public setter accepts
            // null.
            foreach (var p in mst.Parts)
            {
                Parts.Add(p.Clone());
            }
        }
        public StateBase Clone()
        {
            return new StateMorph(this);
        }

    }
}
