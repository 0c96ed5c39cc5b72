/*
 * Keeps an editable current filter rule alongside a list of saved rules, and mirrors that list
 * into the string collection AppSettings.Default.Filters as one text line per rule at the same
 * index. The constructor reads the stored lines through ConvertFrom and drops lines it cannot
 * read. SaveRuleCommand writes new lines with ConvertTo, so the two methods must agree on the
 * `filter :: [name] "value" :: end` format. Edits to the current rule reach listeners through
 * RuleChanged and re-query command availability. The save predicate also highlights any saved rule
 * equal to the current one. The removing commands delete the same indices from both lists inside a
 * settings transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels;

/// <summary>
/// Defines a view model that is used as a model and controller for an explorer of available array of AppFilterRules.
/// </summary>
public class AppFilterExplorer : ViewModel
{
    #region FIELDS

    /// <summary>
    /// Saved rules, kept in the same order as the lines in AppSettings.Default.Filters; the removal
    /// commands rely on index i meaning the same rule in both collections.
    /// </summary>
    private readonly ObservableCollection<AppFilterRule> m_Rules;
    private bool m_IsRulesEditable;
    /// <summary>
    /// Rule being edited. It is a copy separate from the items in m_Rules, because the setter
    /// copies whatever it is given and the constructor creates a fresh one.
    /// </summary>
    private AppFilterRule m_RuleCurrent;

    #endregion
    #region PROPERTIES

    /// <summary>
    /// Raised when a different rule is loaded into RuleCurrent and whenever the current rule's
    /// Value property changes.
    /// </summary>
    public event EventHandler? RuleChanged;
    public ObservableCollection<AppFilterRule> Rules => m_Rules;
    /// <summary>
    /// Computed on each read, so Rules_CollectionChanged re-announces it after every add or remove.
    /// </summary>
    public bool HasRules => m_Rules.Count != 0;

    /// <summary>
    /// Forced back to false after a removal or reset, so editing mode never outlives the rules it
    /// was opened for.
    /// </summary>
    public bool IsRulesEditable
    {
        get => m_IsRulesEditable;
        set
        {
            if (m_IsRulesEditable != value)
            {
                m_IsRulesEditable = value;
                RaisePropertyChangedEvent(nameof(IsRulesEditable));
            }
        }
    }

    /// <summary>
    /// Formats the number of checked rules into the localized resource text. It is recounted on
    /// every read and re-announced when items are added or removed or change IsChecked.
    /// </summary>
    public string CheckedRulesCountText => string.Format(Strings.Doc.Filter_Text_SelectedCount, m_Rules.Count(n => n.IsChecked));

    public AppFilterRule RuleCurrent
    {
        get => m_RuleCurrent;
        set
        {
            // Null is rejected because the old current rule must always exist to be unsubscribed
            // and copied.
            if (value is null) throw new PropertyAssignmentException(value, nameof(RuleCurrent));

            // Compares against the stored copy, so passing a rule taken from Rules normally counts
            // as a change even when it is equal in content.
            if (!ReferenceEquals(m_RuleCurrent, value))
            {
                // The old copy is detached before it is replaced, so its later edits can no longer
                // raise RuleChanged.
                m_RuleCurrent.PropertyChanged -= RuleCurrent_PropertyChanged;

                // Copying keeps later edits in the editor from altering the saved rule the value
                // came from.
                m_RuleCurrent = new AppFilterRule(value);
                m_RuleCurrent.PropertyChanged += RuleCurrent_PropertyChanged;
                RaisePropertyChangedEvent(nameof(RuleCurrent));
                OnRuleChanged(EventArgs.Empty);

                // Re-queries command availability, which reruns SaveRuleCommand's predicate and
                // its highlighting against the newly loaded rule.
                Cmd.RaiseCanExecuteChangedEvent();
            }
        }
    }

    #endregion
    #region COMMANDS

    /// <summary>
    /// Loads a saved rule, passed as the command parameter, into the editor through the RuleCurrent
    /// setter, which copies it.
    /// </summary>
    public ICommand LoadRuleCommand => Cmd.Create<AppFilterRule>(
        rule =>
        {
            // A null parameter throws here instead of reaching the setter's own null check.
            if (rule is null) throw new ParameterException(nameof(rule), rule);

            RuleCurrent = rule;
        });

    public ICommand SaveRuleCommand => Cmd.Create(
        () =>
        {
            // The settings additions below are grouped between BeginTransaction and Commit.
            AppSettings.Default.BeginTransaction();
            {
            // Append the instance
            var currentCopy = new AppFilterRule(m_RuleCurrent);
            // Adding to m_Rules before Filters keeps both collections at the same length and
            // order. The add also subscribes the copy through Rules_CollectionChanged.
            m_Rules.Add(currentCopy);
            // Stores the serialized line; for example, a rule with only the 5 GHz band enabled and
            // no text becomes `filter :: [band] "5" :: end`.
            AppSettings.Default.Filters.Add(ConvertTo(currentCopy));
            // The new saved rule now equals the current one, so this re-query disables saving and
            // highlights the new entry.
            Cmd.RaiseCanExecuteChangedEvent();
            }
            AppSettings.Default.Commit();
        },
        () =>
        {
            // The can-execute predicate allows saving only when the current rule has a value and
            // no saved rule equals it. As a side effect, it highlights the equal saved rule, if
            // one exists.
            AppFilterRule? existRule = null;

            // If the current rule has a value, look for the same one among the rules
            var hasValue = m_RuleCurrent.HasValue;
            // A rule without a value can never be saved, and it highlights nothing.
            if (hasValue)
            {
                foreach (var rule in m_Rules)
                {
                    // The first equal rule stops the search, and finding it blocks saving.
                    if (m_RuleCurrent.Equals(rule))
                    {
                        existRule = rule;
                        hasValue = false;
                        break;
                    }
                }
            }

            // Highlighting
            foreach (var rule in m_Rules)
            {
                // Every rule is rewritten, so a highlight left by an earlier check is cleared when
                // nothing matches and existRule is null.
                rule.IsHighlighted = ReferenceEquals(rule, existRule);
            }

            return hasValue;
        });

    public ICommand RemoveCheckedRulesCommand => Cmd.Create(
        () =>
        {
            AppSettings.Default.BeginTransaction();
            {
                // Remove checked rules from a set
                var needRaise = false;
                // Walking from the end means RemoveAt(i) never shifts the indices still to be
                // visited. For example, with rules 0 and 2 of three checked, index 2 is removed
                // first, then 0.
                for (var i = m_Rules.Count - 1; i >= 0; i--)
                {
                    if (m_Rules[i].IsChecked)
                    {
                        m_Rules.RemoveAt(i);
                        // Uses the same index in settings, relying on the parallel order kept with
                        // m_Rules.
                        AppSettings.Default.Filters.RemoveAt(i);
                        needRaise = true;
                    }
                }
                // Editing mode and command state change only when something was actually removed.
                if (needRaise)
                {
                    IsRulesEditable = false;
                    Cmd.RaiseCanExecuteChangedEvent();
                }
            }
            AppSettings.Default.Commit();
        },
        () => m_Rules.Any(o => o.IsChecked));

    public ICommand ResetRulesCommand => Cmd.Create(
        () =>
        {
            AppSettings.Default.BeginTransaction();
            {
                // Remove all rules from a set
                for (var i = m_Rules.Count - 1; i >= 0; i--)
                {
                    // Removing from the end keeps both collections parallel at every step, and the
                    // collection handler unsubscribes each removed rule.
                    m_Rules.RemoveAt(i);
                    AppSettings.Default.Filters.RemoveAt(i);
                }
                // Runs even when the list was already empty, although the predicate normally keeps
                // the command disabled then.
                IsRulesEditable = false;
                Cmd.RaiseCanExecuteChangedEvent();
            }
            AppSettings.Default.Commit();
        },
        () => m_Rules.Count != 0);

    #endregion
    #region CONSTRUCTORS

    /// <summary>
    /// Custom constructor
    /// </summary>
    public AppFilterExplorer(Func<string, IEnumerable<object>> definer)
    {
        // The definer is required because it is handed to every AppFilterRule this explorer
        // creates, both the editor rule and the loaded ones.
        if (definer is null) throw new ParameterException(nameof(definer), definer);

        m_Rules = new ObservableCollection<AppFilterRule>();
        m_IsRulesEditable = false;

        // The current rule is built the same way as the rules created in ConvertFrom: with this
        // explorer as owner and the same definer.
        m_RuleCurrent = new AppFilterRule(this, definer);

        // Subscribed before loading, so every rule added from settings below also gets its
        // IsChecked handler.
        m_Rules.CollectionChanged += Rules_CollectionChanged;

        m_RuleCurrent.PropertyChanged += RuleCurrent_PropertyChanged;

        // A missing settings collection is created empty; otherwise each stored line is parsed and
        // lines that do not match the format are dropped from the settings.
        var settings = AppSettings.Default.Filters;
        if (settings is null)
        {
            // An empty collection is created so later Add and RemoveAt calls on Filters have a
            // target.
            AppSettings.Default.Filters = new System.Collections.Specialized.StringCollection();
        }
        else
        {
            for (var i = 0; i < settings.Count; i++)
            {
                // A null line is treated as empty text, which fails the format and is dropped like
                // any other unreadable line.
                var rule = ConvertFrom(settings[i] ?? string.Empty, definer);
                // Dropping a line moves i back one so the same index is read again. For example,
                // with lines [good, bad, good], index 1 next holds the third line, which keeps
                // settings aligned with m_Rules.
                if (rule is not null) m_Rules.Add(rule);
                else settings.RemoveAt(i--);
            }
        }
    }

    #endregion
    #region UTILOID

    /// <summary>
    /// Parses one stored line into a new rule, or returns null when the whole line does not match
    /// the format.
    /// </summary>
    private AppFilterRule? ConvertFrom(string content, Func<string, IEnumerable<object>> definer)
    {
        AppFilterRule? result;

        // The line must be `filter`, then any number of ` :: [name] "v1", "v2"` parts, then ` ::
        // end`, with lowercase names and a quote inside a value allowed only after a backslash.
        // For example, `filter :: [text] "home" :: [rssi] "good", "weak" :: end` gives two part
        // captures.
        var filterMatch = Regex.Match(content, @"\Afilter(?<part> :: \[[a-z]+\]( ""([^""]|(?<=\u005C)"")+"",?)+)* :: end\z", RegexOptions.ExplicitCapture);
        if (filterMatch.Success)
        {
            result = new AppFilterRule(this, definer);

            // Parts are applied in stored order, and each non-text part appends one slot, so slot
            // order after loading follows the line.
            foreach (Capture partCapture in filterMatch.Groups["part"].Captures)
            {
                // Re-matches a single part to split its name from its quoted values; each value
                // becomes one capture of the value group.
                var partMatch = Regex.Match(partCapture.Value, @"\A :: \[(?<name>[a-z]+)\]( ""(?<value>([^""]|(?<=\u005C)"")+)"",?)+\z", RegexOptions.ExplicitCapture);
                if (partMatch.Success)
                {
                    var name = partMatch.Groups["name"].Value;
                    // Unknown part names are skipped, and the rest of the line still loads.
                    switch (name)
                    {
                        case "text":
                            // Group Value returns the last capture, so when several text values
                            // are stored the last one is kept; escaped quotes are turned back into
                            // plain quotes.
                            result.Text = partMatch.Groups["value"].Value.Replace("\\\"", "\"");
                            break;

                        case "band":
                            foreach (Capture valueCapture in partMatch.Groups["value"].Captures)
                            {
                                // Unrecognized tokens are ignored, but the slot is still added
                                // below.
                                switch (valueCapture.Value)
                                {
                                    case "2.4":
                                        result.BandPart.Options[(int)BandPartOptionName.GHz2_4].IsEnabled = true;
                                        break;

                                    case "5":
                                        result.BandPart.Options[(int)BandPartOptionName.GHz5].IsEnabled = true;
                                        break;

                                    case "6":
                                        result.BandPart.Options[(int)BandPartOptionName.GHz6].IsEnabled = true;
                                        break;
                                }
                            }
                            // The slot records that this part was present, and ConvertTo walks the
                            // slots to decide which parts to write.
                            result.Slots.Add(new AppFilterSlot(result, result.BandPart));
                            break;

                        case "rssi":
                            foreach (Capture valueCapture in partMatch.Groups["value"].Captures)
                            {
                                switch (valueCapture.Value)
                                {
                                    case "strong":
                                        result.RssiPart.Options[(int)RssiPartOptionName.Strong].IsEnabled = true;
                                        break;

                                    case "good":
                                        result.RssiPart.Options[(int)RssiPartOptionName.Good].IsEnabled = true;
                                        break;

                                    case "average":
                                        result.RssiPart.Options[(int)RssiPartOptionName.Average].IsEnabled = true;
                                        break;

                                    case "poor":
                                        result.RssiPart.Options[(int)RssiPartOptionName.Poor].IsEnabled = true;
                                        break;

                                    case "weak":
                                        result.RssiPart.Options[(int)RssiPartOptionName.Weak].IsEnabled = true;
                                        break;
                                }
                            }
                            result.Slots.Add(new AppFilterSlot(result, result.RssiPart));
                            break;

                        case "security":
                            foreach (Capture valueCapture in partMatch.Groups["value"].Captures)
                            {
                                switch (valueCapture.Value)
                                {
                                    case "open":
                                        result.SecurityPart.Options[(int)SecurityPartOptionName.Open].IsEnabled = true;
                                        break;

                                    case "wep":
                                        result.SecurityPart.Options[(int)SecurityPartOptionName.WEP].IsEnabled = true;
                                        break;

                                    case "wpa":
                                        result.SecurityPart.Options[(int)SecurityPartOptionName.WPA].IsEnabled = true;
                                        break;

                                    case "wpapsk":
                                        result.SecurityPart.Options[(int)SecurityPartOptionName.WPAPersonal].IsEnabled = true;
                                        break;

                                    case "wpa2":
                                        result.SecurityPart.Options[(int)SecurityPartOptionName.WPA2].IsEnabled = true;
                                        break;

                                    case "wpa2psk":
                                        result.SecurityPart.Options[(int)SecurityPartOptionName.WPA2Personal].IsEnabled = true;
                                        break;

                                    case "wpa3":
                                        result.SecurityPart.Options[(int)SecurityPartOptionName.WPA3].IsEnabled = true;
                                        break;
                                }
                            }
                            result.Slots.Add(new AppFilterSlot(result, result.SecurityPart));
                            break;

                        case "phys":
                            foreach (Capture valueCapture in partMatch.Groups["value"].Captures)
                            {
                                switch (valueCapture.Value)
                                {
                                    case "a":
                                        result.PhyTypesPart.Options[(int)PhyTypesPartOptionName.a].IsEnabled = true;
                                        break;

                                    case "b":
                                        result.PhyTypesPart.Options[(int)PhyTypesPartOptionName.b].IsEnabled = true;
                                        break;

                                    case "g":
                                        result.PhyTypesPart.Options[(int)PhyTypesPartOptionName.g].IsEnabled = true;
                                        break;

                                    case "n":
                                        result.PhyTypesPart.Options[(int)PhyTypesPartOptionName.n].IsEnabled = true;
                                        break;

                                    case "ac":
                                        result.PhyTypesPart.Options[(int)PhyTypesPartOptionName.ac].IsEnabled = true;
                                        break;

                                    case "ax":
                                        result.PhyTypesPart.Options[(int)PhyTypesPartOptionName.ax].IsEnabled = true;
                                        break;
                                }
                            }
                            result.Slots.Add(new AppFilterSlot(result, result.PhyTypesPart));
                            break;

                        case "channel":

                            foreach (Capture valueCapture in partMatch.Groups["value"].Captures)
                            {
                                // Channel values are free text, so each one becomes a new enabled
                                // option named after its value, with escaped quotes restored.
                                var name2 = valueCapture.Value.Replace("\\\"", "\"");
                                var option = new AppFilterRulePartOption(name2, name2, null);
                                option.IsEnabled = true;
                                result.ChannelPart.Options.Add(option);
                            }
                            result.Slots.Add(new AppFilterSlot(result, result.ChannelPart));
                            break;

                        case "channelwidth":
                            foreach (Capture valueCapture in partMatch.Groups["value"].Captures)
                            {
                                switch (valueCapture.Value)
                                {
                                    case "20":
                                        result.ChannelWidthPart.Options[(int)ChannelWidthOptionName.MHz20].IsEnabled = true;
                                        break;

                                    case "40":
                                        result.ChannelWidthPart.Options[(int)ChannelWidthOptionName.MHz40].IsEnabled = true;
                                        break;

                                    case "80":
                                        result.ChannelWidthPart.Options[(int)ChannelWidthOptionName.MHz80].IsEnabled = true;
                                        break;

                                    case "160":
                                        result.ChannelWidthPart.Options[(int)ChannelWidthOptionName.MHz160].IsEnabled = true;
                                        break;

                                    case "320":
                                        result.ChannelWidthPart.Options[(int)ChannelWidthOptionName.MHz320].IsEnabled = true;
                                        break;
                                }
                            }
                            result.Slots.Add(new AppFilterSlot(result, result.ChannelWidthPart));
                            break;

                        case "vendor":
                            foreach (Capture valueCapture in partMatch.Groups["value"].Captures)
                            {
                                // Built the same way as channel options, with the stored value as
                                // both the name and the display argument.
                                var name2 = valueCapture.Value.Replace("\\\"", "\"");
                                var option = new AppFilterRulePartOption(name2, name2, null);
                                option.IsEnabled = true;
                                result.VendorPart.Options.Add(option);
                            }
                            result.Slots.Add(new AppFilterSlot(result, result.VendorPart));
                            break;
                    }
                }
            }
        }
        else result = null;

        // A null result tells the constructor to drop the line from settings.
        return result;
    }
    /// <summary>
    /// Serializes a rule into the single-line form that ConvertFrom reads. Text is written only
    /// when it is non-empty, and each part only when it has enabled options.
    /// </summary>
    private string ConvertTo(AppFilterRule rule)
    {
        var storage = new StringBuilder("filter");

        var arg = new List<string>();
        var argname = string.Empty;

        // All truthy parts are converted to output string

        if (rule.Text != string.Empty)
        {
            storage.Append(" :: [text] \"");
            // Quotes in the text are escaped with a backslash so the regex in ConvertFrom accepts
            // them; for example, say hi"there is written as "say hi\"there".
            storage.Append(rule.Text.Replace("\"", "\\\""));
            storage.Append("\"");
        }
        // Only parts present as slots are written, in slot order, which ConvertFrom reproduces on
        // load.
        foreach (var slot in rule.Slots)
        {
            // Each slot has options, either enabled or disabled
            // We archive only enabled

            if (ReferenceEquals(slot.Part, rule.BandPart))
            {
                // Tokens are appended in option order and must match the strings ConvertFrom
                // switches on, or the option is lost on reload.
                if (rule.BandPart.Options[(int)BandPartOptionName.GHz2_4].IsEnabled)
                {
                    arg.Add("2.4");
                }
                if (rule.BandPart.Options[(int)BandPartOptionName.GHz5].IsEnabled)
                {
                    arg.Add("5");
                }
                if (rule.BandPart.Options[(int)BandPartOptionName.GHz6].IsEnabled)
                {
                    arg.Add("6");
                }
                argname = "band";
            }
            else if (ReferenceEquals(slot.Part, rule.RssiPart))
            {
                if (rule.RssiPart.Options[(int)RssiPartOptionName.Strong].IsEnabled)
                {
                    arg.Add("strong");
                }
                if (rule.RssiPart.Options[(int)RssiPartOptionName.Good].IsEnabled)
                {
                    arg.Add("good");
                }
                if (rule.RssiPart.Options[(int)RssiPartOptionName.Average].IsEnabled)
                {
                    arg.Add("average");
                }
                if (rule.RssiPart.Options[(int)RssiPartOptionName.Poor].IsEnabled)
                {
                    arg.Add("poor");
                }
                if (rule.RssiPart.Options[(int)RssiPartOptionName.Weak].IsEnabled)
                {
                    arg.Add("weak");
                }
                argname = "rssi";
            }
            else if (ReferenceEquals(slot.Part, rule.SecurityPart))
            {
                if (rule.SecurityPart.Options[(int)SecurityPartOptionName.Open].IsEnabled)
                {
                    arg.Add("open");
                }
                if (rule.SecurityPart.Options[(int)SecurityPartOptionName.WEP].IsEnabled)
                {
                    arg.Add("wep");
                }
                if (rule.SecurityPart.Options[(int)SecurityPartOptionName.WPA].IsEnabled)
                {
                    arg.Add("wpa");
                }
                if (rule.SecurityPart.Options[(int)SecurityPartOptionName.WPAPersonal].IsEnabled)
                {
                    arg.Add("wpapsk");
                }
                if (rule.SecurityPart.Options[(int)SecurityPartOptionName.WPA2].IsEnabled)
                {
                    arg.Add("wpa2");
                }
                if (rule.SecurityPart.Options[(int)SecurityPartOptionName.WPA2Personal].IsEnabled)
                {
                    arg.Add("wpa2psk");
                }
                if (rule.SecurityPart.Options[(int)SecurityPartOptionName.WPA3].IsEnabled)
                {
                    arg.Add("wpa3");
                }
                argname = "security";
            }
            else if (ReferenceEquals(slot.Part, rule.PhyTypesPart))
            {
                if (rule.PhyTypesPart.Options[(int)PhyTypesPartOptionName.a].IsEnabled)
                {
                    arg.Add("a");
                }
                if (rule.PhyTypesPart.Options[(int)PhyTypesPartOptionName.b].IsEnabled)
                {
                    arg.Add("b");
                }
                if (rule.PhyTypesPart.Options[(int)PhyTypesPartOptionName.g].IsEnabled)
                {
                    arg.Add("g");
                }
                if (rule.PhyTypesPart.Options[(int)PhyTypesPartOptionName.n].IsEnabled)
                {
                    arg.Add("n");
                }
                if (rule.PhyTypesPart.Options[(int)PhyTypesPartOptionName.ac].IsEnabled)
                {
                    arg.Add("ac");
                }
                if (rule.PhyTypesPart.Options[(int)PhyTypesPartOptionName.ax].IsEnabled)
                {
                    arg.Add("ax");
                }
                argname = "phys";
            }
            else if (ReferenceEquals(slot.Part, rule.ChannelPart))
            {
                foreach (var option in rule.ChannelPart.Options)
                {
                    // Channel options carry their text in Name, which ConvertFrom fills from the
                    // stored value.
                    if (option.IsEnabled) arg.Add(option.Name);
                }
                argname = "channel";
            }
            else if (ReferenceEquals(slot.Part, rule.ChannelWidthPart))
            {
                if (rule.ChannelWidthPart.Options[(int)ChannelWidthOptionName.MHz20].IsEnabled)
                {
                    arg.Add("20");
                }
                if (rule.ChannelWidthPart.Options[(int)ChannelWidthOptionName.MHz40].IsEnabled)
                {
                    arg.Add("40");
                }
                if (rule.ChannelWidthPart.Options[(int)ChannelWidthOptionName.MHz80].IsEnabled)
                {
                    arg.Add("80");
                }
                if (rule.ChannelWidthPart.Options[(int)ChannelWidthOptionName.MHz160].IsEnabled)
                {
                    arg.Add("160");
                }
                if (rule.ChannelWidthPart.Options[(int)ChannelWidthOptionName.MHz320].IsEnabled)
                {
                    arg.Add("320");
                }
                argname = "channelwidth";
            }
            else if (ReferenceEquals(slot.Part, rule.VendorPart))
            {
                foreach (var option in rule.VendorPart.Options)
                {
                    if (option.IsEnabled) arg.Add(option.Name);
                }
                argname = "vendor";
            }

            // Now when we know which part is being processed, we gather all args for this part (if any)

            if (arg.Count != 0)
            {
                // A slot with no enabled options writes nothing, so that part is absent after
                // reload; for example, a band slot with every band off is not restored.
                storage.Append(" :: [");
                storage.Append(argname);
                storage.Append("]");
                for (var i = 0; i < arg.Count; i++)
                {
                    storage.Append(" \"");
                    storage.Append(arg[i].Replace("\"", "\\\""));
                    // Values are separated by commas, and the last one closes without a comma; for
                    // example, the list ["2.4", "5"] gives ` :: [band] "2.4", "5"`.
                    storage.Append((i == arg.Count - 1) ? "\"" : "\",");
                }
                // Cleared after writing; an empty list writes nothing, so arg is empty at the
                // start of each next slot.
                arg.Clear();
            }
        }

        // The closing marker is required by the `\z`-anchored pattern in ConvertFrom.
        storage.Append(" :: end");
        return storage.ToString();
    }
    #endregion
    #region RAISE METHODS

    /// <summary>
    /// Virtual hook for subclasses; null args throws instead of being passed on to listeners.
    /// </summary>
    protected virtual void OnRuleChanged(EventArgs args)
    {
        if (args is null) throw new ParameterException(nameof(args), args);

        RuleChanged?.Invoke(this, args);
    }

    #endregion
    #region EVENT HANDLERS

    /// <summary>
    /// Moves the IsChecked listener from removed rules to added ones, then re-announces the two
    /// properties derived from the list.
    /// </summary>
    private void Rules_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
        if (args.OldItems is not null)
        {
            foreach (AppFilterRule rule in args.OldItems)
            {
                rule.PropertyChanged -= Rule_PropertyChanged;
            }
        }
        if (args.NewItems is not null)
        {
            foreach (AppFilterRule rule in args.NewItems)
            {
                rule.PropertyChanged += Rule_PropertyChanged;
            }
        }

        // Both are recomputed on read, so announcing them after every change is enough to keep
        // bindings current.
        RaisePropertyChangedEvent(nameof(HasRules));
        RaisePropertyChangedEvent(nameof(CheckedRulesCountText));
    }

    /// <summary>
    /// Reacts only to IsChecked, the only rule property that CheckedRulesCountText depends on.
    /// </summary>
    private void Rule_PropertyChanged(object? sender, PropertyChangedEventArgs args)
    {
        if (sender is AppFilterRule && args.PropertyName == nameof(AppFilterRule.IsChecked))
        {
            RaisePropertyChangedEvent(nameof(CheckedRulesCountText));
        }
    }

    /// <summary>
    /// Only Value changes of the current rule are forwarded. Each one re-raises RuleChanged and
    /// re-queries commands, so the save state and highlight follow the edits.
    /// </summary>
    private void RuleCurrent_PropertyChanged(object? sender, PropertyChangedEventArgs args)
    {
        if (sender is AppFilterRule && args.PropertyName == nameof(AppFilterRule.Value))
        {
            OnRuleChanged(EventArgs.Empty);

            Cmd.RaiseCanExecuteChangedEvent();
        }
    }
    #endregion
}
