/*
 * Wraps one Antenna as an entry of an antenna list view. It exposes the antenna's pattern data,
 * gain and group label, plus commands to select, delete, rename and export it. The constructor
 * subscribes to the antenna's property and holder events, and Dispose unsubscribes them. Every
 * command checks the disposed flag, so the entry does nothing once disposed. The count of distinct
 * holder parents gates the commands: delete and rename need a project-group antenna with a count
 * of zero, while export needs only the project group. Renaming keeps the recent-antennas setting
 * and the prototype's change mark in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using BaseFramework;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.PredictiveConfiguration;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    public class PredictiveRouterAntennaModelViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Set once by Dispose; each command tests it before acting.
        /// </summary>
        private bool                                     m_IsDisposed;
        private readonly Antenna                         m_Data;
        private readonly PredictiveRouterAntennaListViewModel m_Parent;
        /// <summary>
        /// Starts as Default; it drives GroupName and which commands are available.
        /// </summary>
        private GroupAntennasType                        m_GroupType;
        /// <summary>
        /// Number of distinct parents among the antenna's holders, recomputed by
        /// UpdateAccessPointCount.
        /// </summary>
        private int                                      m_AccessPointCount;

        #region dynamic

        #region Properties & Indexers

        public Antenna Data
        {
            get { return m_Data; }
        }

        public PredictiveRouterAntennaListViewModel Parent
        {
            get { return m_Parent; }
        }

        public double[] VerticalAntennaData
        {
            get { return m_Data.Vertical; }
        }

        public double[] HorizontalAntennaData
        {
            get { return m_Data.Horizontal; }
        }

        public double MinPolarValue
        {
            get { return m_Data.MinPolarValue; }
        }

        public GroupAntennasType GroupType
        {
            get { return m_GroupType; }
            set
            {
                // GroupName is derived from the group type, so both notifications are raised
                // together.
                if (m_GroupType != value)
                {
                    m_GroupType = value;
                    RaisePropertyChangedEvent("GroupType");
                    RaisePropertyChangedEvent("GroupName");
                }
            }
        }

        public string GroupName
        {
            get
            {
                switch (m_GroupType)
                {
                    case GroupAntennasType.Default:
                        return Doc.Predictive_DefaultAntennasGroupName;
                    case GroupAntennasType.Project:
                        return Doc.Predictive_ImportedAntennasGroupName;
                    // Any other group type yields an empty label.
                    default:
                        return string.Empty;
                }
            }
        }

        public int DirectionType
        {
            get { return m_Data.DirectionType; }
        }

        public string FullName
        {
            get { return m_Data?.FullName; }
        }

        public int RecentNumber
        {
            // Position of this antenna's full name in the recent-antennas setting, or -1 when it
            // is absent.
            get { return AppSettings.Default.RecentRouterAntennas.IndexOf(m_Data?.FullName); }
        }

        public string Gain
        {
            // The gain value and the unit string from resources are joined with one space.
            get { return string.Format("{0} {1}", m_Data.Gain, Doc.Predictive_DBi); }
        }

        public string AccessPointCountText
        {
            get { return string.Format(Doc.Predictive_Label_CountAccessPointUseAntenna, m_AccessPointCount); }
        }

        public bool IsAntennaUsed
        {
            // True as soon as one access point holds the antenna.
            get { return 0 < m_AccessPointCount; }
        }

        public ICommand SelectCommand
        {
            get
            {
                return Cmd.Create(
                  () => {
                          if (!m_IsDisposed)
                          {
                              // The current antenna is set before the parent's next command runs,
                              // so that step works on this entry.
                              m_Parent.AntennaCurrent = this;
                              m_Parent.Parent.NextCommand.Execute(null);
                          }
                      },
                  () => { return !m_IsDisposed; });
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return Cmd.Create(
                  () => {
                          // The action repeats the can-execute test because the conditions can
                          // change between the two calls.
                          if (!m_IsDisposed && (m_GroupType == GroupAntennasType.Project) && (m_AccessPointCount == 0))
                          {
                              // Only an Ok answer removes the antenna from the prototype's
                              // collection; this view model is not disposed here.
                              var result = Root.Default.Router.OpenDgBox(DgBox.GetAntennaRemovingAlertViewModel());
                              if (result == DgBoxButtonResult.Ok)
                              {
                                  m_Parent.Prototype.Antennas.Remove(m_Data);
                              }
                          }
                      },
                  () => { return !m_IsDisposed && (m_GroupType == GroupAntennasType.Project) && (m_AccessPointCount == 0); });
            }
        }

        public ICommand RenameCommand
        {
            get
            {
                return Cmd.Create(
                  () => {
                          if (!m_IsDisposed)
                          {
                              // Maps each vendor to the model names of all other antennas in the
                              // prototype. Leaving this antenna out lets the user keep its current
                              // name without a clash.
                              var illegalAntennasList = m_Parent.Prototype.Antennas.Where(o => (o != m_Data)).GroupBy(o => o.VendorName).ToDictionary(o => o.Key, o => o.Select(a => a.Name).ToList());
                              var dataViewModel = new PredictiveAntennaNameEditorViewModel(m_Data.VendorName, m_Data.Name, illegalAntennasList);

                              if (Root.Default.Router.OpenDialogWindow<LorlaTo.Views.PredictiveAntennaNameEditorWindow>(dataViewModel))
                              {
                                  // Nothing is written when the dialog returns the same vendor and
                                  // model.
                                  if ((m_Data.VendorName != dataViewModel.Vendor) || (m_Data.Name != dataViewModel.Model))
                                  {
                                      // FullName is read before the edits because it follows
                                      // VendorName and Name, and the old value is needed to find
                                      // the recent-list entry.
                                      var recentFullName = m_Data.FullName;

                                      m_Data.VendorName = dataViewModel.Vendor;
                                      m_Data.Name = dataViewModel.Model;

                                      // The recent entry is replaced in place inside a settings
                                      // transaction, so it keeps its position; if there is no
                                      // entry, the settings are not touched.
                                      var indexRecent = AppSettings.Default.RecentRouterAntennas.IndexOf(recentFullName);
                                      if (indexRecent != -1)
                                      {
                                          AppSettings.Default.BeginTransaction();
                                          AppSettings.Default.RecentRouterAntennas[indexRecent] = m_Data.FullName;
                                          AppSettings.Default.Commit();
                                      }

                                      // The prototype is marked as changed, with a UTC timestamp,
                                      // only when a rename actually happened.
                                      m_Parent.Prototype.MarkAsChanged(DateTime.UtcNow);
                                  }
                              }
                          }
                      },
                  () => { return !m_IsDisposed && (m_GroupType == GroupAntennasType.Project) && (m_AccessPointCount == 0); });
            }
        }

        public ICommand ExportCommand
        {
            get
            {
                return Cmd.Create(
                  () => {
                          if (!m_IsDisposed)
                          {
                              // Encodes the antenna as a one-element collection and writes it as
                              // UTF-8 bytes. A failure is logged and reported by returning false
                              // instead of throwing, so the wait window always gets a result.
                              Func<string, bool> exporter = filepath => {
                                  try
                                  {
                                      var data = AntennaFormatter.EncodeMany(new[] { m_Data });
                                      var bin = Encoding.UTF8.GetBytes(data);
                                      File.WriteAllBytes(filepath, bin);

                                      return true;
                                  }
                                  catch (Exception ex)
                                  {
                                      Root.Default.Debug.Log(ImportanceType.Debug, ex, "An error occurred while saving an antenna to file.");
                                      return false;
                                  }
                              };

                              // The save dialog proposes the full name, passed through
                              // Utils.GetSafeFileName, with a .json extension; cancelling it skips
                              // the export.
                              if ((m_Data != null)
                                  && Root.Default.Router.OpenFileSavingBrowserDialog(
                                                                                    Utils.GetSafeFileName(m_Data.FullName) + ".json",
                                                                                    new DgFilter(Doc.FileFilter_Antenna, "*.json"),
                                                                                    out var path))
                              {
                                  // The exporter runs behind a wait window, with the chosen path
                                  // as its argument.
                                  var result = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default, string.Format(Doc.Wait_Text_SavingAntenna, Path.GetFileNameWithoutExtension(path)), string.Empty, true, null, exporter, path);
                                  // An error box appears, unless the user cancelled, when the
                                  // operation failed or returned anything but true. For example, a
                                  // write exception makes the exporter return false, which shows
                                  // the box.
                                  if (!result.IsOperationCancelled && (result.IsOperationFailed || !((result.Result is bool) && (bool)result.Result)))
                                  {
                                      Root.Default.Router.OpenDgBox(DgBox.GetAntennaSaveErrorViewModel());
                                  }
                              }
                          }
                      },
                  () => { return !m_IsDisposed && (m_GroupType == GroupAntennasType.Project); });
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Both arguments must be non-null, otherwise ParameterException is thrown. Because the
        /// entry subscribes to the antenna's events, it must be disposed to detach from them.
        /// </summary>
        public PredictiveRouterAntennaModelViewModel(PredictiveRouterAntennaListViewModel parent, Antenna model)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }
            if (model == null)
            {
                throw new ParameterException("model", model);
            }

            m_IsDisposed = false;

            m_Data = model;
            m_Parent = parent;
            m_GroupType = GroupAntennasType.Default;
            m_AccessPointCount = 0;

            m_Data.PropertyChanged += Data_PropertyChanged;
            m_Data.Holders.Changed += Holders_Changed;
            // Computes the first count so the text and command availability are correct before any
            // holder change.
            UpdateAccessPointCount();
        }

        public void Dispose()
        {
            // Calls after the first do nothing; the two handlers added by the constructor are
            // removed.
            if (!m_IsDisposed)
            {
                m_Data.Holders.Changed -= Holders_Changed;
                m_Data.PropertyChanged -= Data_PropertyChanged;

                m_IsDisposed = true;
            }
        }

        #region [Private] Methods

        #region Event Handler's

        private void UpdateAccessPointCount()
        {
            // Holders are reduced to distinct parents, so a parent holding the antenna several
            // times counts once: holders with parents A, A and B give 2.
            m_AccessPointCount = m_Data.Holders.Select(o => o.Parent).Distinct().Count();
            RaisePropertyChangedEvent("AccessPointCountText");
            RaisePropertyChangedEvent("IsAntennaUsed");
            // Command availability is re-queried because delete, rename and export depend on the
            // count.
            Cmd.RaiseCanExecuteChangedEvent();
        }

        private void Data_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                // FullName depends on Name and VendorName, so a change to either re-raises it;
                // other properties are ignored.
                case "Name":
                case "VendorName":
                    RaisePropertyChangedEvent("FullName");
                    break;
                default:
                    break;
            }
        }

        private void Holders_Changed(object sender, NotifyingCollectionChangedEventArgs<int, RouterBand> args)
        {
            // Any change to the holder collection triggers a recount; the event details are not
            // inspected.
            UpdateAccessPointCount();
        }

        #endregion

        #endregion
    }
}
