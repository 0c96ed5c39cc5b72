/*
 * Wraps a single floor number, which can be changed and is not validated, and shows it in the
 * debugger display.
 */
using BaseFramework.Diagnostics;
using LorlaTo.Properties;

namespace LorlaTo.Models.Reports.Data
{
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class Level
    {
        private int m_Floor;



        public int Floor
        {
            get => m_Floor;
            set => m_Floor = value;
        }



        public Level(int floor)
        {
            m_Floor = floor;
        }

        private string GetDebuggerDisplay()
        {
            return $"{DebuggerDisplayHelper.GetDebugName(this).And(m_Floor)}";
        }
    }
}
