/*
 * Declares a fluent builder for one implementation type. The For calls list the declared types it
 * is offered under. The TypeCtorParameter and ObjectCtorParameter calls list its constructor
 * parameters. Register ends the chain.
 */
using System;
using System.Collections.Generic;

namespace LorlaTo.Core.Composition
{
	public interface ITypeContract
	{
		Type Type { get; }

		IReadOnlyList<ContractTarget> Targets { get; }

		IReadOnlyList<ConstructorParameter> ConstructorParameters { get; }

		bool IsInstanceShared { get; }

		ITypeContract For<TDeclaration>();

		ITypeContract For(Type declaration);

		ITypeContract For<TDeclaration>(string tag);

		ITypeContract For(Type declaration, string tag);

		ITypeContract For(ContractTarget target);

		/// <summary>
		/// In TypeContract, the One overloads carry a required flag that defaults to true, while
		/// the Many overloads build their parameter without one.
		/// </summary>
		ITypeContract TypeCtorParameterOne<TDeclaration>(bool required = true);

		ITypeContract TypeCtorParameterOne(Type declaration, bool required = true);

		ITypeContract TypeCtorParameterOne<TDeclaration>(string tag, bool required = true);

		ITypeContract TypeCtorParameterOne(Type declaration, string tag, bool required = true);

		ITypeContract TypeCtorParameterOne(ContractTarget target, bool required = true);

		ITypeContract TypeCtorParameterMany<TDeclaration>();

		ITypeContract TypeCtorParameterMany(Type declaration);

		ITypeContract TypeCtorParameterMany<TDeclaration>(string tag);

		ITypeContract TypeCtorParameterMany(Type declaration, string tag);

		ITypeContract TypeCtorParameterMany(ContractTarget target);

		ITypeContract ObjectCtorParameter<TArgument>(TArgument argument);

		ITypeContract ObjectCtorParameter(Type type, object argument);

		void Register();
	}
}
