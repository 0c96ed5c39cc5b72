using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;

namespace LorlaTo.ViewModels
{
    /// <summary>General parameter value editor.</summary>
    [DebuggerDisplay("Current = {Current}")]
    public class AppParameterValueEditor : ViewModel
    {
        /// <summary>Parameter name (read-only).</summary>
        private readonly string m_ParameterName;

        /// <summary>Parameter unit name (read-only).</summary>
        private readonly string m_UnitName;

        /// <summary>Parameter property name (read-only).</summary>
        private readonly string m_PropertyName;

        /// <summary>Incremental change (read-only).</summary>
        private readonly double m_Step;

        /// <summary>Lower bound (read-only).</summary>
        private readonly IReadOnlyObservableValue<double> m_Lower;
        /// <summary>Lower bound reachability.</summary>
        private readonly bool m_IsLowerReachable;

        /// <summary>Upper bound (read-only).</summary>
        private readonly IReadOnlyObservableValue<double> m_Upper;
        /// <summary>Upper bound reachability.</summary>
        private readonly bool m_IsUpperReachable;

        /// <summary>Current value of the parameter.</summary>
        private readonly IObservableValue<double> m_Current;

        /// <summary>Value changed state.</summary>
        private bool m_IsDirtyValueChanged;

        /// <summary>Parameter name.</summary>
        public string ParameterName
        {
            get
            {
                return m_ParameterName;
            }
        }

        /// <summary>Parameter unit name.</summary>
        public string UnitName
        {
            get
            {
                return m_UnitName;
            }
        }

        /// <summary>Parameter property name.</summary>
        public string PropertyName
        {
            get
            {
                return m_PropertyName;
            }
        }

        /// <summary>Lower bound range value (read-only).</summary>
        public double Min
        {
            get
            {
                return m_Min;
            }
        }

        /// <summary>Lower bound range value.</summary>
        private readonly double m_Min;

        /// <summary>Upper bound range value (read-only).</summary>
        public double Max
        {
            get
            {
                return m_Max;
            }
        }

        /// <summary>Upper bound range value.</summary>
        private readonly double m_Max;

        /// <summary>Lower bound.</summary>
        public double Lower
        {
            get
            {
                return m_Lower.Value;
            }
        }

        /// <summary>Lower bound reachable value (read-only).</summary>
        public bool IsLowerReachable
        {
            get
            {
                return m_IsLowerReachable;
            }
        }

        /// <summary>Upper bound.</summary>
        public double Upper
        {
            get
            {
                return m_Upper.Value;
            }
        }

        /// <summary>Upper bound reachable value (read-only).</summary>
        public bool IsUpperReachable
        {
            get
            {
                return m_IsUpperReachable;
            }
        }

        /// <summary>Current value of the parameter.</summary>
        public double Current
        {
            get
            {
                return m_Current.Value;
            }
            set
            {
                // The value is clamped into the allowed range. An unreachable bound is moved
                // inward by one step. Example: lower 0, upper 10, step 1, both unreachable gives a
                // range of [1, 9], so a value of 12 becomes 9.
                value = Math.Max(m_Lower.Value + (m_IsLowerReachable ? 0 : m_Step), Math.Min(value, m_Upper.Value - (m_IsUpperReachable ? 0 : m_Step)));
                // Assigning to the observable value also raises Current through
                // Current_PropertyChanged, so "Current" is raised twice.
                if (m_Current.Value != value)
                {
                    m_Current.Value= value;
                    RaisePropertyChangedEvent("Current");
                }
            }
        }

        /// <summary>Small change by arrows (read-only).</summary>
        public double SmallChange
        {
            get
            {
                return m_Step;
            }
        }

        /// <summary>Large change by keyboard's PgUp/PgDn keys (read-only).</summary>
        public double LargeChange
        {
            get
            {
                // PgUp/PgDn move by five steps. Example: step 0.5 gives 2.5.
                return 5 * m_Step;
            }
        }

        /// <summary>Precision of the slider's value representation in a tooltip.</summary>
        public int ToolTipPrecision
        {
            get
            {
                // This gives the number of decimals needed to show the step. Example: step 0.05
                // gives log10 of about -1.3, floor -2, precision 2. A step of 1 or more gives 0.
                return (int)Math.Max(0.0, -Math.Floor(Math.Log10(m_Step)));
            }
        }

        /// <summary>Current value dirty state.</summary>
        public bool IsDirtyValueChanged
        {
            get
            {
                return m_IsDirtyValueChanged;
            }
            set
            {
                if (value != m_IsDirtyValueChanged)
                {
                    m_IsDirtyValueChanged = value;
                    RaisePropertyChangedEvent("IsDirtyValueChanged");
                }
            }
        }

        /// <summary>Increases the value on step command.</summary>
        public ICommand IncreaseCommand
        {
            get
            {
                Operation operation = () =>
                {
                    // The setter clamps the result, so a step past the bound stops at the bound.
                    Current= m_Current.Value + m_Step;
                };
                Condition condition = () =>
                {
                    // The command is enabled only while the value is below the effective upper
                    // bound, using the same adjustment as the setter.
                    return m_Current.Value < m_Upper.Value - (m_IsUpperReachable ? 0 : m_Step);
                };
                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>Decreases the value on step command.</summary>
        public ICommand DecreaseCommand
        {
            get
            {
                Operation operation = () =>
                {
                    Current= m_Current.Value - m_Step;
                };
                Condition condition = () =>
                {
                    // Mirrors the increase condition, using the effective lower bound.
                    return m_Lower.Value + (m_IsLowerReachable ? 0 : m_Step) < m_Current.Value;
                };
                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>Initializes a new instance of <see cref="AppParameterValueEditor" />.</summary>
        /// <param name="parameter">Parameter name.</param>
        /// <param name="unit">Parameter unit name.</param>
        /// <param name="propertyName">Parameter property name that is changed after value is actually changed.</param>
        /// <param name="min">Range lower bound.</param>
        /// <param name="max">Range upper bound.</param>
        /// <param name="lower">Observable value that represents lower bound.</param>
        /// <param name="lowerReachable">Lower bound is reachable.</param>
        /// <param name="upper">Observable value that represents upper bound.</param>
        /// <param name="upperReachable">Upper bound is reachable.</param>
        /// <param name="current">The current value of the editable parameter.</param>
        /// <param name="step">Incremental change.</param>
        /// <exception cref="ParameterException">One of the following <see langword="null" /> values is passed:
        /// <paramref name="parameter" />, <paramref name="unit" />, <paramref name="lower" />, <paramref name="upper" />, <paramref name="current" />.</exception>
        /// <exception cref="ParameterException"><paramref name="step" /> is not a positive number.</exception>
        public AppParameterValueEditor(string parameter, string unit, string propertyName, double min, double max, IReadOnlyObservableValue<double> lower, bool lowerReachable,
                                       IReadOnlyObservableValue<double> upper, bool upperReachable, IObservableValue<double> current, double step = 1.0) : base()
        {
            if (parameter == null)
            {
                throw new ParameterException("parameter", parameter, null);
            }

            if (unit == null)
            {
                throw new ParameterException("unit", unit, null);
            }

            if (lower == null)
            {
                throw new ParameterException("lower", lower, null);
            }

            if (upper == null)
            {
                throw new ParameterException("upper", upper, null);
            }

            if (current == null)
            {
                throw new ParameterException("current", current, null);
            }

            // A step must be positive, because it feeds the reachability offsets and Log10 in
            // ToolTipPrecision.
            if (step <= 0.0)
            {
                throw new ParameterException("step", step, null);
            }

            m_ParameterName = parameter;
            m_UnitName = unit;
            m_PropertyName = propertyName;
            m_Min = min;
            m_Max = max;
            m_Lower = lower;
            m_IsLowerReachable = lowerReachable;
            m_Upper = upper;
            m_IsUpperReachable = upperReachable;
            m_Current = current;
            m_Step = step;
            m_IsDirtyValueChanged = false;

            // Subscribing to these shared observables keeps this editor reachable from them. No
            // unsubscribe is shown.
            m_Lower.PropertyChanged += Lower_PropertyChanged;
            m_Upper.PropertyChanged += Upper_PropertyChanged;
            m_Current.PropertyChanged += Current_PropertyChanged;

            // A starting value outside the effective range is reset to the value's default. The
            // default itself is not range-checked.
            if (m_Current.Value < m_Lower.Value + (m_IsLowerReachable ? 0 : m_Step) || m_Upper.Value - (m_IsUpperReachable ? 0 : m_Step) < m_Current.Value)
            {
                m_Current.Reset();
            }
        }

        /// <summary>Lower bound changed handler.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">Event arguments.</param>
        private void Lower_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // The sender check is for the writable interface, so a bound that implements only
            // IReadOnlyObservableValue is skipped here.
            if ((sender is IObservableValue<double>) && (args.PropertyName == "Value"))
            {
                // Reassigning the current value re-clamps it into the changed range. Lower is
                // raised afterwards.
                Current= m_Current.Value;
                RaisePropertyChangedEvent("Lower");
            }
        }

        /// <summary>Upper bound changed handler.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">Event arguments.</param>
        private void Upper_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if ((sender is IObservableValue<double>) && (args.PropertyName == "Value"))
            {
                Current = m_Current.Value;
                RaisePropertyChangedEvent("Upper");
            }
        }

        /// <summary>Current value changed handler.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">Event arguments.</param>
        private void Current_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if ((sender is IObservableValue<double>) && (args.PropertyName == "Value"))
            {
                RaisePropertyChangedEvent("Current");
            }
        }
    }
}
