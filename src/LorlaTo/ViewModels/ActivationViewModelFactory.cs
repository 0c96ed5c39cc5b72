/*
 * Creates activation view models for a license, all sharing the one context checked at
 * construction; a null license throws before anything is created.
 */
using LorlaTo.Core.Activation;

using BaseFramework.Exceptions;


namespace LorlaTo.ViewModels
{
    public sealed class ActivationViewModelFactory : IActivationViewModelFactory
    {
        private readonly IActivationViewModelContext m_Context;


        public ActivationViewModelFactory(IActivationViewModelContext context)
        {
            if(context == null)
                throw new ParameterException(nameof(context), context);

            m_Context = context;
        }


        public ActivationViewModel Create(License license)
        {
            if(license == null)
                throw new ParameterException(nameof(license), license);

            return new ActivationViewModel(license, m_Context);
        }
    }
}
