/*
 * Creates offline activation view models that all share the one context given at construction; a
 * default key is rejected before anything is created.
 */
using LorlaTo.Core.Activation;

using BaseFramework.Exceptions;


namespace LorlaTo.ViewModels
{
    public sealed class ActivationOfflineViewModelFactory : IActivationOfflineViewModelFactory
    {
        private readonly IActivationOfflineViewModelContext m_Context;


        public ActivationOfflineViewModelFactory(IActivationOfflineViewModelContext context)
        {
            if(context == null)
                throw new ParameterException(nameof(context), context);

            m_Context = context;
        }


        public ActivationOfflineViewModel Create(Key key)
        {
            if(key == default)
                throw new ParameterException(nameof(key), key);

            return new ActivationOfflineViewModel(key, m_Context);
        }
    }
}
