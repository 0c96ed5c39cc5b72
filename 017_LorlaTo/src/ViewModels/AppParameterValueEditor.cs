/*
 * Edits one double parameter within bounds that can move. Lower and Upper are observed values that
 * may change elsewhere. Current is written back into a shared observable value, and each write is
 * clamped to the range allowed by the bounds and their reachability flags. Handlers on all three
 * observed values keep Current inside the bounds and forward change notifications. Step sizes,
 * increase and decrease commands, and tooltip precision all derive from the single step value.
 */
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using System;
using System.ComponentModel;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.ViewModels
{
    public class AppParameterValueEditor: ViewModel
    {
        public AppParameterValueEditor(
            string parameter, 
            string unit, 
            double min, 
            double max, 
            IReadOnlyObservableValue<double> lower, 
            bool lowerReachable,
            IReadOnlyObservableValue<double> upper, 
            bool upperReachable,
            IObservableValue<double> current,
            double step = 1.0)
        {
            // Min and Max are only stored and exposed. All range checks in this class use Lower
            // and Upper.
            if (parameter == null)
                throw new ParameterException("parameter", parameter);

            if (unit == null)
                throw new ParameterException("unit", unit);

            if (lower == null)
                throw new ParameterException("lower", lower);

            if (upper == null)
                throw new ParameterException("upper", upper);

            if (current == null)
                throw new ParameterException("current", current);

            if (step <= 0 )
                throw new ParameterException("step", step);

            m_ParameterName = parameter;
            m_UnitName = unit;
            m_Min = min;
            m_Max = max;
            m_Lower = lower;
            m_IsLowerReachable = lowerReachable;
            m_Upper = upper;
            m_IsUpperReachable = upperReachable;
            m_Current = current;
            m_Step = step;

            m_Lower.PropertyChanged += Lower_PropertyChanged;
            m_Upper.PropertyChanged += Upper_PropertyChanged;
            m_Current.PropertyChanged += Current_PropertyChanged;

            // A reachable bound is inclusive; an unreachable one is moved inward by one step. For
            // example, with Lower 0 unreachable and step 1, the smallest allowed value is 1. A
            // current value already out of range is reset to its default rather than clamped.
            if (m_Current.Value < m_Lower.Value + (m_IsLowerReachable ? 0.0f : m_Step) || 
                m_Upper.Value - (m_IsUpperReachable ? 0.0f : m_Step) < m_Current.Value)
            {
                m_Current.Reset();
            }
        }

        public String ParameterName
        {
            get { return m_ParameterName; }
        }

        public String UnitName
        {
            get { return m_UnitName; }
        }

        public double Min
        {
            get { return m_Min; }
        }

        public double Max
        {
            get { return m_Max; }
        }

        public double Lower
        {
            get { return m_Lower.Value; }
        }

        public bool IsLowerReachable
        {
            get { return m_IsLowerReachable; }
        }

        public double Upper
        {
            get { return m_Upper.Value; }
        }

        public bool IsUpperReachable
        {
            get { return m_IsUpperReachable; }
        }

        public double Current
        {
            get { return m_Current.Value; }
            set
            {
                // Clamps the value into the allowed range. With Lower 0 reachable, Upper 10
                // unreachable and step 0.5, the range is 0 to 9.5, so 12 becomes 9.5 and -3
                // becomes 0. If the low limit exceeds the high limit, Math.Max makes the low limit
                // win.
                value = Math.Max(m_Lower.Value + (m_IsLowerReachable ? 0.0f : m_Step),
                                 Math.Min(value,
                                          m_Upper.Value - (m_IsUpperReachable ? 0.0f : m_Step)));

                // The value is compared exactly. Writing it to the shared value also triggers
                // Current_PropertyChanged.
                if (m_Current.Value != value)
                {
                    m_Current.Value = value;

                    RaisePropertyChangedEvent("Current");
                }
            }
        }

        public double SmallChange
        {
            get { return m_Step; }
        }

        public double LargeChange
        {
            // One large change is five steps; for example, step 0.5 gives 2.5.
            get { return 5 * m_Step; }
        }

        public int ToolTipPrecision
        {
            // Decimal places implied by the step. Step 0.1 gives a log10 of -1, negated to 1
            // digit. Step 0.25 gives about -0.60, which floors to -1, so 1 digit. Step 5 floors to
            // 0, giving 0 digits.
            get { return (int)Math.Max(0.0, -Math.Floor(Math.Log10(m_Step))); }
        }

        public ICommand IncreaseCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(delegate
                                      {
                                          Current = m_Current.Value + m_Step;
                                      }),

                    new Condition(delegate
                                      {
                                          // Enabled only while Current is below the high limit.
                                          // The operation goes through the Current setter, so a
                                          // final partial step stops at the limit.
                                          return m_Current.Value < m_Upper.Value - (m_IsUpperReachable ? 0.0f : m_Step);
                                      }));
            }
        }

        public ICommand DecreaseCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(delegate
                                      {
                                          Current = m_Current.Value - m_Step;
                                      }),

                    new Condition(delegate
                                      {
                                          // Enabled only while Current is above the low limit. The
                                          // operation likewise ends on the limit.
                                          return m_Lower.Value + (m_IsLowerReachable ? 0.0f : m_Step) < m_Current.Value;
                                      }));
            }
        }

        private void Lower_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is IObservableValue<double> &&
                args.PropertyName == "Value")
            {
                // Assigning Current to itself re-clamps it against the moved bound. For example,
                // if a reachable Upper drops from 10 to 6 while Current is 8, Current becomes 6
                // before Upper is announced.
                Current = m_Current.Value;

                RaisePropertyChangedEvent("Lower");
            }
        }

        private void Upper_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is IObservableValue<double> &&
                args.PropertyName == "Value")
            {
                Current = m_Current.Value;

                RaisePropertyChangedEvent("Upper");
            }
        }

        private void Current_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is IObservableValue<double> &&
                args.PropertyName == "Value")
            {
                // Passes on changes made directly to the shared value by other code, so bindings
                // to Current stay in step.
                RaisePropertyChangedEvent("Current");
            }
        }

        private readonly String m_ParameterName;
        private readonly String m_UnitName;
        private readonly double m_Min;
        private readonly double m_Max;
        private readonly IReadOnlyObservableValue<double> m_Lower;
        private readonly bool m_IsLowerReachable;
        private readonly IReadOnlyObservableValue<double> m_Upper;
        private readonly bool m_IsUpperReachable;
        private readonly IObservableValue<double> m_Current;
        private readonly double m_Step;
    }
}
