/*
 * Event arguments that carry one building, which is null when none is passed, and whose ToString
 * joins their debug name with that building.
 */
using System;
using BaseFramework.Diagnostics;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.ViewModels.Planning
{
    public class BuildingEventArgs : EventArgs
    {
        private readonly Building m_Building;

        public Building Building => m_Building;

        public BuildingEventArgs(Building building = null)
        {
            m_Building = building;
        }

        public override string ToString()
        {
            return this.GetDebugName().And(m_Building);
        }
    }
}
