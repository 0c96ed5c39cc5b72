/*
 * Lists contract kinds; Unknown is first, so it is the default value.
 */
namespace LorlaTo.Core.Exceptions
{
	public enum ContractType
	{
		Unknown,
		ParameterAssignment,
		PropertyAssignment,
		AppropriateMethodCall,
	};
}
