/*
 * Models one filter rule as free text plus a list of slots, where each slot puts one of seven
 * fixed criteria parts in use: band, RSSI, security, PHY types, channel, channel width and vendor.
 * Adding or removing a slot enables or disables its part through the Slots collection handler, and
 * disabling a part clears its selected options. Option changes reach the rule as part Value
 * notifications, which rebuild the Tag, ShortTag and Value strings. Part enable changes refresh
 * the channel and vendor option lists from the definer delegate. Equality and hashing look only at
 * the text and at slots whose parts have a selected option.
 */
namespace LorlaTo.ViewModels
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using BaseFramework.Core.Exceptions;
    using BaseFramework.ViewModels;
    using LorlaTo.Core;
    using LorlaTo.Core.Data;

    #endregion

    /// <summary>
    /// IsChecked and IsHighlighted are plain notifying flags that play no part in equality, hashing
    /// or the derived strings.
    /// </summary>
    public class AppFilterRule : ViewModel, IEquatable<AppFilterRule>
    {
        #region Fields

        private readonly AppFilterExplorer m_Parent;
        private bool m_IsChecked;
        private bool m_IsHighlighted;
        private string m_Text;
        /// <summary>
        /// The collection handler enables the part of each added slot and disables the part of each
        /// removed one, so slot membership drives part state.
        /// </summary>
        private readonly ObservableCollection<AppFilterSlot> m_Slots;
        /// <summary>
        /// Holds the seven parts in the order the constructor adds them; the BandPart through
        /// VendorPart accessors index into this list, so that order must be kept.
        /// </summary>
        private readonly List<AppFilterRulePart> m_Parts;
        /// <summary>
        /// Given a part name, returns the values to offer as options for that part; only the
        /// channel and vendor parts are filled this way, and a null result leaves their options
        /// untouched.
        /// </summary>
        private readonly Func<string, IEnumerable<object>> m_Definer;

        /// <summary>
        /// Tag, ShortTag and Value are derived strings rebuilt by UpdateProperties, where the empty
        /// string means there is nothing to show.
        /// </summary>
        private string m_Tag;
        private string m_ShortTag;
        private string m_Value;

        #endregion

        #region Properties

        public AppFilterExplorer Parent
        {
            get { return m_Parent; }
        }

        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }

        public bool IsHighlighted
        {
            get
            {
                return m_IsHighlighted;
            }
            set
            {
                if (m_IsHighlighted != value)
                {
                    m_IsHighlighted = value;
                    RaisePropertyChangedEvent("IsHighlighted");
                }
            }
        }

        public string Text
        {
            get
            {
                return m_Text;
            }
            set
            {
                // Null is rejected so that the string comparisons in Equals, GetHashCode and
                // UpdateProperties can always call into a value.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Text");
                }

                if (m_Text != value)
                {
                    m_Text = value;
                    RaisePropertyChangedEvent("Text");
                    // Value appends the text after the tags, so it has to be rebuilt whenever the
                    // text changes.
                    UpdateProperties();
                }
            }
        }

        public ObservableCollection<AppFilterSlot> Slots
        {
            get { return m_Slots; }
        }

        public bool HasSlots
        {
            get { return m_Slots.Count != 0; }
        }

        /// <summary>
        /// True when the slot count equals the part count, which is seven here; AddSlotCommand's
        /// condition uses the same comparison to refuse further slots.
        /// </summary>
        public bool IsMaxSlotCountReached
        {
            get { return m_Slots.Count == m_Parts.Count; }
        }

        /// <summary>
        /// These accessors depend on the order in which the constructor adds parts; the copy
        /// constructor copies parts in source order, so a copy keeps the same indices.
        /// </summary>
        public AppFilterRulePart BandPart
        {
            get { return m_Parts[0]; }
        }

        public AppFilterRulePart RssiPart
        {
            get { return m_Parts[1]; }
        }

        public AppFilterRulePart SecurityPart
        {
            get { return m_Parts[2]; }
        }

        public AppFilterRulePart PhyTypesPart
        {
            get { return m_Parts[3]; }
        }

        public AppFilterRulePart ChannelPart
        {
            get { return m_Parts[4]; }
        }

        public AppFilterRulePart ChannelWidthPart
        {
            get { return m_Parts[5]; }
        }

        public AppFilterRulePart VendorPart
        {
            get { return m_Parts[6]; }
        }

        public string Tag
        {
            get { return m_Tag; }
        }

        public string ShortTag
        {
            get { return m_ShortTag; }
        }

        public bool HasTags
        {
            // True only when both strings are non-empty; UpdateProperties derives both from the
            // same list of part values.
            get { return m_Tag != string.Empty && m_ShortTag != string.Empty; }
        }

        public string Value
        {
            get { return m_Value; }
        }

        public bool HasValue
        {
            get { return m_Value != string.Empty; }
        }

        public ICommand ResetTextCommand
        {
            get
            {
                // A new command object is built on every get. It can run only while there is text
                // to clear, and it clears through the Text setter so the derived strings are
                // rebuilt.
                return Cmd.Create(
                    new Cmd.Operation(() => Text = string.Empty),
                    new Cmd.Condition(() => m_Text != string.Empty));
            }
        }

        public ICommand AddSlotCommand
        {
            get
            {
                Cmd.Operation<AppFilterRulePart> op = 
                    new Cmd.Operation<AppFilterRulePart>(
                        delegate(AppFilterRulePart part)
                        {
                            if (part == null)
                            {
                                throw new ParameterException("part", part);
                            }

                            // The new slot's part is not enabled here; Slots_CollectionChanged
                            // does that when the slot lands in the collection.
                            var slot = new AppFilterSlot(this, part);
                            m_Slots.Add(slot);
                        });

                // A slot can be added only while fewer slots than parts exist, and only for a part
                // not already enabled, which keeps each part in at most one slot.
                Cmd.Condition<AppFilterRulePart> cond =
                    new Cmd.Condition<AppFilterRulePart>(
                        part => m_Slots.Count < m_Parts.Count && part != null && !part.IsEnabled);

                return Cmd.Create(op, cond);
            }
        }

        public ICommand RemoveSlotCommand
        {
            get
            {
                return Cmd.Create<AppFilterSlot>(
                    new Cmd.Operation<AppFilterSlot>(
                        delegate(AppFilterSlot slot)
                        {
                            if (slot == null)
                            {
                                throw new ParameterException("slot", slot);
                            }

                            // Removing raises CollectionChanged, whose handler disables the slot's
                            // part and so clears its option selections.
                            m_Slots.Remove(slot);
                        }),
                    null);
            }
        }

        public ICommand ResetSlotsCommand
        {
            get
            {
                return Cmd.Create(
                    new Cmd.Operation(
                        delegate
                        {
                            // Removing one slot at a time from the end makes each removal report
                            // its slot in OldItems, so every part gets disabled;
                            // ObservableCollection.Clear would raise a Reset event that carries no
                            // OldItems.
                            for (int i = m_Slots.Count - 1; 0 <= i; i--)
                            {
                                m_Slots.RemoveAt(i);
                            }
                        }),
                    null);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Both arguments are required. The constructor builds the seven parts, fills the channel
        /// and vendor options from the definer, and only then subscribes to slot and part changes.
        /// </summary>
        public AppFilterRule(AppFilterExplorer parent, Func<string, IEnumerable<object>> definer)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            if (definer == null)
            {
                throw new ParameterException("definer", definer);
            }

            m_Parent = parent;
            m_IsChecked = false;
            m_IsHighlighted = false;
            m_Text = string.Empty;
            m_Slots = new ObservableCollection<AppFilterSlot>();
            m_Parts = new List<AppFilterRulePart>();
            m_Definer = definer;
            m_Tag = string.Empty;
            m_ShortTag = string.Empty;
            m_Value = string.Empty;

            #region Parts

            // Band options use the BandType member as their value, labelled with the band number
            // followed by the GHz resource text.
            AppFilterRulePart part = new AppFilterRulePart(LorlaTo.Resources.Strings.Doc.Band);
            part.Options.Add(new AppFilterRulePartOption(("2.4 " + LorlaTo.Resources.Strings.Doc.App_GHz), BandType.Band24B));
            part.Options.Add(new AppFilterRulePartOption(("5 " + LorlaTo.Resources.Strings.Doc.App_GHz), BandType.Band5B));
            part.Options.Add(new AppFilterRulePartOption(("6 " + LorlaTo.Resources.Strings.Doc.App_GHz), BandType.Band6B));
            m_Parts.Add(part);

            part = new AppFilterRulePart(LorlaTo.Resources.Strings.Doc.Filter_Rssi);
            // RSSI options carry their dBm range as the description; for example, the first one
            // covers -10 to -55 followed by the dBm resource text.
            part.Options.Add(new AppFilterRulePartOption(
                LorlaTo.Resources.Strings.Doc.Filter_Rssi_Strong,
                RssiType.Strong,
                ("-10" + LorlaTo.Resources.Strings.Doc.App_DBm + " ... -55" + LorlaTo.Resources.Strings.Doc.App_DBm)));
            part.Options.Add(new AppFilterRulePartOption(
                LorlaTo.Resources.Strings.Doc.Filter_Rssi_Good,
                RssiType.Good,
                ("-55" + LorlaTo.Resources.Strings.Doc.App_DBm + " ... -67" + LorlaTo.Resources.Strings.Doc.App_DBm)));
            part.Options.Add(new AppFilterRulePartOption(
                LorlaTo.Resources.Strings.Doc.Filter_Rssi_Average,
                RssiType.Average,
                ("-67" + LorlaTo.Resources.Strings.Doc.App_DBm + " ... -78" + LorlaTo.Resources.Strings.Doc.App_DBm)));
            part.Options.Add(new AppFilterRulePartOption(
                LorlaTo.Resources.Strings.Doc.Filter_Rssi_Poor,
                RssiType.Poor,
                ("-78" + LorlaTo.Resources.Strings.Doc.App_DBm + " ... -89" + LorlaTo.Resources.Strings.Doc.App_DBm)));
            part.Options.Add(new AppFilterRulePartOption(
                LorlaTo.Resources.Strings.Doc.Filter_Rssi_Weak,
                RssiType.Weak,
                ("-89" + LorlaTo.Resources.Strings.Doc.App_DBm + " ... -96" + LorlaTo.Resources.Strings.Doc.App_DBm)));

            m_Parts.Add(part);

            part = new AppFilterRulePart(LorlaTo.Resources.Strings.Doc.Filter_Security);
            // Option names come from SecurityTypeHelpers.Format and values are the matching
            // SecurityType members.
            part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(LorlaTo.Core.Data.SecurityType.Open, null), LorlaTo.Core.Data.SecurityType.Open));
            part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(LorlaTo.Core.Data.SecurityType.WEP, null), LorlaTo.Core.Data.SecurityType.WEP));
            part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(LorlaTo.Core.Data.SecurityType.WPA, null), LorlaTo.Core.Data.SecurityType.WPA));
            part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(LorlaTo.Core.Data.SecurityType.WPA2, null), LorlaTo.Core.Data.SecurityType.WPA2));
            part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(LorlaTo.Core.Data.SecurityType.WPA3, null), LorlaTo.Core.Data.SecurityType.WPA3));
            part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(LorlaTo.Core.Data.SecurityType.WPAEnterprise, null), LorlaTo.Core.Data.SecurityType.WPAEnterprise));
            part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(LorlaTo.Core.Data.SecurityType.WPA2Enterprise, null), LorlaTo.Core.Data.SecurityType.WPA2Enterprise));
            part.Options.Add(new AppFilterRulePartOption(SecurityTypeHelpers.Format(LorlaTo.Core.Data.SecurityType.WPA3Enterprise, null), LorlaTo.Core.Data.SecurityType.WPA3Enterprise));
            m_Parts.Add(part);

            part = new AppFilterRulePart(LorlaTo.Resources.Strings.Doc.Filter_PhyTypes);
            part.Options.Add(new AppFilterRulePartOption("a", PhyType.a));
            part.Options.Add(new AppFilterRulePartOption("b", PhyType.b));
            part.Options.Add(new AppFilterRulePartOption("g", PhyType.g));
            part.Options.Add(new AppFilterRulePartOption("n", PhyType.n));
            part.Options.Add(new AppFilterRulePartOption("ac", PhyType.ac));
            part.Options.Add(new AppFilterRulePartOption("ax", PhyType.ax));
            part.Options.Add(new AppFilterRulePartOption("be", PhyType.be));
            m_Parts.Add(part);

            // The channel part starts with no options; UpdateOptions fills it from the definer,
            // and the vendor part below is filled the same way.
            part = new AppFilterRulePart(LorlaTo.Resources.Strings.Doc.Filter_Channel);
            m_Parts.Add(part);

            part = new AppFilterRulePart(LorlaTo.Resources.Strings.Doc.Filter_ChannelWidth);
            // Channel-width option values are doubles, matching the MHz figure in each label.
            part.Options.Add(new AppFilterRulePartOption(("20 " + LorlaTo.Resources.Strings.Doc.App_MHz), 20d));
            part.Options.Add(new AppFilterRulePartOption(("40 " + LorlaTo.Resources.Strings.Doc.App_MHz), 40d));
            part.Options.Add(new AppFilterRulePartOption(("80 " + LorlaTo.Resources.Strings.Doc.App_MHz), 80d));
            part.Options.Add(new AppFilterRulePartOption(("160 " + LorlaTo.Resources.Strings.Doc.App_MHz), 160d));
            part.Options.Add(new AppFilterRulePartOption(("320 " + LorlaTo.Resources.Strings.Doc.App_MHz), 320d));
            m_Parts.Add(part);

            part = new AppFilterRulePart(LorlaTo.Resources.Strings.Doc.Filter_Vendor);
            m_Parts.Add(part);

            #endregion

            // Options are filled before the part handlers are attached, so adding them does not
            // run this rule's UpdateProperties during construction; with no slots yet the tags
            // would be empty anyway.
            UpdateOptions();
            m_Slots.CollectionChanged += Slots_CollectionChanged;
            foreach (AppFilterRulePart p in m_Parts)
            {
                p.PropertyChanged += Part_PropertyChanged;
            }
        }

        /// <summary>
        /// Makes a deep copy of the parts, options and slots, so selecting in the copy leaves the
        /// source alone. The parent, definer and text are taken over, while the checked and
        /// highlighted flags start false.
        /// </summary>
        public AppFilterRule(AppFilterRule rule)
        {
            if (rule == null)
            {
                throw new ParameterException("rule", rule);
            }

            m_Parent = rule.m_Parent;
            m_IsChecked = false;
            m_IsHighlighted = false;
            m_Text = rule.m_Text;
            m_Slots = new ObservableCollection<AppFilterSlot>();
            m_Parts = new List<AppFilterRulePart>();
            m_Definer = rule.m_Definer;
            m_Tag = string.Empty;
            m_ShortTag = string.Empty;
            m_Value = string.Empty;

            #region Parts

            AppFilterRulePart part;
            AppFilterRulePartOption option;

            // Each copied part keeps its name and enabled flag, and each copied option keeps its
            // name, value and enabled flag, in the source order.
            foreach (AppFilterRulePart p in rule.m_Parts)
            {
                part = new AppFilterRulePart(p.Name);
                part.IsEnabled = p.IsEnabled;

                foreach (AppFilterRulePartOption op in p.Options)
                {
                    option = new AppFilterRulePartOption(op.Name, op.Value);
                    option.IsEnabled = op.IsEnabled;
                    part.Options.Add(option);
                }

                m_Parts.Add(part);
            }

            AppFilterSlot slot;
            // Each source slot is rebound to the first copied part that equals its part, meaning
            // the same name, enabled flag and selected options; a slot with no match is not
            // copied.
            foreach (AppFilterSlot s in rule.m_Slots)
            {
                foreach (AppFilterRulePart p in m_Parts)
                {
                    if (s.Part.Equals(p))
                    {
                        slot = new AppFilterSlot(this, p);
                        m_Slots.Add(slot);
                        break;
                    }
                }
            }

            #endregion

            // Handlers are attached only after copying, so adding slots above did not toggle
            // IsEnabled and the copied flags stand; the tags are then built once and the dynamic
            // options refreshed.
            UpdateProperties();
            UpdateOptions();
            m_Slots.CollectionChanged += Slots_CollectionChanged;
            foreach (AppFilterRulePart p in m_Parts)
            {
                p.PropertyChanged += Part_PropertyChanged;
            }
        }

        #endregion

        #region ViewModel Overrides

        /// <summary>
        /// Two rules are equal when their Text matches exactly and each slot whose part has a
        /// selected option has an equal such slot in the other rule, checked both ways. Slots with
        /// nothing selected are ignored. For example, text "x" with a band slot and an empty
        /// security slot equals text "x" with only that same band slot.
        /// </summary>
        public override bool Equals(object instance)
        {
            bool result;
            AppFilterRule rule = instance as AppFilterRule;
            if (rule != null)
            {
                result = m_Text.Equals(rule.m_Text);
                if (result)
                {
                    foreach (AppFilterSlot slot in m_Slots)
                    {
                        if (slot.Part.IsAnyOptionEnabled)
                        {
                            result = false;
                            foreach (AppFilterSlot slot2 in rule.m_Slots)
                            {
                                if (slot2.Part.IsAnyOptionEnabled && slot.Equals(slot2))
                                {
                                    result = true;
                                    break;
                                }
                            }

                            if (!result)
                            {
                                break;
                            }
                        }
                    }
                }

                // The reverse pass catches selected slots that exist only in the other rule.
                if (result)
                {
                    foreach (AppFilterSlot slot in rule.m_Slots)
                    {
                        if (slot.Part.IsAnyOptionEnabled)
                        {
                            result = false;
                            foreach (AppFilterSlot slot2 in m_Slots)
                            {
                                if (slot2.Part.IsAnyOptionEnabled && slot.Equals(slot2))
                                {
                                    result = true;
                                    break;
                                }
                            }

                            if (!result)
                            {
                                break;
                            }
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

        public bool Equals(AppFilterRule instance)
        {
            return Equals((object)instance);
        }

        /// <summary>
        /// Uses only the text and the slots that Equals considers; because the terms are added
        /// together, slot order does not change the result.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash += 23 * m_Text.GetHashCode();
            foreach (AppFilterSlot slot in m_Slots)
            {
                if (slot.Part.IsAnyOptionEnabled)
                {
                    hash += 23 * slot.GetHashCode();
                }
            }

            return hash;
        }

        public override string ToString()
        {
            return string.Format("{0}: {1} :: {2} slot(s)", 
                "AppFilterRule", m_Text, m_Slots.Count);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Collects the Value of each slot's part that is enabled and has a selected option. Tag
        /// joins these values with " • ", ShortTag is the single value or, for two or more, the
        /// multi-criteria format filled with the count, and Value is the tags with the text
        /// appended. For example, part values "A" and "B, C" plus text "t" give Tag "A • B, C",
        /// ShortTag formatted with 2, and Value "A • B, C • t".
        /// </summary>
        private void UpdateProperties()
        {
            // The extra capacity leaves room for the text appended below.
            List<string> stringList = new List<string>(m_Slots.Count + 1);
            foreach (AppFilterSlot slot in m_Slots)
            {
                if (slot.Part.IsEnabled && slot.Part.IsAnyOptionEnabled)
                {
                    stringList.Add(slot.Part.Value);
                }
            }

            m_Tag = stringList.Count != 0 ? string.Join(" • ", stringList) : string.Empty;

            m_ShortTag = 2 <= stringList.Count
                ? string.Format(LorlaTo.Resources.Strings.Doc.Filter_Text_MultiCriteriaTag, stringList.Count)
                : stringList.Count == 1 ? stringList[0] : string.Empty;

            if (m_Text != string.Empty)
            {
                stringList.Add(m_Text);
            }

            m_Value = stringList.Count != 0 ? string.Join(" • ", stringList) : string.Empty;
            RaisePropertyChangedEvent("Tag");
            RaisePropertyChangedEvent("ShortTag");
            RaisePropertyChangedEvent("HasTags");
            RaisePropertyChangedEvent("Value");
            RaisePropertyChangedEvent("HasValue");
        }

        /// <summary>
        /// Asks the definer for the current values of the channel part and then the vendor part,
        /// keyed by each part's Name, and merges them into that part's options.
        /// </summary>
        public void UpdateOptions()
        {
            AppFilterRulePart part = ChannelPart;
            UpdateCollection(part.Options, m_Definer(part.Name));
            part = VendorPart;
            UpdateCollection(part.Options, m_Definer(part.Name));
        }

        /// <summary>
        /// Merges list into collection in two passes: it first removes stale options, then inserts
        /// new ones. A null list leaves the collection as it is.
        /// </summary>
        private void UpdateCollection(ObservableCollection<AppFilterRulePartOption> collection, IEnumerable<object> list)
        {
            if (list != null)
            {
                // The loop runs backwards so that RemoveAt does not shift indices not yet visited.
                // An option is removed only when no item's ToString matches its name, ignoring
                // case, and the option is not selected, so selected options stay even when they
                // are no longer offered.
                for (int i = collection.Count - 1; 0 <= i; i--)
                {
                    if (!list.Any(o => string.Equals(o.ToString(), collection[i].Name, StringComparison.InvariantCultureIgnoreCase))
                        && !collection[i].IsEnabled)
                    {
                        collection.RemoveAt(i);
                    }
                }
                
                // Each non-null item is inserted before the first option that
                // AlphaNumericStringComparer ranks after it, skipped if one compares equal, or
                // appended if none does. For example, an item ranked after the first option but
                // before the second goes in at index 1; the new option's name is the item's
                // ToString and its value is the item itself.
                foreach (object o in list)
                {
                    if (o != null)
                    {
                        bool found = false;

                        for (int i = 0; i < collection.Count; i++)
                        {
                            int val = AlphaNumericStringComparer.Compare(o.ToString(), collection[i].Name, true);
                            if (val < 0)
                            {
                                collection.Insert(i, new AppFilterRulePartOption(o.ToString(), o));
                                found = true;
                                break;
                            }

                            if (val == 0)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            collection.Add(new AppFilterRulePartOption(o.ToString(), o));
                        }
                    }
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Keeps each part's enabled state in step with slot membership. Old items are handled
        /// before new ones, so a replace that brings in a slot for the same part leaves that part
        /// enabled; disabling a part also clears its options, which comes back through
        /// Part_PropertyChanged.
        /// </summary>
        private void Slots_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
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

            // The derived flags and strings are refreshed last because slot membership decides
            // which part values count.
            RaisePropertyChangedEvent("HasSlots");
            RaisePropertyChangedEvent("IsMaxSlotCountReached");
            UpdateProperties();
        }

        /// <summary>
        /// Value changes rebuild this rule's strings. IsEnabled changes refresh the channel and
        /// vendor lists; a disabled part has already cleared its options by the time IsEnabled is
        /// raised, so options that were kept only because they were selected can now be removed.
        /// </summary>
        private void Part_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            AppFilterRulePart part = sender as AppFilterRulePart;
            if (part != null)
            {
                switch (args.PropertyName)
                {
                    case "Value":
                        UpdateProperties();
                        break;

                    case "IsEnabled":
                        UpdateOptions();
                        break;
                }
            }
        }

        #endregion
    }
}
