/*
 * Declares a fluent contract for one existing object, exposed as SharedInstance: the For calls add
 * declaration targets, optionally tagged, and Register ends the chain.
 */
using System;
using System.Collections.Generic;

namespace LorlaTo.Core.Composition
{
	public interface IObjectContract
	{
		Type Type { get; }

		IReadOnlyList<ContractTarget> Targets { get; }

		object SharedInstance { get; }

		IObjectContract For<TDeclaration>();

		IObjectContract For(Type declaration);

		IObjectContract For<TDeclaration>(string tag);

		IObjectContract For(Type declaration, string tag);

		IObjectContract For(ContractTarget target);

		void Register();
	}
}
