/*
 * Adds the per-objective data gathered from a map to VMFEntity: item names, a description and a
 * boundary name, each behind get and set methods. The item list is created in the constructor and
 * never replaced. Description and boundary name stay null until set, and the save code substitutes
 * for those nulls.
 */
using System.Collections.Generic;

namespace NMRObjective.Entities
{
    public class Objective : VMFEntity
    {
        /// <summary>
        /// Duplicates are allowed, since addItemName appends without checking.
        /// </summary>
        IList<string> m_ItemNames;
        string m_szObjectiveDesc;
        string m_szBoundaryName;

        public Objective(ObjectiveForm form) : base(form) 
        {
            m_ItemNames = new List<string>();
        }

        public int getItemCount() 
        {
            return m_ItemNames.Count;
        }

        public IList<string> getItemNames() 
        {
            // Returns the field itself, so changes made by callers affect this objective.
            return m_ItemNames;
        }

        public void addItemName(string name) 
        {
            m_ItemNames.Add(name);
        }

        public void removeItemName(string name) 
        {
            // List.Remove drops only the first equal name and does nothing when the name is
            // absent.
            m_ItemNames.Remove(name);
        }

        public string getObjectiveBoundaryName() 
        {
            return m_szBoundaryName;
        }

        public void setObjectiveBoundaryName(string name) 
        {
            m_szBoundaryName = name;
        }

        public string getObjectiveDescription() 
        {
            return m_szObjectiveDesc;
        }

        public void setObjectiveDescription(string description) 
        {
            m_szObjectiveDesc = description;
        }
    }
}
