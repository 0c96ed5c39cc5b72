using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Models;
using LorlaTo.Resources.Strings;
using LorlaTo.Views.Planning;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// AutoSnapshot view model.
    /// </summary>
    public class AutoSnapshotViewModel : DataErrorInfoViewModel
    {
        private readonly Project m_Project;
        private readonly Snapshot m_Snapshot;
        private string m_Name; //!< \property_value
        private string m_Description; //!< \property_value
        private Router m_Router; //!< \property_value
        private int m_RouterCount; //!< \property_value
        private double m_MinSignal; //!< \property_value

        private readonly List<string> m_IllegalNames;

        #region Public properties

        /// <summary>
        /// Gets or sets snapshot's name.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">Caller tries to assign value that is illegal for this property.</exception>
        public string Name
        {
            get => m_Name;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value);
                }
                if (m_Name != value)
                {
                    m_Name = value;
                    RaisePropertyChangedEvent("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets snapshot's description.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">Caller tries to assign value that is illegal for this property.</exception>
        public string Description
        {
            get => m_Description;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value);
                }
                if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent("Description");
                }
            }
        }


        /// <summary>
        /// Gets or sets snapshot's router.
        /// </summary>
        public Router Router
        {
            get => m_Router;
            private set
            {
                // Assignment is ignored while no router exists; ChangeRouterCommand creates the
                // router field first, so by the time the dialog result is stored this check
                // passes.
                if (m_Router != null)
                {
                    m_Router = value;
                    RaisePropertyChangedEvent("Router");
                    RaisePropertyChangedEvent("RouterName");
                }
            }
        }

        /// <summary>
        /// Gets or sets snapshot's model name.
        /// </summary>
        public string RouterName => m_Router?.Alias ?? Doc.NoRouter;
        #region Commands

        /// <summary>
        /// Gets command that sets a router.
        /// </summary>
        public ICommand ChangeRouterCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    bool isNew;
                    if (m_Router == null)
                    {
                        // A placeholder router with default position and a height of 1 is created
                        // for the dialog to edit when none has been chosen yet; it is discarded
                        // if the dialog is cancelled.
                        m_Router = new Router(m_Snapshot, 1)
                        {
                            Position = Core.Heatmaps.Shapes.Point.Default,
                            Height = 1d
                        };
                        isNew = true;
                    }
                    else
                    {
                        isNew = false;
                    }

                    var vm = new PredictiveRouterManagementViewModel(m_Project, m_Router, isNew, -1);
                    vm.ManagementType = PredictiveRouterManagementType.ModelList;
                    vm.SettingsViewModel.SettingsType = PredictiveRouterSettingsType.AccessPoint;
                    vm.SettingsViewModel.HasChanges = true;
                    if (App.Navigator.Dialog<PredictiveRouterManagementWindow>(vm))
                    {
                        Router = vm.SettingsViewModel.Prototype;
                    }
                    else if (isNew)
                    {
                        m_Router = null;
                    }
                }, CanDo);

                bool CanDo() => true;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the number of routers.
        /// </summary>
        public int RouterCount
        {
            get => m_RouterCount;
            set
            {
                // Clamped to the range 1 to 1000; for example 0 becomes 1 and 5000 becomes 1000.
                value = Math.Max(1, Math.Min(value, 1000));
                if(m_RouterCount != value)
                {
                    m_RouterCount = value;
                    RaisePropertyChangedEvent("RouterCount");
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimal signal dynamic.
        /// </summary>
        public double MinSignal
        {
            get => m_MinSignal;
            set
            {
                // Clamped to the bounds defined for the minimal signal parameter, so values
                // outside them are pulled to the nearest bound.
                value = Math.Max(AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi), Math.Min(value, AccessPointParameters.GetMaxValue(AccessPointParameterType.Rssi)));
                if (m_MinSignal != value)
                {
                    m_MinSignal = value;
                    RaisePropertyChangedEvent("MinSignal");
                }
            }
        }
        #region Commands

        /// <summary>
        /// Gets command that accepts changes, closes dialog with positive result and allows caller to fetch parameters from the view model.
        /// <seealso cref="BaseFramework.ViewModels.Cmd"/>
        /// <seealso cref="ICommand"/>
        /// <seealso cref="BaseFramework.ViewModels.Cmd.Operation"/>
        /// <seealso cref="BaseFramework.ViewModels.Cmd.Condition"/>
        /// </summary>
        public ICommand AcceptCommand => Cmd.Create<Window>((Window window) =>
        {
            // The uniqueness check runs last because it may show an alert and rename the snapshot.
            if (window != null && !HasDataErrors() && CheckProjectNameForUniqueness())
            {
                window.DialogResult = true;
            }
        },
        (Window window) => window != null
            && m_Router != null
            && !HasDataErrors());

        #endregion

        #endregion

        public AutoSnapshotViewModel(Project project, Snapshot snapshot, IEnumerable<string> illegalNames)
        {
            if (project == null)
            {
                throw new ParameterException(nameof(project), project);
            }
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }
            if (illegalNames == null)
            {
                throw new ParameterException(nameof(illegalNames), illegalNames);
            }

            m_Project = project;
            m_Snapshot = snapshot;
            m_Name = snapshot.Name;
            m_Description = string.Empty;
            m_RouterCount = 1;
            // Starts at the lowest allowed minimal signal.
            m_MinSignal = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
            m_IllegalNames = new List<string>(illegalNames);

            RegisterDataErrorInfoProperty("Name");
        }

        #region Overrides of the DataErrorInfoViewModel methods

        /// <summary>
        /// Returns an error string if property has an error.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <returns>Error string or null when there is no error.</returns>
        /// <exception cref="PropertyInvalidException">Caller tries to validate a property that is not in the list returned by the GetProperties method.</exception>
        protected override string OnDataErrorInfoProperty(string name)
        {
            string result = null;
            // Names follow the project name rule; the error lists the characters that rule
            // forbids.
            if ((name == "Name") && !Naming.IsLegal(m_Name, Naming.Rule.Project))
            {
                result = string.Format(Doc.Text_IllegalName, Naming.GetIllegalCharactersInString(Naming.Rule.Project));
            }
            return result;
        }

        #endregion

        private bool CheckProjectNameForUniqueness()
        {
            bool success = true;
            // Names are compared without regard to case, so a name differing only in letter case
            // still counts as taken.
            if (m_IllegalNames.Any(o => string.Equals(o, m_Name, StringComparison.InvariantCultureIgnoreCase)))
            {
                success = false;
                // The user is offered a revised name; accepting it adopts that name and passes the
                // check, otherwise acceptance is refused.
                var revised = Naming.Revise(m_Name, m_IllegalNames, rule: Naming.Rule.Project);
                if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(revised)) == DgBoxButtonResult.OK)
                {
                    Name = revised;
                    success = true;
                }
            }
            return success;
        }
    }
}
