/*
 * Keeps a list of app filter rules index for index with the string collection
 * AppSettings.Default.Filters, each rule stored as text at its own position. The constructor
 * parses every stored string with ConvertFrom and drops the ones that fail. Saving appends a new
 * rule built from RuleCurrent to both lists. The remove and reset commands delete from both lists
 * by the same index, and each command runs inside a settings transaction. RuleCurrent is the rule
 * being edited, and changes to its Value raise RuleChanged and refresh command states. ConvertTo
 * writes the text form and ConvertFrom reads it back.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
  /// <summary>App filter explorer.</summary>
  public class AppFilterExplorer : ViewModel
  {
    /// <summary>
    /// Raised when RuleCurrent is replaced and whenever the current rule's Value property changes.
    /// </summary>
    public event EventHandler RuleChanged;


    /// <summary>
    /// The definer is handed to the editing rule created here and to every rule ConvertFrom builds.
    /// </summary>
    public AppFilterExplorer(Func<string, System.Collections.Generic.IEnumerable<object>> definer)
    {
      if (definer == null)
        throw new ParameterException("definer", definer);

      this.m_Rules = new ObservableCollection<AppFilterRule>();
      this.m_IsRulesEditable = false;
      this.m_RuleCurrent = new AppFilterRule(this, definer);

      // Subscribing before stored rules are loaded means each parsed rule added below gets
      // Rule_PropertyChanged through CollectionChanged.
      this.m_Rules.CollectionChanged += Rules_CollectionChanged;
      m_RuleCurrent.PropertyChanged += RuleCurrent_PropertyChanged;

      var filters = AppSettings.Default.Filters;
      // With no stored collection an empty one is installed, so later Add and RemoveAt calls on
      // Filters have a target.
      if (filters == null)
        AppSettings.Default.Filters = new StringCollection();
      else
      {
        // The i-- after RemoveAt re-reads the slot the next string slid into. With three strings
        // where the second fails, index 1 is removed, i returns to 1, and the former third string
        // is parsed there.
        for (var i = 0; i < filters.Count; i++)
        {
          // Strings that do not match the format are dropped from Filters, so the rules stay index
          // for index with it.
          var rule = ConvertFrom(filters[i] ?? string.Empty, definer);
          if (rule != null)
            this.m_Rules.Add(rule);
          else
            filters.RemoveAt(i--);
        }
      }
    }


    #region AppFilterExplorer: Private members

    private readonly ObservableCollection<AppFilterRule> m_Rules;
    private bool m_IsRulesEditable;
    private AppFilterRule m_RuleCurrent;

    #endregion


    #region AppFilterExplorer: Public properties

    public ObservableCollection<AppFilterRule> Rules
    {
      get
      { return this.m_Rules; }
    }


    public bool HasRules
    {
      get
      { return (this.m_Rules.Count != 0); }
    }


    public bool IsRulesEditable
    {
      get
      { return this.m_IsRulesEditable; }
      set 
      {
        if (this.m_IsRulesEditable != value)
        {
          this.m_IsRulesEditable = value;
          RaisePropertyChangedEvent("IsRulesEditable");
        }
      }
    }


    public string CheckedRulesCountText
    {
      get 
      { return string.Format(Doc.Text_SelectedCount, this.m_Rules.Count(o => o.IsChecked)); }
    }


    public AppFilterRule RuleCurrent
    {
      get
      { return this.m_RuleCurrent; }
      set
      {
        if (value == null)
          throw new PropertyAssignmentException(value, "RuleCurrent");

        // Only the reference is compared, so assigning a different rule object with equal content
        // still replaces the current one.
        if (!ReferenceEquals(this.m_RuleCurrent, value))
        {
          // The handler moves from the old object to the new one, so only the rule now being
          // edited can raise RuleChanged.
          this.m_RuleCurrent.PropertyChanged -= RuleCurrent_PropertyChanged;
          // Stores a new AppFilterRule built from value rather than value itself, so the editing
          // instance is never an object held in Rules.
          this.m_RuleCurrent = new AppFilterRule(value);
          this.m_RuleCurrent.PropertyChanged += RuleCurrent_PropertyChanged;
          RaisePropertyChangedEvent("RuleCurrent");

          OnRuleChanged(EventArgs.Empty);
          // Refreshes command states so the save command re-runs its duplicate check against the
          // new current rule.
          Cmd.RaiseCanExecuteChangedEvent();
        }
      }
    }
    #endregion


    #region AppFilterExplorer: Public commands

    /// <summary>Load rule command.</summary>
    public ICommand LoadRuleCommand
    {
      [SuppressMessage("ReSharper", "UnusedParameter.Local")]
      get
      {
        return Cmd.Create<AppFilterRule>(
          delegate(AppFilterRule rule)
          {
            if (rule == null)
              throw new ParameterException("rule", rule);

            // Assigning through the setter gives the loaded rule the same treatment as any other
            // assignment: a new editing object and a RuleChanged event.
            this.RuleCurrent = rule;
          });
      }
    }


    /// <summary>Save rule command.</summary>
    public ICommand SaveRuleCommand
    {
      get 
      {
        return Cmd.Create(
          delegate
          {
            // Both lists change inside one transaction, so the rule and its string are committed
            // together.
            AppSettings.Default.BeginTransaction();
            // Adds a separate AppFilterRule built from RuleCurrent, so the list never holds the
            // instance still being edited.
            var rule = new AppFilterRule(this.m_RuleCurrent);
            this.m_Rules.Add(rule);
            // Appending to Filters puts the string at the same index the rule just took in Rules.
            AppSettings.Default.Filters.Add(ConvertTo(rule));
            Cmd.RaiseCanExecuteChangedEvent();
            AppSettings.Default.Commit();
          }, 
          delegate
          {
            AppFilterRule highlighted = null;
            // Saving is allowed only when the current rule has a value and no listed rule equals
            // it. The first equal rule is remembered for highlighting.
            var canExecute = this.m_RuleCurrent.HasValue;
            if (canExecute)
            {
              foreach(var rule in this.m_Rules)
                if (this.m_RuleCurrent.Equals(rule))
                {
                  highlighted = rule;
                  canExecute = false;
                  break;
                }
            }
            // The can-execute check also marks the duplicate: the rule equal to the current one is
            // highlighted and every other rule is cleared, including when there is no duplicate.
            foreach (var rule in this.m_Rules)
              rule.IsHighlighted = rule == highlighted;
            //
            return canExecute;
          });
      }
    }


    /// <summary>Remove checked rules command.</summary>
    public ICommand RemoveCheckedRulesCommand
    {
      get
      {
        return Cmd.Create(
          delegate
          {
            AppSettings.Default.BeginTransaction();
            var isChanged = false;
            // The walk runs backward so RemoveAt never shifts an index not yet visited. With
            // checked rules at 0 and 2 of three, index 2 goes first, then 0, and Filters loses the
            // same indexes.
            for(var i = this.m_Rules.Count - 1; 0 <= i; i--)
              if (this.m_Rules[i].IsChecked)
              {
                this.m_Rules.RemoveAt(i);
                AppSettings.Default.Filters.RemoveAt(i);
                isChanged = true;
              }
            // Editing mode is left and commands refreshed only when at least one rule was removed.
            if (isChanged)
            {
              IsRulesEditable = false;
              Cmd.RaiseCanExecuteChangedEvent();
            }
            AppSettings.Default.Commit();
          }, 
          delegate
          {
            return this.m_Rules.Any(o => o.IsChecked);
          });
      }
    }


    /// <summary>Reset rules command.</summary>
    public ICommand ResetRulesCommand
    {
      [SuppressMessage("ReSharper", "UnusedParameter.Local")]
      get
      {
        return Cmd.Create(
          delegate 
          {
            AppSettings.Default.BeginTransaction();
            // Rules are removed one at a time rather than cleared. Each RemoveAt raises a Remove
            // change carrying the old item, so its handler is detached, and Filters shrinks at the
            // same index.
            for (var i = this.m_Rules.Count - 1; 0 <= i; i--)
            {
              this.m_Rules.RemoveAt(i);
              AppSettings.Default.Filters.RemoveAt(i);
            }
            IsRulesEditable = false;
            Cmd.RaiseCanExecuteChangedEvent();
            AppSettings.Default.Commit();
          }, 
          delegate
          { return (this.m_Rules.Count != 0); });
      }
    }
    #endregion


    #region AppFilterExplorer: Private implementation

    /// <summary>Converts rule from string.</summary>
    /// <param name="content">String content to parse.</param>
    /// <param name="definer">Value definer.</param>
    /// <returns>Parsed rule.</returns>
    private AppFilterRule ConvertFrom(string content, Func<string, System.Collections.Generic.IEnumerable<object>> definer)
    {
      AppFilterRule rule;
      // The whole string must be "filter", then zero or more parts, then " :: end". Each part is "
      // :: [name]" followed by one or more space-prefixed quoted values with optional commas.
      // Inside quotes, a quote is allowed only after a backslash. For example, filter :: [band]
      // "2.4", "5" :: end matches with one part.
      var match = Regex.Match(content, @"\Afilter(?<part> :: \[[a-z]+\]( ""([^""]|(?<=\\)"")+"",?)+)* :: end\z", RegexOptions.ExplicitCapture);
      if (match.Success)
      {
        rule = new AppFilterRule(this, definer);
        // Each part capture is matched again on its own to pull out its name and every quoted
        // value in order.
        foreach (var justPart in match.Groups["part"].Captures)
        {
          var partMatch = Regex.Match(justPart.ToString(), @"\A :: \[(?<name>[a-z]+)\]( ""(?<value>([^""]|(?<=\\)"")+)"",?)+\z", RegexOptions.ExplicitCapture);
          if (partMatch.Success)
          {
            var name = partMatch.Groups["name"].Value;
            // Unknown part names are skipped without failing the rule, and unknown tags inside a
            // known part are ignored. Each recognised part adds one slot, so parts are rebuilt in
            // the order they were written.
            switch (name)
            {
              case "text":
                // Group.Value is the last capture, so if the text part carries several quoted
                // values only the last is kept.
                rule.Text = partMatch.Groups["value"].Value
                  .Replace("\\\"", "\"");
                break;

              case "band":
                foreach (var tag in partMatch.Groups["value"].Captures)
                {
                  switch (tag.ToString())
                  {
                    case "2.4":
                      // Option positions are fixed per tag and must match the positions ConvertTo
                      // reads when writing the same tags.
                      rule.BandPart.Options[0].IsEnabled = true;
                      break;

                    case "5":
                      rule.BandPart.Options[1].IsEnabled = true;
                      break;

                    case "6":
                      rule.BandPart.Options[2].IsEnabled = true;
                      break;
                  }
                }
                rule.Slots.Add(new AppFilterSlot(rule, rule.BandPart));
                break;

              case "rssi":
                foreach (var tag in partMatch.Groups["value"].Captures)
                {
                  switch (tag.ToString())
                  {
                    case "strong":
                      rule.RssiPart.Options[0].IsEnabled = true;
                      break;

                    case "good":
                      rule.RssiPart.Options[1].IsEnabled = true;
                      break;

                    case "average":
                      rule.RssiPart.Options[2].IsEnabled = true;
                      break;

                    case "poor":
                      rule.RssiPart.Options[3].IsEnabled = true;
                      break;

                    case "weak":
                      rule.RssiPart.Options[4].IsEnabled = true;
                      break;
                  }
                }
                rule.Slots.Add(new AppFilterSlot(rule, rule.RssiPart));
                break;

              case "security":
                foreach (var tag in partMatch.Groups["value"].Captures)
                {
                  switch (tag.ToString())
                  {
                    case "open":
                      rule.SecurityPart.Options[0].IsEnabled = true;
                      break;

                    case "wep":
                      rule.SecurityPart.Options[1].IsEnabled = true;
                      break;

                    case "wpa":
                      rule.SecurityPart.Options[2].IsEnabled = true;
                      break;

                    case "wpapsk":
                      rule.SecurityPart.Options[3].IsEnabled = true;
                      break;

                    case "wpa2":
                      rule.SecurityPart.Options[4].IsEnabled = true;
                      break;

                    case "wpa2psk":
                      rule.SecurityPart.Options[5].IsEnabled = true;
                      break;

                    case "wpa3":
                      rule.SecurityPart.Options[6].IsEnabled = true;
                      break;
                  }
                }
                rule.Slots.Add(new AppFilterSlot(rule, rule.SecurityPart));
                break;

              case "phys":
                foreach (var tag in partMatch.Groups["value"].Captures)
                {
                  switch (tag.ToString())
                  {
                    case "a":
                      rule.PhyTypesPart.Options[0].IsEnabled = true;
                      break;

                    case "b":
                      rule.PhyTypesPart.Options[1].IsEnabled = true;
                      break;

                    case "g":
                      rule.PhyTypesPart.Options[2].IsEnabled = true;
                      break;

                    case "n":
                      rule.PhyTypesPart.Options[3].IsEnabled = true;
                      break;

                    case "ac":
                      rule.PhyTypesPart.Options[4].IsEnabled = true;
                      break;

                    case "ax":
                      rule.PhyTypesPart.Options[5].IsEnabled = true;
                      break;
                  }
                }
                rule.Slots.Add(new AppFilterSlot(rule, rule.PhyTypesPart));
                break;

              case "channel":
                foreach (var tag in partMatch.Groups["value"].Captures)
                {
                  var value = tag.ToString()
                    .Replace("\\\"", "\"");
                  // Channel values are free text, so a new option is built for each one with the
                  // value as both its first and second argument.
                  var option = new AppFilterRulePartOption(value, value, null);
                  option.IsEnabled = true;
                  rule.ChannelPart.Options.Add(option);
                }
                rule.Slots.Add(new AppFilterSlot(rule, rule.ChannelPart));
                break;

              case "channelwidth":
                foreach (var tag in partMatch.Groups["value"].Captures)
                {
                  switch (tag.ToString())
                  {
                    case "20":
                      rule.ChannelWidthPart.Options[0].IsEnabled = true;
                      break;

                    case "40":
                      rule.ChannelWidthPart.Options[1].IsEnabled = true;
                      break;

                    case "80":
                      rule.ChannelWidthPart.Options[2].IsEnabled = true;
                      break;

                    case "160":
                      rule.ChannelWidthPart.Options[3].IsEnabled = true;
                      break;
                    
                    case "320":
                      rule.ChannelWidthPart.Options[4].IsEnabled = true;
                      break;
                  }
                }
                rule.Slots.Add(new AppFilterSlot(rule, rule.ChannelWidthPart));
                break;

              case "vendor":
                foreach (var tag in partMatch.Groups["value"].Captures)
                {
                  var value = tag.ToString()
                    .Replace("\\\"", "\"");
                  // Vendors follow the same free-text scheme as channels.
                  var option = new AppFilterRulePartOption(value, value, null);
                  option.IsEnabled = true;
                  rule.VendorPart.Options.Add(option);
                }
                rule.Slots.Add(new AppFilterSlot(rule, rule.VendorPart));
                break;
            }
          }
        }
      }
      else
        rule = null;
      // Null means the text did not match the format; the constructor uses this to drop the stored
      // string.
      return rule;
    }


    /// <summary>Converts rule to string.</summary>
    /// <param name="rule">Rule to convert.</param>
    /// <returns>Rule string representation.</returns>
    private string ConvertTo(AppFilterRule rule)
    {
      var content = new StringBuilder("filter");
      var bag = new System.Collections.Generic.List<string>();
      var type = string.Empty;
      // Text is written only when non-empty, with quotes escaped so the regex in ConvertFrom
      // accepts them.
      if (rule.Text != string.Empty)
      {
        content.Append(" :: [text] \"");
        content.Append(rule.Text.Replace("\"", "\\\""));
        content.Append("\"");
      }
      // Parts are written in Slots order, so ConvertFrom rebuilds the slots in the same order.
      foreach (var slot in rule.Slots)
      {
        if (slot.Part == rule.BandPart)
        {
          if (rule.BandPart.Options[0].IsEnabled)
            bag.Add("2.4");
          if (rule.BandPart.Options[1].IsEnabled)
            bag.Add("5");
          if (rule.BandPart.Options[2].IsEnabled)
            bag.Add("6");
          type = "band";
        }
        else if (slot.Part == rule.RssiPart)
        {
          if (rule.RssiPart.Options[0].IsEnabled)
            bag.Add("strong");
          if (rule.RssiPart.Options[1].IsEnabled)
            bag.Add("good");
          if (rule.RssiPart.Options[2].IsEnabled)
            bag.Add("average");
          if (rule.RssiPart.Options[3].IsEnabled)
            bag.Add("poor");
          if (rule.RssiPart.Options[4].IsEnabled)
            bag.Add("weak");
          type = "rssi";
        }
        else if (slot.Part == rule.SecurityPart)
        {
          if (rule.SecurityPart.Options[0].IsEnabled)
            bag.Add("open");
          if (rule.SecurityPart.Options[1].IsEnabled)
            bag.Add("wep");
          if (rule.SecurityPart.Options[2].IsEnabled)
            bag.Add("wpa");
          if (rule.SecurityPart.Options[3].IsEnabled)
            bag.Add("wpapsk");
          if (rule.SecurityPart.Options[4].IsEnabled)
            bag.Add("wpa2");
          if (rule.SecurityPart.Options[5].IsEnabled)
            bag.Add("wpa2psk");
          if (rule.SecurityPart.Options[6].IsEnabled)
            bag.Add("wpa3");
          type = "security";
        }
        else if (slot.Part == rule.PhyTypesPart)
        {
          if (rule.PhyTypesPart.Options[0].IsEnabled)
            bag.Add("a");
          if (rule.PhyTypesPart.Options[1].IsEnabled)
            bag.Add("b");
          if (rule.PhyTypesPart.Options[2].IsEnabled)
            bag.Add("g");
          if (rule.PhyTypesPart.Options[3].IsEnabled)
            bag.Add("n");
          if (rule.PhyTypesPart.Options[4].IsEnabled)
            bag.Add("ac");
          if (rule.PhyTypesPart.Options[5].IsEnabled)
            bag.Add("ax");
          type = "phys";
        }
        else if (slot.Part == rule.ChannelPart)
        {
          // Channel and vendor parts write the Name of each enabled option rather than a fixed
          // tag.
          foreach (var option in rule.ChannelPart.Options)
          {
            if (option.IsEnabled)
              bag.Add(option.Name);
          }
          type = "channel";
        }
        else if (slot.Part == rule.ChannelWidthPart)
        {
          if (rule.ChannelWidthPart.Options[0].IsEnabled)
            bag.Add("20");
          if (rule.ChannelWidthPart.Options[1].IsEnabled)
            bag.Add("40");
          if (rule.ChannelWidthPart.Options[2].IsEnabled)
            bag.Add("80");
          if (rule.ChannelWidthPart.Options[3].IsEnabled)
            bag.Add("160");
          if (rule.ChannelWidthPart.Options[4].IsEnabled)
            bag.Add("320");
          type = "channelwidth";
        }
        else if (slot.Part == rule.VendorPart)
        {
          foreach (var option in rule.VendorPart.Options)
          {
            if (option.IsEnabled)
              bag.Add(option.Name);
          }
          type = "vendor";
        }
        // A slot with no enabled options writes nothing and so is gone after a reload.
        if (bag.Count != 0)
        {
          content.Append(" :: [");
          content.Append(type);
          content.Append("]");
          for(var i = 0; i < bag.Count; i++)
          {
            content.Append(" \"");
            content.Append(bag[i].Replace("\"", "\\\""));
            // Every value but the last gets a trailing comma. A width bag of "20" and "40" writes
            // [channelwidth] "20", "40".
            content.Append(i == (bag.Count - 1) ? "\"" : "\",");
          }
          // The bag is emptied so the next slot starts fresh; type is overwritten by the next
          // matching branch.
          bag.Clear();
        }
      }
      content.Append(" :: end");
      return content.ToString();
    }

    #endregion


    #region AppFilterExplorer: Event handlers

    protected virtual void OnRuleChanged(EventArgs args)
    {
      if (args == null)
        throw new ParameterException("args", args);

      RuleChanged?.Invoke(this, args);
    }


    /// <summary>
    /// Moves Rule_PropertyChanged from removed rules to added ones, so only listed rules refresh
    /// the checked count. HasRules and the count text are raised on every change.
    /// </summary>
    private void Rules_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
    {
      if (args.OldItems != null)
      {
        foreach(var rule in args.OldItems.OfType<AppFilterRule>())
          rule.PropertyChanged -= Rule_PropertyChanged;
      }
      if (args.NewItems != null)
      {
        foreach (var rule in args.NewItems.OfType<AppFilterRule>())
          rule.PropertyChanged += Rule_PropertyChanged;
      }
      RaisePropertyChangedEvent("HasRules");
      RaisePropertyChangedEvent("CheckedRulesCountText");
    }


    private void Rule_PropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      var rule = sender as AppFilterRule;
      if (rule != null)
      {
        // Only IsChecked affects the count text; other property changes on listed rules are
        // ignored here.
        if (args.PropertyName == "IsChecked")
          RaisePropertyChangedEvent("CheckedRulesCountText");
      }
    }


    private void RuleCurrent_PropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      var rule = sender as AppFilterRule;
      // Only a Value change on the current rule counts as a rule change. It raises RuleChanged and
      // lets the save command re-check for duplicates.
      if ((rule != null) && (args.PropertyName == "Value"))
      {
        OnRuleChanged(EventArgs.Empty);
        Cmd.RaiseCanExecuteChangedEvent();
      }
    }

    #endregion
  }
}
