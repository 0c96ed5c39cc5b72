/*
 * Exposes the application's user settings as typed properties on one shared instance, each backed
 * by a same-named entry of the BaseSettings store. Every getter and setter goes through
 * GetPropertyValue and SetPropertyValue, which take the key from the calling member's name. A
 * setter writes only when the value differs, and it saves to disk at once unless a
 * BeginTransaction/Commit block is open, in which case the last balancing Commit saves.
 * InitSettingsStorage calls Upgrade on older storage when the run count is zero, bumps the count
 * and recovers from a damaged config file. RepairSomeProperties normalizes column display indices
 * and the analytics client id, and store changes are re-raised as this object's PropertyChanged.
 */
using BaseFramework.Core.Exceptions;
using BaseFramework.Controls;
using LorlaTo.Core.Data;
using LorlaTo.ViewModels;
using LorlaTo.Properties;
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using BaseFramework.Core.Diagnostics;

namespace LorlaTo
{
    /// <summary>
    /// This singleton class stores and provides all user settings.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Though it's highly coupled, that is actually OK for settings class")]
    public sealed class AppSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// <see cref="Properties.BaseSettings"/> instance that actually stores the settings on the disk.
        /// </summary>
        private readonly Properties.BaseSettings m_Settings;
        
        /// <summary>
        /// Integer that counts a number of blocks that currently are in progress and should not cause data save involuntarily.
        /// Once this counter reaches zero, all changes in <see cref="AppSettings"/> will be applied to settings storage immediately.
        /// While this counter is greater then zero the data will be stored at memory and will not be written to the disk until a block will be committed.
        /// </summary>
        private int m_SavingBlockCounter;

        /// <summary>
        /// Returns reference to singleton "Settings manager" object.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int", Justification = "Type name has been used quite intentionally")]
        public static AppSettings Default { get; } = new AppSettings();

        /// <summary>
        /// Private, so the static Default instance is the only one created. It wraps
        /// BaseSettings.Default, so every read and write of this class goes to that one store.
        /// </summary>
        private AppSettings()
        {
            m_Settings = Properties.BaseSettings.Default;
            // Zero means no transaction is open, so setters save to disk immediately until
            // BeginTransaction is called.
            m_SavingBlockCounter = 0;

            // Store changes are re-raised through Settings_PropertyChanged. The handler is never
            // detached, which fits the lifetime of the static instance.
            m_Settings.PropertyChanged += Settings_PropertyChanged;
        }

        /// <summary>
        /// Communicates with underlying <see cref="ApplicationSettingsBase"/> to initialize settings storage if needed.
        /// </summary>
        [SuppressMessage("ReSharper", "ExceptionNotDocumented", Justification = "The function is safe enough to use")]
        public bool InitSettingsStorage()
        {
            // Only a ConfigurationErrorsException that wraps another ConfigurationErrorsException
            // whose file exists is caught below. Any other exception, including one from Upgrade
            // or Save, reaches the caller.
            try
            {
                #region lets assume the first launch of the application, so no settings have been initialized yet.

                // The run count is read through the raw store indexer and cast to int. A count of
                // zero is taken as the first launch with this storage, so Upgrade carries values
                // over from a previous version's storage before anything is written.
                if (((int)m_Settings[nameof(AppRunCount)]) == 0)
                {
                    // it's quite feasible that the old version's user.config storage is available.
                    m_Settings.Upgrade();
                }

                #endregion lets assume the first launch of the application, so no settings have been initialized yet.

                // The count is incremented and saved directly on the store, not through the
                // AppRunCount property, so the save happens even while a transaction is open.
                // Example: a stored count of 4 becomes 5 and is written to disk right here.
                m_Settings[nameof(AppRunCount)] = (int)m_Settings[nameof(AppRunCount)] + 1;
                m_Settings.Save();

                // True tells the caller that the storage was readable and the run count was
                // recorded.
                return true;
            }
            catch (ConfigurationErrorsException exc) when (exc.InnerException is ConfigurationErrorsException inner &&
                                                           File.Exists(inner.Filename))
            {
                // read config file causes an exception if the appplication config file has been corrupted. In that case I simply remove the config, so it can be properly initialized next time.
                File.Delete(inner.Filename);
                // False tells the caller that the damaged file named by the inner exception was
                // deleted and that the run count was not incremented on this call.
                return false;
            }
        }

        /// <summary>
        /// Fixes some unappropriate settings properties.
        /// </summary>
        public void RepairSomeProperties()
        {
            // List order decides conflicts: RepairTableDisplayIndices keeps the earlier name's
            // index and moves a later duplicate to the lowest free slot. The list length, 19, is
            // also the number of slots, so valid indices run from 0 to 18 and each must be used
            // exactly once. Only the column index settings named here are checked.
            var tableDisplayProperties = new List<string>
            {
                nameof(ColSsidIndex),
                nameof(ColBssidIndex),
                nameof(ColAliasIndex),
                nameof(ColRssiGraphIndex),
                nameof(ColChannelIndex),
                nameof(ColFrequencyIndex),
                nameof(ColChannelWidthIndex),
                nameof(ColBandIndex),
                nameof(ColSecurityIndex),
                nameof(ColVendorIndex),
                nameof(ColTypeIndex),
                nameof(ColPhyTypesIndex),
                nameof(ColRssiLevelIndex),
                nameof(ColRssiIndex),
                nameof(ColRssiPercentageIndex),
                nameof(ColRssiAverageIndex),
                nameof(ColRssiMaxIndex),
                nameof(ColRssiMinIndex),
                nameof(ColTimeIndex)
            };
            // Column indices are repaired first, then the client id. Each repair writes through
            // SetPropertyValue, so with no open transaction every changed value is saved to disk
            // as it is written.
            RepairTableDisplayIndices(tableDisplayProperties);
            RepairAnalyticsClientId();
        }

        // Check index values of table columns visibility grid
        private void RepairTableDisplayIndices(IReadOnlyList<string> properties)
        {
            // seen maps each display slot to the property that claimed it. Its length equals the
            // number of properties, so slots run from 0 to Count - 1, and null marks a free slot.
            var seen = new string[properties.Count];
            var needsRepair = false;
            foreach (var propName in properties)
            {
                // Reads the stored index through the generic getter with an explicit name. A name
                // that is not a setting ends in RuntimeException and stops the repair before
                // anything is written.
                var index = GetPropertyValue<int>(propName);
                // An index is rejected when it is negative, at or past the slot count, or already
                // claimed by an earlier property. Example with three properties A, B and C stored
                // as 0, 0 and 5: A keeps 0, B collides and C is out of range.
                if (index < 0 || seen.Length <= index || seen[index] != null)
                {
                    // Searches from slot 0 for the lowest free one. A free slot always exists
                    // here, because at most Count - 1 slots are taken before the current property
                    // is placed, so the loop stays inside the array. Continuing the example, B
                    // lands in 1 and C in 2.
                    index = 0;
                    while (seen[index] != null)
                    {
                        index += 1;
                    }

                    // A single moved property means the stored set is inconsistent, so the whole
                    // set is rewritten below.
                    needsRepair = true;
                }
                // Each property claims exactly one slot, so after the loop all Count slots are
                // filled and none is null.
                seen[index] = propName;
            }
            // When every index was already valid and distinct, nothing is written and no save
            // happens.
            if (needsRepair)
            {
                for (var i = 0; i < seen.Length; i++)
                {
                    // Writes slot number i into the property that occupies slot i.
                    // SetPropertyValue skips properties whose index did not change, so in the
                    // example only B and C are updated, each saved separately unless a transaction
                    // is open.
                    SetPropertyValue(i, seen[i]);
                }
            }
        }
        
        // Check AnalyticsClientId
        private void RepairAnalyticsClientId()
        {
            // Regex to check a known 32-hex GUID format
            if (!Regex.IsMatch(AnalyticsClientId, @"\A[0-9A-F]{32}\z", RegexOptions.IgnoreCase))
            {
                // The value is replaced when it is not exactly 32 hex digits, case ignored, with
                // nothing before or after. Guid format N yields 32 lowercase hex digits without
                // hyphens, so the new id passes the same check next time. A stored null makes
                // Regex.IsMatch throw ArgumentNullException before this line is reached.
                AnalyticsClientId = Guid.NewGuid().ToString("N");
            }
        }
        
        /// <summary>
        /// Tells application settings manager to hold down on saving changes until <see cref="Commit"/> will be call for same amount of times <see cref="BeginTransaction"/> has been called.
        /// </summary>
        [SuppressMessage("ReSharper", "ExceptionNotDocumented", Justification = "Obvious")]
        public void BeginTransaction()
        {
            // Blocks may nest: each call adds one, and saving resumes only when Commit has brought
            // the count back to zero. There is no upper bound, so a BeginTransaction without a
            // matching Commit leaves every later setter writing only to memory.
            ++m_SavingBlockCounter;
        }

        /// <summary>
        /// Notifies application settings manager that the last <see cref="BeginTransaction"/> call has ended it's job and it's time to synchronise actual properties cache with settings storage.
        /// If the number of times this method has been called is the same as amount of times <see cref="BeginTransaction"/> was called, application settings will be saved to disk.
        /// </summary>
        /// <exception cref="StateException">When this method is being called without prior calling to <see cref="BeginTransaction"/>.</exception>
        [SuppressMessage("ReSharper", "ExceptionNotDocumented", Justification = "Obvious")]
        public void Commit()
        {
            // A Commit without a matching BeginTransaction throws StateException and leaves the
            // counter at zero, so it never goes negative.
            if (m_SavingBlockCounter <= 0)
                throw new StateException("No transaction has been initiated.");

            // Only the outermost Commit saves. Example: Begin, Begin, set two values, then Commit
            // leaves the count at 1 and nothing on disk. The second Commit reaches 0 and saves
            // both values in one Save call. The save happens even when no value changed inside the
            // block.
            if (--m_SavingBlockCounter == 0)
                m_Settings.Save();
        }

        /// <summary>
        /// Gets a value from <see cref="Properties.BaseSettings"/> storage that is standing behind <see cref="Properties.BaseSettings.Default"/>.
        /// </summary>
        /// <typeparam name="TObject"> Type of value to return. </typeparam>
        /// <param name="property"> Property name. </param>
        /// <returns>Property value.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:AvoidUnusedParameters", MessageId = "property", Justification = "Parameter is set implicitly through CallerMemberNameAttribute")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "property", Justification = "Parameter is set implicitly through CallerMemberNameAttribute")]
        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument", Justification = "Obvious")]
        [SuppressMessage("ReSharper", "RedundantNameQualifier", Justification = "Obvious")]
        private TObject GetPropertyValue<TObject>([CallerMemberName] string property = "PropertyName")
        {
            // That function is only needed to make properties declaration nicer - avoiding assigning property name manually as a function argument.
            // That is possible due to new CallerMemberNameAttribute.
            try
            {
                // A null stored value is replaced by default(TObject) before the cast. That gives
                // null for reference types such as string or Uri, zero or false for numbers and
                // bools, and the value 0 for enums. A stored object whose runtime type differs
                // from TObject fails the unboxing cast, for example an int read as ushort.
                return (TObject)(m_Settings[property] ?? default(TObject));
            }
            catch (Exception exc)
            {
                // Any failure, whether from the store lookup or from the cast, is rethrown as
                // RuntimeException. It carries the property name and keeps the original as the
                // inner exception.
                throw new RuntimeException($"Unable to get property value. Property name is \"{property}\".", exc);
            }
        }

        /// <summary>
        /// Applies new value to stored setings.
        /// It stores new value in memory, or on the disk if it is requested.
        /// </summary>
        /// <typeparam name="TObject">Type of value. Usually it is property type in context of <see cref="AppSettings"/> class.</typeparam>
        /// <param name="value">New value to set.</param>
        /// <param name="property">Property name. Usually is equal to the name of this method calling member (the one, that calls it).</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:AvoidUnusedParameters", MessageId = "property", Justification = "Parameter is set implicitly through CallerMemberNameAttribute")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "property", Justification = "Parameter is set implicitly through CallerMemberNameAttribute")]
        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument", Justification = "Obvious")]
        [SuppressMessage("ReSharper", "RedundantNameQualifier", Justification = "Obvious")]
        private void SetPropertyValue<TObject>(TObject value, [CallerMemberName] string property = "PropertyName")
        {
            // That function is only needed to make properties declaration nicer - avoiding assigning property name manually as a function argument.
            // That is possible due to new CallerMemberNameAttribute.
            try
            {
                // Static object.Equals treats two nulls as equal and compares boxed value types by
                // value, so writing the current value again neither touches the store nor saves.
                // Reference types without their own Equals, such as StringCollection, compare by
                // reference.
                if (!Equals(m_Settings[property], value))
                {
                    // The new value goes into the store's in-memory copy first. This is what
                    // getters see, even while a transaction holds back the disk save.
                    m_Settings[property] = value;

                    // With an open transaction, the change stays in memory until the balancing
                    // Commit saves it. Otherwise each changed property costs one Save.
                    if (m_SavingBlockCounter == 0) // saving all the staff on the disk
                    {
                        m_Settings.Save();
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures from the store write or from Save are wrapped with the property name
                // and the attempted value, with the original as the inner exception.
                throw new RuntimeException($"Unable to set property value. Property name is \"{property}\". Value is \"{value}\".", exc);
            }
        }

        /// <summary>
        /// Gets default value of specific property.
        /// </summary>
        /// <param name="property">Property name.</param>
        /// <returns>Property default value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1", Justification = "Parameter is set explicitly by declaration")]
        [SuppressMessage("ReSharper", "ExceptionNotThrown", Justification = "The function is not intended to be used from the external code anyway")]
        public object GetPropertyDefaultValue(string property)
        {
            try
            {
                // Looks up the setting's metadata by name rather than its current value. An
                // unknown name or a failed conversion surfaces as the RuntimeException below.
                var propMetadata = m_Settings.Properties[property];
                // The declared default is converted to the setting's own type with that type's
                // TypeConverter, so the result has the runtime type the typed getters unbox.
                // Example: an int setting whose declared default is the text "3" yields a boxed
                // int 3.
                return TypeDescriptor.GetConverter(propMetadata.PropertyType).ConvertFrom(propMetadata.DefaultValue);
            }
            catch (Exception exc)
            {
                throw new RuntimeException($"Unable to get property default value. Property name is \"{property}\".", exc);
            }
        }

        /// <summary>
        /// Restores one setting to its declared default: GetPropertyDefaultValue converts the
        /// default and SetPropertyValue writes it. The equality skip and the transaction rule
        /// therefore apply as for any setter, and a name that is not a setting throws
        /// RuntimeException before anything is written.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Not needed, because method is private")]
        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument", Justification = "Obvious")]
        [SuppressMessage("ReSharper", "ImplicitlyCapturedClosure", Justification = "Sure")]
        public void ResetPropertyValue(string property)
        {
            SetPropertyValue(GetPropertyDefaultValue(property), property);
        }

        #region Properties

        /// <summary>
        /// Every property below passes no name, so CallerMemberName supplies the property's own
        /// name as the store key. Renaming a property changes which setting it reads and writes,
        /// and the name must match an entry of BaseSettings. The window position and size are plain
        /// doubles with no range check here.
        /// </summary>
        public double MainWindowLeft
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double MainWindowTop
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double MainWindowWidth
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double MainWindowHeight
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Enum settings unbox straight to the enum type, and a null in the store becomes the
        /// enum's value 0.
        /// </summary>
        public WindowState MainWindowState
        {
            get { return GetPropertyValue<WindowState>(); }
            set { SetPropertyValue(value); }
        }

        public AppearanceType AppearanceTypeCurrent
        {
            get { return GetPropertyValue<AppearanceType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHintPageSelectorVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// InitSettingsStorage reads and bumps this same key through the raw store indexer and
        /// treats zero as the signal to call Upgrade. Writing zero here makes the next
        /// InitSettingsStorage call upgrade again.
        /// </summary>
        public int AppRunCount
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsStartWindowAlwaysShowEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// String settings read back as null when the store holds null, since default(string) is
        /// null.
        /// </summary>
        public string WelcomeVersion
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// RepairAnalyticsClientId replaces any value that is not 32 hex digits with a fresh one,
        /// so after RepairSomeProperties this holds such a value.
        /// </summary>
        public string AnalyticsClientId
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsAnalyticsEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsDevAnalyticsEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsTemporaryDirectoryShared
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Guid is a value type that compares by value, so assigning the Guid already stored skips
        /// the write.
        /// </summary>
        public Guid AdapterIdentityCurrentGuid
        {
            get { return GetPropertyValue<Guid>(); }
            set { SetPropertyValue(value); }
        }

        public string AdapterIdentityCurrentDescription
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// StringCollection does not override Equals, so the setter's check is by reference.
        /// Assigning a new collection with the same strings still counts as a change and is saved.
        /// </summary>
        public StringCollection Aliases
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public StringCollection Filters
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Version compares by value, so assigning an equal Version skips the write. A null stored
        /// value reads back as null.
        /// </summary>
        public Version SkipPackageVersion
        {
            get { return GetPropertyValue<Version>(); }
            set { SetPropertyValue(value); }
        }

        public string ReporterEmail
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public string PreviousKeyCode
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public AppSpecificCultureType AppSpecificCultureTypeCurrent
        {
            get { return GetPropertyValue<AppSpecificCultureType>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// GridLength compares by value and unit type, so setting the same width again does not
        /// save.
        /// </summary>
        public GridLength InspectorSidePanelWidth
        {
            get { return GetPropertyValue<GridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsRssiGraphsVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// The band flags are independent settings. Setting several at once causes one save per
        /// changed flag unless the writes sit between BeginTransaction and Commit.
        /// </summary>
        public bool IsBand2GraphsVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsBand5GraphsVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsBand6GraphsVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Whether assigning an equal rule skips the write depends on SortingRule's own Equals,
        /// since the setter relies on object.Equals.
        /// </summary>
        public SortingRule<InspectorSortingType> InspectorSortingRuleCurrent
        {
            get { return GetPropertyValue<SortingRule<InspectorSortingType>>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Each table column has three settings: visibility, display index and width. Only the
        /// index settings go through RepairTableDisplayIndices; visibility and width are stored as
        /// given.
        /// </summary>
        public bool IsColSsidVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// After RepairSomeProperties, the nineteen index settings hold the values 0 to 18, each
        /// once. A value written here later is not checked again until the next repair.
        /// </summary>
        public int ColSsidIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// DataGridLength compares by value and unit type, so writing back an unchanged width is
        /// skipped.
        /// </summary>
        public DataGridLength ColSsidWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColBssidVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColBssidIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColBssidWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColAliasVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColAliasIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColAliasWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiGraphVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiGraphIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiGraphWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColChannelVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColChannelIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColChannelWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColFrequencyVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColFrequencyIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColFrequencyWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColChannelWidthVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColChannelWidthIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColChannelWidthWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColBandVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColBandIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColBandWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColSecurityVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColSecurityIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColSecurityWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColVendorVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColVendorIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColVendorWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColTypeVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColTypeIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColTypeWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColPhyTypesVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColPhyTypesIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColPhyTypesWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiLevelVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiLevelIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiLevelWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiPercentageVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiPercentageIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiPercentageWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiAverageVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiAverageIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiAverageWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiMaxVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiMaxIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiMaxWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiMinVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiMinIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiMinWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColTimeVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// This is the last entry of the repair list, so it loses every conflict and never keeps a
        /// contested index.
        /// </summary>
        public int ColTimeIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColTimeWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// The record column widths have no visibility or index setting and are not part of the
        /// index repair.
        /// </summary>
        public DataGridLength ColRecordTimeWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRecordRssiWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRecordChannelWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRecordSecurityWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRecordPhyTypesWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// The interval settings are stored and returned as enum values, with no conversion in this
        /// class.
        /// </summary>
        public InspectorPeriodicScanIntervalType InspectorPeriodicScanIntervalTypeCurrent
        {
            get { return GetPropertyValue<InspectorPeriodicScanIntervalType>(); }
            set { SetPropertyValue(value); }
        }

        public InspectorAccessPointRemovingIntervalType InspectorAccessPointRemovingIntervalTypeCurrent
        {
            get { return GetPropertyValue<InspectorAccessPointRemovingIntervalType>(); }
            set { SetPropertyValue(value); }
        }

        public InspectorRecordRemovingIntervalType InspectorRecordRemovingIntervalTypeCurrent
        {
            get { return GetPropertyValue<InspectorRecordRemovingIntervalType>(); }
            set { SetPropertyValue(value); }
        }

        public InspectorRssiGraphsIntervalType InspectorRssiGraphsIntervalTypeCurrent
        {
            get { return GetPropertyValue<InspectorRssiGraphsIntervalType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsRssiGraphsAutoscrollEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsBand2GraphsInactiveNetworksVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsBand5GraphsInactiveNetworksVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsBand6GraphsInactiveNetworksVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// The checked and pinned network lists follow the same reference-equality rule as the
        /// other StringCollection settings.
        /// </summary>
        public StringCollection CheckedNetworks
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public StringCollection PinnedNetworks
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsSidePanelVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsInfoPanelVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public SortingRule<ExplorerElementSortingType> ExplorerElementSortingRuleCurrent
        {
            get { return GetPropertyValue<SortingRule<ExplorerElementSortingType>>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsMetric
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapGradientType HeatmapGradientTypeCurrent
        {
            get { return GetPropertyValue<HeatmapGradientType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsMapVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public AccessPointMarkerType AccessPointMarkerTypeCurrent
        {
            get { return GetPropertyValue<AccessPointMarkerType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsAccessPointMarkerTitleVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsTriangulationVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsIsolinesVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Min and Max values are stored independently, and nothing here keeps a Min at or below
        /// its Max. Writing both inside one BeginTransaction/Commit block saves them together.
        /// </summary>
        public double HeatmapRssiMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapRssiMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapNoiseMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapNoiseMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapSnrMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapSnrMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapSirMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapSirMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapSecondaryRssiMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapSecondaryRssiMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// These three heatmap settings have a Min only, with no Max counterpart.
        /// </summary>
        public double HeatmapAccessPointQuantityMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapBandMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapPhyMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapDownloadMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapDownloadMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapUploadMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapUploadMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapTransmitMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapTransmitMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapIperfTcpDownloadMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapIperfTcpDownloadMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapIperfTcpUploadMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapIperfTcpUploadMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapIperfUdpDownloadMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapIperfUdpDownloadMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapIperfUdpUploadMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapIperfUdpUploadMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapIperfUdpJitterMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapIperfUdpJitterMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Critical and Acceptable thresholds are separate doubles, and no ordering between them is
        /// enforced here.
        /// </summary>
        public double HeatmapLowSnrCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapLowSnrAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapLowRssiCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapLowRssiAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapHighNoiseCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapHighNoiseAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapLowSirCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapLowSirAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapLowSecondaryRssiCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapLowSecondaryRssiAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapLowDownloadCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapLowDownloadAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapLowUploadCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double HeatmapLowUploadAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// A plain stored flag; this class neither reads it nor resets other heatmap settings when
        /// it changes.
        /// </summary>
        public bool HeatmapResetSettingsFlag
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Export settings come in triples per metric: a Checked flag plus two Requested flags for
        /// per access point and per frequency band output. Each is an independent bool, and turning
        /// Checked off does not clear the other two here.
        /// </summary>
        public bool IsExportRssiChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportRssiPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportRssiPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportNoiseChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportNoisePerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportNoisePerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSnrChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSnrPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSnrPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSirChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSirPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSirPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSecondaryRssiChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSecondaryRssiPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSecondaryRssiPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportAccessPointQuantityChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportAccessPointQuantityPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportAccessPointQuantityPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportBandChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportBandPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportBandPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportPhyChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportPhyPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportPhyPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportDownloadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportDownloadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportDownloadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportUploadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportUploadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportUploadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportTransmitChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportTransmitPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportTransmitPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfTcpDownloadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfTcpDownloadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfTcpDownloadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfTcpUploadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfTcpUploadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfTcpUploadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpDownloadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpDownloadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpDownloadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpUploadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpUploadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpUploadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpJitterChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpJitterPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpJitterPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSnrChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSnrPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSnrPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowRssiChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowRssiPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowRssiPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportHighNoiseChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportHighNoisePerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportHighNoisePerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSirChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSirPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSirPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSecondaryRssiChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSecondaryRssiPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSecondaryRssiPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowDownloadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowDownloadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowDownloadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowUploadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowUploadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowUploadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsOpeningReportRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Hint flags are independent bools, one per hint. Each change saves on its own when no
        /// transaction is open.
        /// </summary>
        public bool HintZones
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintNetworks
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintRssiSurvey
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintRssiPredictive
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintNoise
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintSnr
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintSirSurvey
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintSirPredictive
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintSecondaryRssi
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintAccessPointQuantity
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintBand
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintPhy
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintDownload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintUpload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintTransmit
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintIperfTcpDownload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintIperfTcpUpload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintIperfUdpDownload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintIperfUdpUpload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintIperfUdpJitter
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintLowSnr
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintLowRssi
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintHighNoise
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintLowSir
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintLowSecondaryRssi
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintLowDownload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintLowUpload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintNoSelection
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintScanNetworks
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintAddRouters
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsSampleProjectNotificationEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Survey and predictive visualization use the same enum type under separate keys, so
        /// changing one leaves the other as it is.
        /// </summary>
        public VisualizationType SurveyVisualizationTypeCurrent
        {
            get { return GetPropertyValue<VisualizationType>(); }
            set { SetPropertyValue(value); }
        }

        public SurveyDataPointMarkerType SurveyDataPointMarkerTypeCurrent
        {
            get { return GetPropertyValue<SurveyDataPointMarkerType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsPathVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsUnmeasuredRegionVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsInterpolatedRegionVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public double AccessPointDetectionProximity
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsSoundsEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// The count is stored as given; zero or negative values are not rejected here.
        /// </summary>
        public int ScanSampleCount
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// TimeSpan is a value type: a null stored value reads back as TimeSpan.Zero, and an equal
        /// span skips the write.
        /// </summary>
        public TimeSpan ActiveScanDelay
        {
            get { return GetPropertyValue<TimeSpan>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHttpsTestsEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Uri compares by value through its own Equals, so assigning an equal address does not
        /// save. A null stored value reads back as null.
        /// </summary>
        public Uri HttpsDownloadTestUri
        {
            get { return GetPropertyValue<Uri>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Package sizes are plain ints, with no unit or range applied in this class.
        /// </summary>
        public int HttpsDownloadTestPackageSize
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public Uri HttpsUploadTestUri
        {
            get { return GetPropertyValue<Uri>(); }
            set { SetPropertyValue(value); }
        }

        public int HttpsUploadTestPackageSize
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsIperfTcpTestsEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsIperfUdpTestsEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// The speed limit is stored whatever UseIperfTcpSpeedForIperfUdpTests holds; this class
        /// does not combine the two.
        /// </summary>
        public int IperfUdpTestsSpeedLimit
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public bool UseIperfTcpSpeedForIperfUdpTests
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public string IperfHost
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// The stored object must be a boxed ushort for the unboxing cast to succeed. Any other
        /// numeric type ends in RuntimeException.
        /// </summary>
        public ushort IperfPort
        {
            get { return GetPropertyValue<ushort>(); }
            set { SetPropertyValue(value); }
        }

        public TimeSpan IperfTestDuration
        {
            get { return GetPropertyValue<TimeSpan>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Each Enabled flag and its value are separate settings, and the value is kept even while
        /// its flag is false.
        /// </summary>
        public bool IsIperfWindowSizeEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int IperfWindowSize
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsIperfParallelStreamCountEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int IperfParallelStreamCount
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportingOnlyMeasuredRegionRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Project file paths are stored as plain strings, and nothing here checks that the file
        /// exists. The survey and predictive paths use separate keys.
        /// </summary>
        public string AutoSaveCurrentProjectFilePathSurvey
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsLegacyRecentProjectsDetected
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public VisualizationType PredictiveVisualizationTypeCurrent
        {
            get { return GetPropertyValue<VisualizationType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsWallsVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public double WallThickness
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Materials are stored as ints next to the custom absorption and reflection doubles, with
        /// no link between them enforced here.
        /// </summary>
        public int WallMaterial
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public double WallCustomMaterialAbsorption
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double WallCustomMaterialReflection
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Colors are stored as strings with no format check in this class.
        /// </summary>
        public string WallColor
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public double WindowThickness
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public int WindowMaterial
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public double WindowCustomMaterialAbsorption
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double WindowCustomMaterialReflection
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public string WindowColor
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public double DoorThickness
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public int DoorMaterial
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public double DoorCustomMaterialAbsorption
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double DoorCustomMaterialReflection
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public string DoorColor
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public double ShelfThickness
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public int ShelfMaterial
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public double ShelfCustomMaterialAbsorption
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double ShelfCustomMaterialReflection
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public string ShelfColor
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Recent and pinned lists are StringCollections compared by reference in the setter, like
        /// the other collection settings.
        /// </summary>
        public StringCollection RecentRouterModels
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public StringCollection PinnedRouterModels
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public StringCollection RecentRouterPresets
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public StringCollection PinnedRouterPresets
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public StringCollection RecentRouterAntennas
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public double RouterHeight
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public string AutoSaveCurrentProjectFilePathPredictive
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsDrawStraightWallWithoutShift
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsProjectLayoutChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsNetworksLayoutChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsNoWallsNotificationEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// This is the last typed setting. Any new one follows the same pattern and needs a
        /// BaseSettings entry with the same name.
        /// </summary>
        public bool ShowAddAccessPointButton
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Gets or sets a setting by its name.
        /// </summary>
        /// <param name="property">Property name.</param>
        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument", Justification = "Obvious")]
        public object this[string property]
        {
            // Passes the name explicitly because CallerMemberName inside an indexer would supply
            // the indexer's member name, not the setting's. A cast to object cannot fail, so only
            // an unknown name makes the getter throw.
            get { return GetPropertyValue<object>(property); }
            // Writes follow the same equality skip and transaction rule as the typed setters.
            set { SetPropertyValue(value, property); }
        }

        #endregion Properties

        #region PropertyChanged event
        /// <summary>
        /// Notifies that property value has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="property">Modified property name.</param>
        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument", Justification = "Obvious")]
        [SuppressMessage("ReSharper", "RedundantNameQualifier", Justification = "Obvious")]
        private void RaisePropertyChangedEvent(string property)
        {
            // Wraps the store's name unchanged, so listeners see the same name as the AppSettings
            // property.
            var args = new PropertyChangedEventArgs(property);
            OnPropertyChanged(args);
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> event and provides argument to it.
        /// </summary>
        /// <param name="args">Property changed arguments.</param>
        private void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged != null)
            {
                try
                {
                    // Handlers are invoked one by one with this instance as sender. The try
                    // surrounds the whole loop, so when a handler throws, the exception is logged
                    // at Error importance and handlers later in the list are not called for that
                    // change.
                    foreach (var sink in PropertyChanged.GetInvocationList())
                    {
                        ((PropertyChangedEventHandler)sink).Invoke(this, args);
                    }
                }
                catch (Exception exc)
                {
                    Root.Default.Debug.Log(ImportanceType.Error, exc);
                }
            }
        }

        /// <summary>
        /// Only events whose sender is a BaseSettings are forwarded. The name passes through
        /// unchanged, which works because each property's name is its setting key.
        /// </summary>
        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is Properties.BaseSettings)
                RaisePropertyChangedEvent(args.PropertyName);
        }
        #endregion PropertyChanged event
    }
}
