/*
 * Represents one criterion of a filter rule: a fixed name, a list of selectable options and an
 * enabled flag that a rule sets while a slot uses the part. Whenever the option list or any
 * option's IsEnabled changes, it recomputes Value and IsAnyOptionEnabled. Value is the
 * comma-joined names of the enabled options, or Doc.MenuItem_All when none is enabled. Options are
 * hooked as they enter the collection and unhooked as they leave it. Disabling the part clears
 * every selection before IsEnabled is announced.
 */
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Resources.Strings;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// AppFilterRulePart.
	/// </summary>
	public class AppFilterRulePart : ViewModel, IEquatable<AppFilterRulePart>
	{
		#region Members

		/// <summary>
		/// m_Name.
		/// </summary>
		private readonly string m_Name;

		/// <summary>
		/// m_Value.
		/// </summary>
		private string m_Value;

		/// <summary>
		/// m_IsEnabled.
		/// </summary>
		private bool m_IsEnabled;

		/// <summary>
		/// m_Options.
		/// </summary>
		private readonly ObservableCollection<AppFilterRulePartOption> m_Options;

		/// <summary>
		/// m_IsAnyOptionEnabled.
		/// </summary>
		private bool m_IsAnyOptionEnabled;

		#endregion Members

		#region Calculated Properties

		/// <summary>
		/// Name - string - field m_Name.
		/// </summary>
		public string Name
		{
			get
			{
				return m_Name;
			}
		}

		/// <summary>
		/// Value - string - field m_Value.
		/// </summary>
		public string Value
		{
			get
			{
				return m_Value;
			}
		}

		/// <summary>
		/// IsEnabled - bool - field m_IsEnabled.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return m_IsEnabled;
			}
			set
			{
				if (!m_IsEnabled.Equals(value))
				{
					m_IsEnabled = value;
					if (!m_IsEnabled)
					{
						// Options are cleared before IsEnabled is raised, so listeners such as the
						// owning rule see the emptied Value first and the enabled change after.
						ResetOptions();
					}
					RaisePropertyChangedEvent("IsEnabled");
				}
			}
		}

		/// <summary>
		/// Options - ObservableCollection of AppFilterRulePartOption - field m_Options.
		/// </summary>
		public ObservableCollection<AppFilterRulePartOption> Options
		{
			get
			{
				return m_Options;
			}
		}

		/// <summary>
		/// HasOptions - bool.
		/// </summary>
		public bool HasOptions
		{
			get
			{
				return 0 != m_Options.Count;
			}
		}

		/// <summary>
		/// IsAnyOptionEnabled - bool - field m_IsAnyOptionEnabled.
		/// </summary>
		public bool IsAnyOptionEnabled
		{
			get
			{
				return m_IsAnyOptionEnabled;
			}
		}

		#endregion Calculated Properties

		#region Constructor | Destructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">name</param>
		public AppFilterRulePart(string name)
		{
			if (name == null) throw new ParameterException("name", name);

			m_Name = name;
			// Starts at Doc.MenuItem_All, the text UpdateProperties produces when no option is
			// enabled.
			m_Value = Doc.MenuItem_All;

			m_IsEnabled = false;
			m_Options = [];

			m_IsAnyOptionEnabled = false;

			// Subscribing before any option is added lets every later addition be hooked to
			// Option_PropertyChanged.
			m_Options.CollectionChanged += Options_CollectionChanged;
		}

		#endregion Constructor | Destructor

		#region Methods

		/// <summary>
		/// Equals.
		/// </summary>
		/// <param name="instance">instance</param>
		/// <returns>Result</returns>
		public override bool Equals(object instance)
		{
			bool result;

			AppFilterRulePart other = instance as AppFilterRulePart;
			if (other != null)
			{
				// Parts match when name and enabled flag match and their enabled options match in
				// both directions. Disabled options and option order are ignored, so a part whose
				// list holds extra unselected entries still equals one without them.
				result = m_Name.Equals(other.m_Name) &&
					m_IsEnabled.Equals(other.m_IsEnabled);
				if (result)
				{
					foreach (AppFilterRulePartOption o1 in m_Options)
					{
						if (o1.IsEnabled)
						{
							result = false;
							foreach (AppFilterRulePartOption o2 in other.m_Options)
							{
								if (o2.IsEnabled &&
									o1.Equals(o2))
								{
									result = true;
									break;
								}
							}

							if (!result) break;
						}
					}
				}
				if (result)
				{
					foreach (AppFilterRulePartOption o2 in other.m_Options)
					{
						if (o2.IsEnabled)
						{
							result = false;
							foreach (AppFilterRulePartOption o1 in m_Options)
							{
								if (o1.IsEnabled &&
									o2.Equals(o1))
								{
									result = true;
									break;
								}
							}

							if (!result) break;
						}
					}
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Equals.
		/// </summary>
		/// <param name="instance">instance</param>
		/// <returns>Result</returns>
		public bool Equals(AppFilterRulePart instance)
		{
			return Equals(instance as object);
		}

		/// <summary>
		/// GetHashCode.
		/// </summary>
		/// <returns>Result</returns>
		public override int GetHashCode()
		{
			// Uses the same inputs as Equals: enabled options, name and enabled flag.
			int result = Hashing.Calc(m_Options.Where(o => o.IsEnabled).Cast<object>().Append(m_Name).Append(m_IsEnabled));
			return result;
		}

		/// <summary>
		/// ToString.
		/// </summary>
		/// <returns>Result</returns>
		public override string ToString()
		{
			string result = DebuggerDisplayHelper.GetDebugName(this)
				.And(m_Name, false, true)
				.And(m_Value, false, true);
			return result;
		}

		/// <summary>
		/// ResetOptions.
		/// </summary>
		protected virtual void ResetOptions()
		{
			// Each option that was enabled raises IsEnabled here, so Value is recomputed once per
			// cleared option.
			foreach (AppFilterRulePartOption o in m_Options)
			{
				o.IsEnabled = false;
			}
		}

		/// <summary>
		/// UpdateProperties.
		/// </summary>
		protected void UpdateProperties()
		{
			string values = GetValue();
			// An empty joined string counts as no selection, so an enabled option with an empty
			// name also counts as none. Example: a and ac enabled give Value "a, ac" and
			// IsAnyOptionEnabled true.
			m_IsAnyOptionEnabled = values != string.Empty;
			m_Value = m_IsAnyOptionEnabled ? values : Doc.MenuItem_All;

			RaisePropertyChangedEvent("IsAnyOptionEnabled");
			RaisePropertyChangedEvent("Value");
		}

		/// <summary>
		/// GetValue.
		/// </summary>
		/// <returns>Result</returns>
		protected virtual string GetValue()
		{
			// Names are joined in collection order, not in the order the options were enabled.
			string result = string.Join(@", ", m_Options.Where(o => o.IsEnabled).Select(o => o.Name));
			return result;
		}

		/// <summary>
		/// Options_CollectionChanged.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="args">args</param>
		private void Options_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			// Handlers are moved off removed options and onto new ones, so only options in the
			// collection report changes; null entries are skipped.
			if (args.OldItems != null)
			{
				foreach (AppFilterRulePartOption option in args.OldItems)
				{
					if (option != null)
					{
						option.PropertyChanged -= Option_PropertyChanged;
					}
				}
			}
			if (args.NewItems != null)
			{
				foreach (AppFilterRulePartOption option in args.NewItems)
				{
					if (option != null)
					{
						option.PropertyChanged += Option_PropertyChanged;
					}
				}
			}

			RaisePropertyChangedEvent("HasOptions");

			// Adding or removing an enabled option changes Value, so it is recomputed after every
			// collection change.
			UpdateProperties();
		}

		/// <summary>
		/// Option_PropertyChanged.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="args">args</param>
		private void Option_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			if (sender is AppFilterRulePartOption)
			{
				string propertyName = args.PropertyName;
				switch (propertyName)
				{
					// Only IsEnabled affects Value; the option's other notifications are ignored.
					case nameof(AppFilterRulePartOption.IsEnabled): UpdateProperties(); break;
				}
			}
		}

		#endregion Methods
	}
}
