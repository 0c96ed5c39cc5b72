/*
 * Wraps one RouterModel for binding in the planning views. It exposes the model's name, a
 * formatted summary of its bands and power, and its pinned and recent state, which it reads from
 * and writes to AppSettings.Default. Renames flow from the RenamableViewModel through
 * NameViewModel_Renamed, which cleans the name, checks it against sibling models and writes it
 * back to the model. The commands raise Select, and deleting a preset removes it from its parent's
 * Models list and from the pinned and recent settings. After Dispose the model reference is
 * dropped, so most getters throw ObjectDisposedException. RouterModeViewModel and
 * RouterSecurityViewModel are checkable items for one PhyType or SecurityType value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Data.Planning;
using Strings = LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
    public class RouterModelViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;

        /// <summary>
        /// Set to null by Dispose. IsPreset and IsCustom read it null-safely and return false once
        /// it is gone.
        /// </summary>
        private RouterModel m_Data;
        private bool m_IsNewRouter;
        private readonly RenamableViewModel m_NameViewModel;
        /// <summary>
        /// Loaded once in the constructor from the pinned settings and changed only through the
        /// IsFavorite setter, so later edits to those settings made elsewhere are not seen here.
        /// </summary>
        private bool m_IsFavorite;

        public RouterModel Data
        {
            get
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                return m_Data;
            }
        }

        public int Id
        {
            get
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                return m_Data.Id;
            }
        }

        public string Name
        {
            get
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                return m_Data.Name;
            }
        }

        public string Characteristics
        {
            get
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                var list = new List<string>(m_Data.Bands.Count);

                string result;
                // Three layouts. A custom preset lists each band preset with its own power. A
                // custom non-preset lists each band with the power of that band's parent. Any
                // other model lists only the band types, followed by the model's single power.
                if (m_Data.IsCustom)
                {
                    if (m_Data.IsPreset)
                    {
                        foreach (var band in m_Data.BandPresets)
                            list.Add(string.Format("{0} {1} {2} {3}",
                                    BandTypeHelpers.Format(band.Type, Strings.Doc.GHz),
                                    PhyTypeHelpers.Format(band.PhyTypes, Strings.Doc.NoValue),
                                    Math.Round(band.Power), Strings.Doc.DecibelM)
                                );
                    }
                    else
                    {
                        foreach (var band in m_Data.Bands.Values)
                            list.Add(string.Format("{0} {1} {2} {3}",
                                    BandTypeHelpers.Format(band.Type, Strings.Doc.GHz),
                                    PhyTypeHelpers.Format(band.PhyTypes, Strings.Doc.NoValue),
                                    Math.Round(band.Parent.Power), Strings.Doc.DecibelM)
                                );
                    }
                    result = string.Join(", ", list);
                }
                else
                {
                    foreach (var band in m_Data.Bands.Values)
                        list.Add(BandTypeHelpers.Format(band.Type, Strings.Doc.GHz));

                    // Math.Round uses round-half-to-even by default, so a power of 20.5 shows as
                    // 20 and 21.5 as 22.
                    result = string.Format("{0}, {1} {2}",
                        string.Join(", ", list), Math.Round(m_Data.Power), Strings.Doc.DecibelM);
                }
                return result;
            }
        }

        public string ToolTip
        {
            get
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                // Characteristics checks disposal on its own, so the tooltip is the name on one
                // line and the summary on the next.
                return m_Data.Name + "\n" + Characteristics;
            }
        }

        public double Power
        {
            get
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                return m_Data.Power;
            }
        }

        public bool IsPreset
        {
            // Null-safe rather than throwing, so bindings that read it after Dispose get false.
            get { return m_Data?.IsPreset ?? false; }
        }

        public bool IsCustom
        {
            get { return m_Data?.IsCustom ?? false; }
        }

        public bool IsNewRouter
        {
            get { return m_IsNewRouter; }
            set
            {
                if (m_IsNewRouter != value)
                {
                    m_IsNewRouter = value;
                    RaisePropertyChangedEvent("IsNewRouter");
                }
            }
        }

        public RenamableViewModel NameViewModel
        {
            get { return m_NameViewModel; }
        }

        public bool IsFavorite
        {
            get { return m_IsFavorite; }
            set
            {
                if (m_IsFavorite != value)
                {
                    // Once disposed there is nothing to pin, so the value stays as it was and no
                    // change is raised.
                    if (m_Data == null) 
                        return;

                    m_IsFavorite = value;
                    // The pinned list is edited inside one BeginTransaction/Commit pair. Presets
                    // are keyed by name in PinnedRouterPresets, and other models by Id as text in
                    // PinnedRouterModels.
                    AppSettings.Default.BeginTransaction();
                    bool contains;
                    if (m_Data.IsPreset)
                    {
                        contains = AppSettings.Default.PinnedRouterPresets.Contains(m_Data.Name);
                        if (value)
                        {
                            // The Contains checks keep each key in the list at most once and make
                            // removing an absent key a no-op.
                            if (!contains)
                                AppSettings.Default.PinnedRouterPresets.Add(m_Data.Name);
                        }
                        else if (contains)
                            AppSettings.Default.PinnedRouterPresets.Remove(m_Data.Name);
                    }
                    else
                    {
                        contains = AppSettings.Default.PinnedRouterModels.Contains(Data.Id.ToString());
                        if (value)
                        {
                            if (!contains)
                                AppSettings.Default.PinnedRouterModels.Add(Data.Id.ToString());
                        }
                        else if (contains)
                            AppSettings.Default.PinnedRouterModels.Remove(Data.Id.ToString());
                    }
                    AppSettings.Default.Commit();
                    // RouterVendorViewModel listens for this property name to re-raise its own
                    // IsFavorite.
                    RaisePropertyChangedEvent("IsFavorite");
                }
            }
        }

        public int RecentNumber
        {
            get
            {
                // Position in the recent list that matches the model kind, keyed as in IsFavorite:
                // by name for presets and by Id text otherwise.
                if (!m_Data.IsPreset)
                    return AppSettings.Default.RecentRouterModels.IndexOf(m_Data?.Id.ToString());
                return AppSettings.Default.RecentRouterPresets.IndexOf(m_Data?.Name);
            }
        }

        public event EventHandler Select;

        public ICommand SelectCommand
        {
            get
            {
                // A new command is built on each read. Its condition disables it once the view
                // model is disposed.
                var operation = new Operation(() =>
                    {
                        if (m_IsDisposed)
                            throw new ObjectDisposedException("Object was disposed.");
                        OnSelect(EventArgs.Empty);
                    }
                );
                var condition = new Condition(() => !m_IsDisposed);
                return Cmd.Create(operation, condition);
            }
        }

        public ICommand AddToMapCommand
        {
            get
            {
                var operation = new Operation<System.Windows.FrameworkElement>(element =>
                    {
                        if (m_IsDisposed)
                            throw new ObjectDisposedException("Object was disposed.");
                        // The parameter is an element inside the dialog. When no window hosts it,
                        // nothing happens and Select is not raised.
                        var window = System.Windows.Window.GetWindow(element);
                        if (window != null)
                        {
                            OnSelect(EventArgs.Empty);
                            // Select is raised first so handlers run before the window closes.
                            // Setting DialogResult closes a window shown with ShowDialog.
                            window.DialogResult = true;
                        }
                    }
                );
                var condition = new Condition<System.Windows.FrameworkElement>(e => !m_IsDisposed);
                return Cmd.Create(operation, condition);
            }
        }

        public ICommand DeletePresetCommand
        {
            get
            {
                var operation = new Operation(() =>
                    {
                        if (m_IsDisposed)
                            throw new ObjectDisposedException("Object was disposed.");
                        // Acts only on a preset still present in its parent's list, so running it
                        // again after a deletion does nothing.
                        if (m_Data.IsPreset && m_Data.Parent.Models.Contains(m_Data))
                        {
                            var dialogResult = App.Navigator.Alert(DgBox.GetDeleteRouterModelPresetPromptViewModel(m_Data.Name));

                            if (dialogResult == BaseFramework.ViewModels.DgBoxButtonResult.OK)
                            {
                                // Each settings list is edited in its own transaction, and only
                                // when it holds the preset's name.
                                if (AppSettings.Default.PinnedRouterPresets.Contains(m_Data.Name))
                                {
                                    AppSettings.Default.BeginTransaction();
                                    AppSettings.Default.PinnedRouterPresets.Remove(m_Data.Name);
                                    AppSettings.Default.Commit();
                                }

                                if (AppSettings.Default.RecentRouterPresets.Contains(m_Data.Name))
                                {
                                    AppSettings.Default.BeginTransaction();
                                    AppSettings.Default.RecentRouterPresets.Remove(m_Data.Name);
                                    AppSettings.Default.Commit();
                                }

                                // Removing from Parent.Models raises its Changed event. A
                                // RouterVendorViewModel subscribed to that event then drops the
                                // matching view model.
                                m_Data.Parent.Models.Remove(m_Data);
                            }
                        }

                    }
                );
                var condition = new Condition(() => !m_IsDisposed && m_Data.IsPreset);
                return Cmd.Create(operation, condition);
            }
        }

        public RouterModelViewModel(RouterModel model)
        {
            if (model == null)
                throw new ParameterException("model", model);

            m_IsDisposed = false;
            m_Data = model;
            m_IsNewRouter = false;
            
            // Presets are looked up by name and other models by Id text, the same keys the
            // IsFavorite setter writes.
            m_IsFavorite = m_Data.IsPreset ? AppSettings.Default.PinnedRouterPresets.Contains(m_Data.Name) : 
                                             AppSettings.Default.PinnedRouterModels.Contains(m_Data.Id.ToString());

            // Each time a view model is built for a custom non-preset model, that model and its
            // parent are renamed to the default custom name before the name editor copies the
            // name.
            if (model.IsCustom && !model.IsPreset) {
                model.Name = Strings.Doc.CustomRouterDefaultName;
                model.Parent.Name = Strings.Doc.CustomRouterDefaultName;
            }

            m_NameViewModel = new RenamableViewModel(model.Name);

            // Only presets can be renamed, with names of up to 32 characters.
            if (model.IsPreset)
            {
                m_NameViewModel.CanRename = true;
                m_NameViewModel.MaxNameLength = 32;
            }

            m_NameViewModel.Renamed += NameViewModel_Renamed;
        }

        public void Dispose()
        {
            // A second call does nothing. The name editor is kept but unsubscribed, so later
            // renames no longer reach the model.
            if (!m_IsDisposed)
            {
                m_Data = null;
                if (m_NameViewModel != null)
                    m_NameViewModel.Renamed -= NameViewModel_Renamed;
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Each step handles one problem and returns after writing a corrected name back to the
        /// editor, leaving the model's name unchanged in that call. For example, if GetLegalFrom
        /// alters the typed text, the altered text goes into the editor and nothing else is checked
        /// this time.
        /// </summary>
        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            if (sender is RenamableViewModel nmvm)
            {
                var modifiedName = Naming.GetLegalFrom(nmvm.Name, Naming.Rule.Common);
                if (modifiedName != nmvm.Name)
                {
                    nmvm.Name = modifiedName;
                    return;
                }

                // A blank name is rejected by restoring the model's current name.
                if (string.IsNullOrWhiteSpace(nmvm.Name))
                {
                    nmvm.Name = m_Data.Name;
                    return;
                }

                if (nmvm.Name != m_Data.Name)
                {
                    // The sibling names include this model's own current name, since the model
                    // belongs to Parent.Models.
                    var reviseName = Naming.Revise(nmvm.Name, m_Data.Parent.Models.Select(o => o.Name), true);
                    if (reviseName != nmvm.Name)
                    {
                        // The user is shown the revised name. OK adopts it for both the model and
                        // the editor, and any other answer restores the model's name.
                        var dialogResult = App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(reviseName));
                        if (dialogResult == BaseFramework.ViewModels.DgBoxButtonResult.OK)
                        {
                            if (reviseName != m_Data.Name)
                                m_Data.Name = reviseName;
                            nmvm.Name = reviseName;
                        }
                        else
                        {
                            nmvm.Name = m_Data.Name;
                        }
                        return;
                    }

                    // Reached when Revise returned the name unchanged, so the name is stored as
                    // typed.
                    m_Data.Name = reviseName;
                }
            }
        }

        private void OnSelect(EventArgs args)
        {
            // Raised with this view model as the sender. Nothing happens when there are no
            // subscribers.
            Select?.Invoke(this, args);
        }
    }

    /// <summary>
    /// A checkable list item for one PhyType. It starts checkable, and unchecked unless isChecked
    /// is passed.
    /// </summary>
    public class RouterModeViewModel : ViewModel
    {
        private readonly PhyType m_Type;
        private bool m_IsChecked;
        private bool m_IsCheckable;

        public PhyType Type
        {
            get { return m_Type; }
        }

        public string Value
        {
            // Formatted without the Strings.Doc.NoValue argument that the band summaries pass.
            get { return PhyTypeHelpers.Format(m_Type); }
        }

        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }

        public bool IsCheckable
        {
            get { return m_IsCheckable; }
            set
            {
                if (m_IsCheckable != value) {
                    m_IsCheckable = value;
                    RaisePropertyChangedEvent("IsCheckable");
                }
            }
        }

        public RouterModeViewModel(PhyType type, bool isChecked = false)
        {
            m_Type = type;
            m_IsChecked = isChecked;
            m_IsCheckable = true;
        }
    }

    /// <summary>
    /// A checkable item for one SecurityType that starts unchecked. ValueString passes
    /// Strings.Doc.NoValue to the formatter along with the value.
    /// </summary>
    public class RouterSecurityViewModel : ViewModel
    {
        private readonly SecurityType m_Value; 
        private bool m_IsChecked;

        public SecurityType Value
        {
            get { return m_Value; }
        }

        public string ValueString
        {
            get { return SecurityTypeHelpers.Format(m_Value, Strings.Doc.NoValue); }
        }

        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }

        public RouterSecurityViewModel(SecurityType value)
        {
            m_Value = value;
        }
    }
}
