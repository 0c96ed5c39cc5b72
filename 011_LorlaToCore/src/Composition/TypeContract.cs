/*
 * Collects the registration data for one implementation type through chained calls: the declared
 * types it is offered under, its constructor parameters and any fixed argument objects. The For
 * calls require the declaration to be assignable from the implementation and reject duplicates.
 * The constructor parameter calls reject only null and append, so the list keeps call order.
 * ObjectCtorParameter wraps each non-null argument in an ObjectContract under a fresh tag.
 * Register passes those contracts to the Composer before the type contract itself.
 */
using System;
using System.Collections.Generic;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Composition
{
	internal sealed class TypeContract : ITypeContract
	{
		/// <summary>
		/// Receives the argument contracts and then this contract in Register.
		/// </summary>
		private readonly Composer m_Composer;
		private readonly Type m_Type;
		private readonly List<ContractTarget> m_Targets;
		private readonly List<ConstructorParameter> m_ConstructorParameters;
		/// <summary>
		/// Holds one ObjectContract per non-null ObjectCtorParameter argument, registered ahead of
		/// this contract.
		/// </summary>
		private readonly List<ObjectContract> m_ConstructorParameterContracts;
		/// <summary>
		/// Set once at construction; here it is only reported by IsInstanceShared and ToString.
		/// </summary>
		private readonly bool m_IsInstanceShared;

		#region Implementation of ITypeContract

		public Type Type
		{
			get { return m_Type; }
		}

		public IReadOnlyList<ContractTarget> Targets
		{
			// AsReadOnly wraps the live list, so targets added later by For calls show through an
			// earlier returned wrapper.
			get { return m_Targets.AsReadOnly(); }
		}

		public IReadOnlyList<ConstructorParameter> ConstructorParameters
		{
			get { return m_ConstructorParameters.AsReadOnly(); }
		}

		public bool IsInstanceShared
		{
			get { return m_IsInstanceShared; }
		}

		/// <summary>
		/// A null composer or implementation throws ParameterException; the three lists start
		/// empty, and capacity 5 only presizes them.
		/// </summary>
		public TypeContract(Composer composer, Type implementation, bool shared)
		{
			if (composer == null)
			{
				throw new ParameterException("composer", composer);
			}
			if (implementation == null)
			{
				throw new ParameterException("implementation", implementation);
			}

			m_Composer = composer;
			m_Type = implementation;
			m_Targets = new List<ContractTarget>(5);
			m_ConstructorParameters = new List<ConstructorParameter>(5);
			m_ConstructorParameterContracts = new List<ObjectContract>(5);
			m_IsInstanceShared = shared;
		}

		public ITypeContract For<TDeclaration>()
		{
			return For(typeof(TDeclaration));
		}

		public ITypeContract For(Type declaration)
		{
			// The implementation must be assignable to the declaration: an implementation of
			// List<int> may be offered as IList<int> but not as string.
			if (declaration == null || !declaration.IsAssignableFrom(m_Type))
			{
				throw new ParameterException("declaration", declaration);
			}
			ContractTarget contractor = new ContractTarget(declaration);
			// Contains compares with ContractTarget's Equals; a target already present throws
			// instead of being added a second time.
			if (m_Targets.Contains(contractor))
			{
				throw new ParameterException("declaration", declaration);
			}
			m_Targets.Add(contractor);
			return this;
		}

		public ITypeContract For<TDeclaration>(string tag)
		{
			return For(typeof(TDeclaration), tag);
		}

		public ITypeContract For(Type declaration, string tag)
		{
			// Same checks as the untagged overload, with a null tag also rejected.
			if (declaration == null || !declaration.IsAssignableFrom(m_Type))
			{
				throw new ParameterException("declaration", declaration);
			}
			if (tag == null)
			{
				throw new ParameterException("tag", tag);
			}
			ContractTarget contractor = new ContractTarget(declaration, tag);
			if (m_Targets.Contains(contractor))
			{
				throw new ParameterException("declaration", declaration);
			}
			m_Targets.Add(contractor);
			return this;
		}

		public ITypeContract For(ContractTarget target)
		{
			// One condition covers null, an unassignable type and a duplicate, so all three
			// surface as the same ParameterException on target.
			if (target == null || !target.Type.IsAssignableFrom(m_Type) || m_Targets.Contains(target))
			{
				throw new ParameterException("target", target);
			}
			m_Targets.Add(target);
			return this;
		}

		public ITypeContract TypeCtorParameterOne<TDeclaration>(bool required = true)
		{
			return TypeCtorParameterOne(typeof(TDeclaration), required);
		}

		/// <summary>
		/// Unlike For, the declaration is not checked against the implementation and duplicates are
		/// allowed; each call appends one parameter.
		/// </summary>
		public ITypeContract TypeCtorParameterOne(Type declaration, bool required = true)
		{
			if (declaration == null)
			{
				throw new ParameterException("declaration", declaration);
			}
			ConstructorParameter contractor = new ConstructorParameter(new ContractTarget(declaration), required);
			m_ConstructorParameters.Add(contractor);
			return this;
		}

		public ITypeContract TypeCtorParameterOne<TDeclaration>(string tag, bool required = true)
		{
			return TypeCtorParameterOne(typeof(TDeclaration), tag, required);
		}

		public ITypeContract TypeCtorParameterOne(Type declaration, string tag, bool required = true)
		{
			if (declaration == null)
			{
				throw new ParameterException("declaration", declaration);
			}
			if (tag == null)
			{
				throw new ParameterException("tag", tag);
			}
			ConstructorParameter contractor = new ConstructorParameter(new ContractTarget(declaration, tag), required);
			m_ConstructorParameters.Add(contractor);
			return this;
		}

		public ITypeContract TypeCtorParameterOne(ContractTarget target, bool required = true)
		{
			if (target == null)
			{
				throw new ParameterException("target", target);
			}
			ConstructorParameter contractor = new ConstructorParameter(target, required);
			m_ConstructorParameters.Add(contractor);
			return this;
		}

		public ITypeContract TypeCtorParameterMany<TDeclaration>()
		{
			return TypeCtorParameterMany(typeof(TDeclaration));
		}

		public ITypeContract TypeCtorParameterMany(Type declaration)
		{
			if (declaration == null)
			{
				throw new ParameterException("declaration", declaration);
			}
			// No required flag here, unlike the One overloads.
			ConstructorParameter contractor = new ConstructorParameter(new ContractTarget(declaration));
			m_ConstructorParameters.Add(contractor);
			return this;
		}

		public ITypeContract TypeCtorParameterMany<TDeclaration>(string tag)
		{
			return TypeCtorParameterMany(typeof(TDeclaration), tag);
		}

		public ITypeContract TypeCtorParameterMany(Type declaration, string tag)
		{
			if (declaration == null)
			{
				throw new ParameterException("declaration", declaration);
			}
			if (tag == null)
			{
				throw new ParameterException("tag", tag);
			}
			ConstructorParameter contractor = new ConstructorParameter(new ContractTarget(declaration, tag));
			m_ConstructorParameters.Add(contractor);
			return this;
		}

		public ITypeContract TypeCtorParameterMany(ContractTarget target)
		{
			if (target == null)
			{
				throw new ParameterException("target", target);
			}
			ConstructorParameter contractor = new ConstructorParameter(target);
			m_ConstructorParameters.Add(contractor);
			return this;
		}

		public ITypeContract ObjectCtorParameter<TArgument>(TArgument argument)
		{
			return ObjectCtorParameter(typeof(TArgument), argument);
		}

		public ITypeContract ObjectCtorParameter(Type type, object argument)
		{
			if (type == null)
			{
				throw new ParameterException("type", type);
			}
			// A null argument is refused for value types, and a non-null argument must be
			// assignable to type: type object with 5 passes, type string with 5 throws, type
			// string with null passes.
			if ((type.IsValueType && argument == null) ||
				(argument != null && !type.IsAssignableFrom(argument.GetType())))
			{
				throw new ParameterException("argument", argument);
			}
			// A new Guid per call makes each tag distinct, so this parameter points only at the
			// contract created here; for a type named Widget the tag is Widget_CtorParameter_
			// followed by 32 hex digits.
			string tag = String.Format("{0}_CtorParameter_{1:N}", m_Type.Name, Guid.NewGuid());
			ContractTarget contractor = new ContractTarget(type, tag);
			ObjectContract contract;
			// A null argument gets no ObjectContract but still adds a parameter under its unique
			// tag.
			if (argument != null)
			{
				contract = new ObjectContract(m_Composer, argument);
				contract.For(contractor);
				m_ConstructorParameterContracts.Add(contract);
			}
			// Required is true exactly when an argument object was supplied, so the null case is
			// marked not required.
			ConstructorParameter ctorParameter = new ConstructorParameter(contractor, argument != null);
			m_ConstructorParameters.Add(ctorParameter);
			return this;
		}

		public void Register()
		{
			// Argument contracts go to the Composer first, in the order they were added, then this
			// contract; each call to Register submits all of them again.
			foreach (ObjectContract ctorParameter in m_ConstructorParameterContracts)
			{
				m_Composer.Register(ctorParameter);
			}
			m_Composer.Register(this);
		}

		#endregion Implementation of ITypeContract

		public override string ToString()
		{
			// For a shared contract on type N.Widget with two parameters and one target this gives
			// "TypeContract: N.Widget :: True :: 2 ctor parameter(s) :: 1 contract target(s)".
			return String.Format("{0}: {1} :: {2} :: {3} ctor parameter(s) :: {4} contract target(s)",
								 "TypeContract",
								 m_Type,
								 m_IsInstanceShared,
								 m_ConstructorParameters.Count,
								 m_Targets.Count);
		}
	}
}
