namespace LorlaTo.Core.Exceptions
{
    /// <summary>
    /// Defines a set of contracts that can be violated. 
    /// </summary>
    public enum ContractType
    {
        /// <summary>
        /// Unknown contract.
        /// </summary>
        Unknown,

        /// <summary>
        /// Assigned parameter value didn't match its contract.
        /// </summary>
        ParameterAssignment,

        /// <summary>
        /// Assigned property value didn't match its contract.
        /// </summary>
        PropertyAssignment,

        /// <summary>
        /// Inappropriate method call because one of its parameter value didn't match its contract.
        /// </summary>
        AppropriateMethodCall
    }
}
