/*
 * Models one filter rule as free text plus criteria parts for band, RSSI, security types, PHY
 * types, channel, channel width and vendor. The user activates a part by adding a slot that points
 * at it. Adding or removing a slot enables or disables its part. The rule listens to every part:
 * an enabled change refreshes the definer-supplied channel and vendor options, and a selection
 * change rebuilds the Tag, ShortTag and Value summaries. Parts are built in a fixed order and read
 * by index. Equality compares the text and the slots that have a selection, in any order.
 */
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Base.Misc;
using LorlaTo.Resources.Strings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// AppFilterRule.
	/// </summary>
	public class AppFilterRule : ViewModel, IEquatable<AppFilterRule>
	{
		#region Members

		/// <summary>
		/// m_Parent.
		/// </summary>
		private readonly AppFilterExplorer m_Parent;

		/// <summary>
		/// m_IsChecked.
		/// </summary>
		private bool m_IsChecked;

		/// <summary>
		/// m_IsHighlighted.
		/// </summary>
		private bool m_IsHighlighted;

		/// <summary>
		/// m_Text.
		/// </summary>
		private string m_Text;

		/// <summary>
		/// m_Slots.
		/// </summary>
		private readonly ObservableCollection<AppFilterSlot> m_Slots;

		/// <summary>
		/// m_Parts.
		/// </summary>
		private readonly List<AppFilterRulePart> m_Parts;

		/// <summary>
		/// m_Definer.
		/// </summary>
		private readonly Func<string, IEnumerable<object>> m_Definer;

		/// <summary>
		/// m_Tag.
		/// </summary>
		private string m_Tag;

		/// <summary>
		/// m_ShortTag.
		/// </summary>
		private string m_ShortTag;

		/// <summary>
		/// m_Value.
		/// </summary>
		private string m_Value;

		#endregion Members

		#region Calculated Properties

		/// <summary>
		/// Parent - AppFilterExplorer - {field m_Parent}.
		/// </summary>
		public AppFilterExplorer Parent
		{
			get
			{
				return m_Parent;
			}
		}

		/// <summary>
		/// IsChecked - bool - field m_IsChecked.
		/// </summary>
		public bool IsChecked
		{
			get
			{
				return m_IsChecked;
			}
			set
			{
				// Only a real change raises the notification; neither Equals nor the summaries
				// look at IsChecked.
				if (!m_IsChecked.Equals(value))
				{
					m_IsChecked = value;
					RaisePropertyChangedEvent("IsChecked");
				}
			}
		}

		/// <summary>
		/// IsHighlighted - bool - field m_IsHighlighted.
		/// </summary>
		public bool IsHighlighted
		{
			get
			{
				return m_IsHighlighted;
			}
			set
			{
				if (!m_IsHighlighted.Equals(value))
				{
					m_IsHighlighted = value;
					RaisePropertyChangedEvent("IsHighlighted");
				}
			}
		}

		/// <summary>
		/// Text - string - field m_Text.
		/// </summary>
		public string Text
		{
			get
			{
				return m_Text;
			}
			set
			{
				// Null is rejected so m_Text stays non-null, because the equality check below,
				// Equals, GetHashCode and UpdateProperties call methods on it without checking.
				if (value == null) throw new PropertyAssignmentException(value, "Text");

				if (!m_Text.Equals(value))
				{
					m_Text = value;
					RaisePropertyChangedEvent("Text");

					// Value and HasValue include the text, so the summaries are rebuilt on every
					// text change; Tag and ShortTag come out the same because they depend only on
					// slots.
					UpdateProperties();
				}
			}
		}

		/// <summary>
		/// Slots - ObservableCollection of AppFilterSlot - field m_Slots.
		/// </summary>
		public ObservableCollection<AppFilterSlot> Slots
		{
			get
			{
				// Callers may change this collection directly; every add or remove still passes
				// through Slots_CollectionChanged, which keeps part flags and summaries in step.
				return m_Slots;
			}
		}

		/// <summary>
		/// HasSlots - bool.
		/// </summary>
		public bool HasSlots
		{
			get
			{
				return 0 != m_Slots.Count;
			}
		}

		/// <summary>
		/// IsMaxSlotCountReached - bool.
		/// </summary>
		public bool IsMaxSlotCountReached
		{
			get
			{
				// True once every part has a slot, for example seven slots for the seven parts the
				// first constructor builds; AddSlotCommand refuses further slots at that point.
				return m_Slots.Count == m_Parts.Count;
			}
		}

		/// <summary>
		/// BandPart - AppFilterRulePart - m_Parts[0].
		/// </summary>
		public AppFilterRulePart BandPart
		{
			get
			{
				// The index accessors rely on the order in which the constructors add parts: 0
				// band, 1 RSSI, 2 security, 3 PHY types, 4 channel, 5 channel width, 6 vendor.
				return m_Parts[0];
			}
		}

		/// <summary>
		/// RssiPart - AppFilterRulePart - m_Parts[1].
		/// </summary>
		public AppFilterRulePart RssiPart
		{
			get
			{
				return m_Parts[1];
			}
		}

		/// <summary>
		/// SecurityPart - AppFilterRulePart - m_Parts[2].
		/// </summary>
		public AppFilterRulePart SecurityPart
		{
			get
			{
				return m_Parts[2];
			}
		}

		/// <summary>
		/// PhyTypesPart - AppFilterRulePart - m_Parts[3].
		/// </summary>
		public AppFilterRulePart PhyTypesPart
		{
			get
			{
				return m_Parts[3];
			}
		}

		/// <summary>
		/// ChannelPart - AppFilterRulePart - m_Parts[4].
		/// </summary>
		public AppFilterRulePart ChannelPart
		{
			get
			{
				return m_Parts[4];
			}
		}

		/// <summary>
		/// ChannelWidthPart - AppFilterRulePart - m_Parts[5].
		/// </summary>
		public AppFilterRulePart ChannelWidthPart
		{
			get
			{
				return m_Parts[5];
			}
		}

		/// <summary>
		/// VendorPart - AppFilterRulePart - m_Parts[6].
		/// </summary>
		public AppFilterRulePart VendorPart
		{
			get
			{
				return m_Parts[6];
			}
		}

		/// <summary>
		/// Tag - string - field m_Tag.
		/// </summary>
		public string Tag
		{
			get
			{
				return m_Tag;
			}
		}

		/// <summary>
		/// ShortTag - string - field m_ShortTag.
		/// </summary>
		public string ShortTag
		{
			get
			{
				return m_ShortTag;
			}
		}

		/// <summary>
		/// HasTags - bool.
		/// </summary>
		public bool HasTags
		{
			get
			{
				// UpdateProperties empties both tags when no slot contributes a value, which makes
				// this false.
				return !m_Tag.Equals(string.Empty) && !m_ShortTag.Equals(string.Empty);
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
		/// HasValue - bool.
		/// </summary>
		public bool HasValue
		{
			get
			{
				// Unlike HasTags, this is also true when only Text is set, because Value appends
				// the text after the slot values.
				return !m_Value.Equals(string.Empty);
			}
		}

		/// <summary>
		/// ResetTextCommand - ICommand.
		/// </summary>
		public ICommand ResetTextCommand
		{
			get
			{
				// A new command object is built on every read; its can-execute test keeps reset
				// unavailable while the text is already empty.
				ICommand result = Cmd.Create(
					() => Text = string.Empty,
					() => !m_Text.Equals(string.Empty));
				return result;
			}
		}

		/// <summary>
		/// AddSlotCommand - ICommand.
		/// </summary>
		public ICommand AddSlotCommand
		{
			get
			{
				// Can execute only while some part has no slot and the requested part is not
				// enabled, that is, not used by another slot. The part is enabled later by
				// Slots_CollectionChanged, not here.
				ICommand result = Cmd.Create<AppFilterRulePart>(
					part =>
					{
						// The null check repeats the can-execute test because Execute can be
						// called without it.
						if (part == null) throw new ParameterException("part", part);

						AppFilterSlot slot = new AppFilterSlot(this, part);
						// Adding fires Slots_CollectionChanged, which enables the part; that
						// change in turn makes Part_PropertyChanged run UpdateOptions.
						m_Slots.Add(slot);
					},
					part =>
					{
						return
							m_Slots.Count < m_Parts.Count &&
							part != null && !part.IsEnabled;
					});
				return result;
			}
		}

		/// <summary>
		/// RemoveSlotCommand - ICommand.
		/// </summary>
		public ICommand RemoveSlotCommand
		{
			get
			{
				ICommand result = Cmd.Create<AppFilterSlot>(
					slot =>
					{
						if (slot == null) throw new ParameterException("slot", slot);

						// Remove locates the slot through AppFilterSlot.Equals, which compares
						// parts; the collection event then disables that part and clears its
						// options.
						m_Slots.Remove(slot);
					});
				return result;
			}
		}

		/// <summary>
		/// ResetSlotsCommand - ICommand.
		/// </summary>
		public ICommand ResetSlotsCommand
		{
			get
			{
				ICommand result = Cmd.Create(
					() =>
					{
						// Slots are removed one at a time from the end rather than cleared at
						// once. Clear raises a Reset event without OldItems, so
						// Slots_CollectionChanged would leave the parts enabled.
						for (int i = m_Slots.Count - 1; 0 <= i; i--)
						{
							m_Slots.RemoveAt(i);
						}
					});
				return result;
			}
		}

		#endregion Calculated Properties

		#region Constructor | Destructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parent">parent</param>
		/// <param name="definer">definer</param>
		public AppFilterRule(AppFilterExplorer parent, Func<string, IEnumerable<object>> definer)
		{
			if (parent == null) throw new ParameterException("parent", parent);
			if (definer == null) throw new ParameterException("definer", definer);

			m_Parent = parent;

			m_IsChecked = false;
			m_IsHighlighted = false;
			// Text starts empty rather than null because the setter, Equals and UpdateProperties
			// call methods on it.
			m_Text = string.Empty;
			m_Slots = [];
			m_Parts = [];

			// The definer maps a part name to the items offered for that part; copies made by the
			// second constructor share it.
			m_Definer = definer;
			m_Tag = string.Empty;
			m_ShortTag = string.Empty;
			m_Value = string.Empty;

			// Parts are appended in the order BandPart through VendorPart index into; inserting or
			// reordering one here shifts every accessor.
			AppFilterRulePart part = new AppFilterRulePart(Doc.Band);
			part.Options.Add(new AppFilterRulePartOption(@"2.4 " + Doc.GHz, BandType.Band24));
			part.Options.Add(new AppFilterRulePartOption(@"5 " + Doc.GHz, BandType.Band5));
			part.Options.Add(new AppFilterRulePartOption(@"6 " + Doc.GHz, BandType.Band6));
			m_Parts.Add(part);

			part = new AppFilterRulePart(Doc.MenuItem_Rssi);
			// RSSI options also carry a description produced by RssiTypeHelpers for each level.
			part.Options.Add(new AppFilterRulePartOption(Doc.MenuItem_RssiStrong, RssiType.Strong, RssiTypeHelpers.GetFormattedRssiType(RssiType.Strong)));
			part.Options.Add(new AppFilterRulePartOption(Doc.MenuItem_RssiGood, RssiType.Good, RssiTypeHelpers.GetFormattedRssiType(RssiType.Good)));
			part.Options.Add(new AppFilterRulePartOption(Doc.MenuItem_RssiAverage, RssiType.Average, RssiTypeHelpers.GetFormattedRssiType(RssiType.Average)));
			part.Options.Add(new AppFilterRulePartOption(Doc.MenuItem_RssiPoor, RssiType.Poor, RssiTypeHelpers.GetFormattedRssiType(RssiType.Poor)));
			part.Options.Add(new AppFilterRulePartOption(Doc.MenuItem_RssiWeak, RssiType.Weak, RssiTypeHelpers.GetFormattedRssiType(RssiType.Weak)));
			m_Parts.Add(part);

			part = new AppFilterRulePart(Doc.MenuItem_SecurityTypes);
			// The program's security types, in the order AppFilterExplorer saves their tags (open, wep,
			// wpa, wpapsk, wpa2, wpa2psk, wpa3).
			part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(SecurityType.Open), SecurityType.Open));
			part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(SecurityType.Wep), SecurityType.Wep));
			part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(SecurityType.WpaEnterprise), SecurityType.WpaEnterprise));
			part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(SecurityType.WpaPersonal), SecurityType.WpaPersonal));
			part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(SecurityType.Wpa2Enterprise), SecurityType.Wpa2Enterprise));
			part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(SecurityType.Wpa2Personal), SecurityType.Wpa2Personal));
			part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(SecurityType.Wpa3Enterprise), SecurityType.Wpa3Enterprise));
			part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(SecurityType.Wpa3Personal), SecurityType.Wpa3Personal));
			m_Parts.Add(part);

			part = new AppFilterRulePart(Doc.MenuItem_PhyTypes);
			part.Options.Add(new AppFilterRulePartOption("a", PhyType.A_Ofdm));
			part.Options.Add(new AppFilterRulePartOption("b", PhyType.B_HrDsss));
			part.Options.Add(new AppFilterRulePartOption("g", PhyType.G_Erp));
			part.Options.Add(new AppFilterRulePartOption("n", PhyType.N_Ht));
			part.Options.Add(new AppFilterRulePartOption("ac", PhyType.Ac_Vht));
			part.Options.Add(new AppFilterRulePartOption("ax", PhyType.Ax_He));
			part.Options.Add(new AppFilterRulePartOption("be", PhyType.Be_Eht));
			m_Parts.Add(part);

			// The channel part, like the vendor part below, starts without options; UpdateOptions
			// fills both from the definer.
			part = new AppFilterRulePart(Doc.MenuItem_Channel);
			m_Parts.Add(part);

			part = new AppFilterRulePart(Doc.MenuItem_ChannelWidth);
			// Width values are boxed doubles; option equality uses object.Equals, so a copied
			// option with the same number still matches.
			part.Options.Add(new AppFilterRulePartOption(@"20 " + Doc.MHz, (double)20));
			part.Options.Add(new AppFilterRulePartOption(@"40 " + Doc.MHz, (double)40));
			part.Options.Add(new AppFilterRulePartOption(@"80 " + Doc.MHz, (double)80));
			part.Options.Add(new AppFilterRulePartOption(@"160 " + Doc.MHz, (double)160));
			part.Options.Add(new AppFilterRulePartOption(@"320 " + Doc.MHz, (double)320));
			m_Parts.Add(part);

			part = new AppFilterRulePart(Doc.MenuItem_Vendor);
			m_Parts.Add(part);

			// Options are loaded before handlers are attached, so filling the channel and vendor
			// parts here triggers no rule updates.
			UpdateOptions();

			// Handlers come last; from here on, slot changes toggle parts and part changes refresh
			// options and summaries.
			m_Slots.CollectionChanged += Slots_CollectionChanged;
			foreach (AppFilterRulePart p in m_Parts)
			{
				p.PropertyChanged += Part_PropertyChanged;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="rule">rule</param>
		public AppFilterRule(AppFilterRule rule)
		{
			// Copies the text, the parts with their enabled flags, and each option's enabled
			// state, then rebuilds the slots against the copied parts; IsChecked and IsHighlighted
			// start false.
			if (rule == null) throw new ParameterException("rule", rule);

			m_Parent = rule.m_Parent;

			m_IsChecked = false;
			m_IsHighlighted = false;
			m_Text = rule.m_Text;
			m_Slots = [];
			m_Parts = [];

			m_Definer = rule.m_Definer;
			m_Tag = string.Empty;
			m_ShortTag = string.Empty;
			m_Value = string.Empty;

			AppFilterRulePart part;
			foreach (AppFilterRulePart p in rule.m_Parts)
			{
				part = new AppFilterRulePart(p.Name);
				part.IsEnabled = p.IsEnabled;

				AppFilterRulePartOption option;
				foreach (AppFilterRulePartOption o in p.Options)
				{
					// Options are recreated from name and value, giving the copy its own option
					// objects with the same selection.
					option = new AppFilterRulePartOption(o.Name, o.Value);
					option.IsEnabled = o.IsEnabled;
					part.Options.Add(option);
				}

				m_Parts.Add(part);
			}

			AppFilterSlot slot;
			foreach (AppFilterSlot s in rule.m_Slots)
			{
				foreach (AppFilterRulePart p in m_Parts)
				{
					// Part equality checks name, enabled flag and enabled options, all just
					// copied, so the copied counterpart of the slot's part matches; the first
					// equal part is taken.
					if (s.Part.Equals(p))
					{
						slot = new AppFilterSlot(this, p);
						// Added before the collection handler is attached, so the copied parts
						// keep the enabled flags set above instead of being toggled again.
						m_Slots.Add(slot);
						break;
					}
				}
			}

			// The summaries were set empty above and must be computed from the copied slots and
			// text; UpdateOptions then merges the current definer lists into the copied channel
			// and vendor options.
			UpdateProperties();
			UpdateOptions();

			m_Slots.CollectionChanged += Slots_CollectionChanged;
			foreach (AppFilterRulePart p in m_Parts)
			{
				p.PropertyChanged += Part_PropertyChanged;
			}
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

			AppFilterRule other = instance as AppFilterRule;
			if (other != null)
			{
				// Rules match when the texts match and every slot whose part has an enabled option
				// has an equal slot in the other rule. Slots with nothing selected are skipped: a
				// rule with an extra empty slot equals one without it, and slot order does not
				// matter.
				result = m_Text.Equals(other.m_Text);
				if (result)
				{
					foreach (AppFilterSlot s1 in m_Slots)
					{
						if (s1.Part.IsAnyOptionEnabled)
						{
							result = false;
							foreach (AppFilterSlot s2 in other.m_Slots)
							{
								if (s2.Part.IsAnyOptionEnabled &&
									s1.Equals(s2))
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
					// The reverse pass catches selected slots that exist only in the other rule.
					foreach (AppFilterSlot s2 in other.m_Slots)
					{
						if (s2.Part.IsAnyOptionEnabled)
						{
							result = false;
							foreach (AppFilterSlot s1 in m_Slots)
							{
								if (s1.Part.IsAnyOptionEnabled &&
									s2.Equals(s1))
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
		public bool Equals(AppFilterRule instance)
		{
			return Equals(instance as object);
		}

		/// <summary>
		/// GetHashCode.
		/// </summary>
		/// <returns>Result</returns>
		public override int GetHashCode()
		{
			// Hashes the inputs Equals looks at: the slots with an enabled option, plus the text.
			// Empty slots therefore leave the hash unchanged.
			int result = Hashing.Calc(m_Slots.Where(o => o.Part.IsAnyOptionEnabled).Cast<object>().Append(m_Text));
			return result;
		}

		/// <summary>
		/// ToString.
		/// </summary>
		/// <returns>Result</returns>
		public override string ToString()
		{
			string result = DebuggerDisplayHelper.GetDebugName(this)
				.And(m_Text, false, true)
				.And(string.Format("{0} slot(s)", m_Slots.Count), false, true);
			return result;
		}

		/// <summary>
		/// UpdateProperties.
		/// </summary>
		private void UpdateProperties()
		{
			// Collects, in slot order, the Value of each slot whose part is enabled and has an
			// enabled option. Example: one PHY-type slot with a and ac selected and Text "home"
			// gives Tag "a, ac", ShortTag "a, ac" and Value "a, ac • home". With two contributing
			// slots, ShortTag becomes Doc.Text_MultiCriteriaTag formatted with 2.
			List<string> values = new List<string>(m_Slots.Count + 1);
			foreach (AppFilterSlot s in m_Slots)
			{
				if (s.Part.IsEnabled && s.Part.IsAnyOptionEnabled)
				{
					values.Add(s.Part.Value);
				}
			}

			m_Tag = 0 < values.Count ? string.Join(@" • ", values) : string.Empty;
			m_ShortTag = 2 <= values.Count ? string.Format(Doc.Text_MultiCriteriaTag, values.Count) : 1 == values.Count ? values[0] : string.Empty;
			// The text is added only after both tags are computed, so it reaches Value but never
			// Tag or ShortTag.
			if (!m_Text.Equals(string.Empty))
			{
				values.Add(m_Text);
			}
			m_Value = 0 < values.Count ? string.Join(@" • ", values) : string.Empty;

			// All five notifications are raised every time, because the fields are overwritten
			// without comparing old and new values.
			RaisePropertyChangedEvent("Tag");
			RaisePropertyChangedEvent("ShortTag");
			RaisePropertyChangedEvent("HasTags");
			RaisePropertyChangedEvent("Value");
			RaisePropertyChangedEvent("HasValue");
		}

		/// <summary>
		/// UpdateOptions.
		/// </summary>
		public void UpdateOptions()
		{
			// Asks the definer for the current channel and vendor items, keyed by each part's
			// name, and merges them into that part's options. Part_PropertyChanged also runs this
			// whenever any part's IsEnabled changes.
			AppFilterRulePart part = ChannelPart;
			UpdateCollection(part.Options, m_Definer.Invoke(part.Name));

			part = VendorPart;
			UpdateCollection(part.Options, m_Definer.Invoke(part.Name));
		}

		/// <summary>
		/// UpdateCollection.
		/// </summary>
		/// <param name="collection">collection</param>
		/// <param name="list">list</param>
		private void UpdateCollection(ObservableCollection<AppFilterRulePartOption> collection, IEnumerable<object> list)
		{
			// A null list leaves the options as they are.
			if (list != null)
			{
				// Walks backwards so RemoveAt skips nothing. An option is dropped only if no
				// item's ToString matches its name ignoring case and it is not enabled, so a
				// selected channel or vendor survives after leaving the list.
				for (int i = collection.Count - 1; 0 <= i; i--)
				{
					if (!list.Any(o => string.Equals(o.ToString(), collection[i].Name, StringComparison.InvariantCultureIgnoreCase)) &&
						!collection[i].IsEnabled)
					{
						collection.RemoveAt(i);
					}
				}

				bool found;
				int result;
				foreach (object o in list)
				{
					if (o != null)
					{
						found = false;
						for (int i = 0; i < collection.Count; i++)
						{
							// Inserts the item before the first option it compares below under
							// AlphaNumericStringComparer, and skips it when an option compares
							// equal. Example: options X and Z, with item Y comparing above X and
							// below Z, gives an insert at index 1.
							result = AlphaNumericStringComparer.Compare(o.ToString(), collection[i].Name, true);
							if (0 > result)
							{
								collection.Insert(i, new AppFilterRulePartOption(o.ToString(), o));
								found = true;
								break;
							}
							else if (0 == result)
							{
								found = true;
								break;
							}
						}

						if (!found)
						{
							// An item that compares above every option, or any item when the
							// collection is empty, is appended.
							collection.Add(new AppFilterRulePartOption(o.ToString(), o));
						}
					}
				}
			}
		}

		/// <summary>
		/// Slots_CollectionChanged.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="args">args</param>
		private void Slots_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			// Parts of removed slots are disabled first, which clears their selections, and then
			// parts of added slots are enabled.
			if (args.OldItems != null)
			{
				foreach (AppFilterSlot slot in args.OldItems)
				{
					slot.Part.IsEnabled = false;
				}
			}
			if (args.NewItems != null)
			{
				foreach (AppFilterSlot slot in args.NewItems)
				{
					slot.Part.IsEnabled = true;
				}
			}

			// Both properties derive from the slot count, so they change with every add or remove.
			RaisePropertyChangedEvent("HasSlots");
			RaisePropertyChangedEvent("IsMaxSlotCountReached");

			UpdateProperties();
		}

		/// <summary>
		/// Part_PropertyChanged.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="args">args</param>
		private void Part_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Enabling or disabling a part refreshes the channel and vendor lists; a change in a
			// part's selection rebuilds the rule's summaries.
			if (sender is AppFilterRulePart)
			{
				string propertyName = args.PropertyName;
				switch (propertyName)
				{
					case nameof(AppFilterRulePart.IsEnabled): UpdateOptions(); break;
					case nameof(AppFilterRulePart.Value): UpdateProperties(); break;
				}
			}
		}

		#endregion Methods
	}
}
