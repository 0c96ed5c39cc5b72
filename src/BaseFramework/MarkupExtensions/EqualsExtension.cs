/*
 * Turns a property path and a comparison value into a data binding whose converter compares the
 * bound value against that value. ProvideValue swaps in a Visibility converter when the target
 * property is of type Visibility. It binds framework element properties directly, and it hands the
 * unevaluated Binding to DataTrigger and Condition targets.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using BaseFramework.Converters;
using BaseFramework.Exceptions;

namespace BaseFramework.MarkupExtensions
{
    public class EqualsExtension : MarkupExtension
    {
        public String Path
        {
            get
            {
                return this.m_Path;
            }
            set
            {
                this.m_Path = value;
            }
        }

        public Object Value
        {
            get
            {
                return this.m_Value;
            }
            set
            {
                this.m_Value = value;
            }
        }

        public EqualsExtension()
        {
            // An empty path instead of null, because ProvideValue always builds a PropertyPath
            // from this field.
            this.m_Path = String.Empty;
            this.m_Value = null;
        }

        public EqualsExtension(String path)
        {
            // Null is rejected here so that no null path ever reaches ProvideValue.
            if (path == null)
            {
                throw new ParameterException("path", path);
            }

            this.m_Path = path;
            this.m_Value = null;
        }

        public EqualsExtension(String path, Object value)
        {
            if (path == null)
            {
                throw new ParameterException("path", path);
            }

            this.m_Path = path;
            this.m_Value = value;
        }

        public override Object ProvideValue(IServiceProvider services)
        {
            IProvideValueTarget provider = (IProvideValueTarget)services.GetService(typeof(IProvideValueTarget));

            Binding binding = new Binding();
            binding.Path = new PropertyPath(this.m_Path);
            binding.Converter = EqualsExtension.s_EqualityToBooleanConverter;
            // The comparison value travels to the converter as its parameter.
            binding.ConverterParameter = this.m_Value;

            if (provider.TargetObject is FrameworkElement target)
            {
                if (provider.TargetProperty is DependencyProperty targetProperty)
                {
                    // Visibility targets get the Visibility converter in place of the Boolean
                    // default set above.
                    if (targetProperty.PropertyType == typeof(Visibility))
                    {
                        binding.Converter = EqualsExtension.s_EqualityToVisibilityConverter;
                    }

                    target.SetBinding(targetProperty, binding);
                    // The binding is already attached by SetBinding, so this only returns the
                    // value the property should take.
                    return binding.ProvideValue(services);
                }
            }

            Object original = provider.TargetObject;
            // DataTrigger and Condition store the Binding object in their own Binding property, so
            // they get the binding itself rather than its evaluated value.
            Boolean trigger = original is DataTrigger || original is Condition;
            if (trigger == true)
            {
                return binding;
            }

            return binding.ProvideValue(services);
        }

        /// <summary>
        /// One converter instance of each kind is shared by every extension.
        /// </summary>
        private static readonly EqualityToBooleanConverter s_EqualityToBooleanConverter = new EqualityToBooleanConverter();
        private static readonly EqualityToVisibilityConverter s_EqualityToVisibilityConverter = new EqualityToVisibilityConverter();
        private String m_Path;
        private Object m_Value;
    }
}
