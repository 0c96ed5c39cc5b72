using LorlaTo.Core.Data.Inspector;
using LorlaTo.ViewModels.Commands;

namespace LorlaTo
{
    #region Documentation
    /// <summary>
    /// This class is used to configure the IoC container and resolve all necessary services
    /// </summary>
    #endregion
    public static class InspectorConfiguration
    {
        public static Core.Data.Inspector.Scheduler Scheduler
        {
            get
            {
                // Resolved from Root.Default.IoC on every access, so Configurate must have
                // registered the Scheduler contract before this property is first read.
                return Root.Default.IoC.GetOne<Core.Data.Inspector.Scheduler>(true);
            }
        }

        public static void Configurate()
        {
            // Registers Scheduler as its own contract.
            Root.Default.IoC.RegisterTypeContractFor<Core.Data.Inspector.Scheduler, Core.Data.Inspector.Scheduler>(true);
        }
    }
}
