namespace LorlaTo.ViewModels
{
    /// <summary> The Survey visualization parameters view model. </summary>
    public class SurveyVisualizationParameters : VisualizationParametersViewModel
    {
        #region Private members fields

        /// <summary> True if this instance has been disposed. </summary>
        private bool               m_IsDisposed;

        /// <summary> The parent view model. </summary>
        private readonly SnapshotViewModel      m_Parent;

        /// <summary> The visualizations. </summary>
        private readonly System.Collections.Generic.Dictionary<LorlaTo.Core.Data.VisualizationType, bool>      m_Visualizations;

        /// <summary> The access point detection proximity editor. </summary>
        private readonly AppParameterValueEditor          m_AccessPointDetectionProximityEditor;

        /// <summary> The parameter value editors. </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<AppParameterValueEditor>     m_ParameterValueEditors;

        #endregion

        #region Public members

        /// <summary> The parent view model </summary>
        /// <value> The parent. </value>
        public SnapshotViewModel Parent
        {
            get { return m_Parent; }
        }

        /// <summary> The type of the visualization type current. </summary>
        public LorlaTo.Core.Data.VisualizationType VisualizationTypeCurrent {
            get {
                return LorlaTo.AppSettings.Default.SurveyVisualizationTypeCurrent;
            }
            set {
                // Enum.IsDefined rejects cast integers that have no named member, so a binding can
                // never store an undefined visualization type.
                if ( ! System.Enum.IsDefined ( typeof ( LorlaTo.Core.Data.VisualizationType ), value ) )
                    throw new BaseFramework.Core.Exceptions.PropertyAssignmentException ( value, "VisualizationTypeCurrent" );

                // If the value is unchanged, the licence check is skipped, so no prompt is shown
                // for a no-op assignment.
                if ( LorlaTo.AppSettings.Default.SurveyVisualizationTypeCurrent != value )
                    if ( IsVisualizationTypeResolved ( value, true ) )
                    {
                        // Analytics is recorded only for sample projects, and only after the
                        // licence check has passed. A refused selection is therefore never
                        // counted.
                        if ( m_Parent.Prototype.Parent.Parent.IsSample )
                            LorlaTo.Root.Default.Analytics.HeatmapSelect ( value );

                        // Assigning the setting is what drives the UI. AppSettings_PropertyChanged
                        // then rebuilds the editors and raises the dependent properties.
                        LorlaTo.AppSettings.Default.SurveyVisualizationTypeCurrent = value;
                    }
            }
        }

        /// <summary> The textual value derived from the current wireless or coverage visualization type. </summary>
        ///
        /// <value> The value. </value>
        public string   VisualizationTypeValue
        {
            get
            {
                return VisualizationTypeUtils.Format ( LorlaTo.AppSettings.Default.SurveyVisualizationTypeCurrent );
            }
        }

        /// <summary> The choose visualization command. </summary>
        ///
        /// <value> The choose visualization command. </value>
        public System.Windows.Input.ICommand    ChooseVisualizationCommand  => BaseFramework.ViewModels.Cmd.Create < LorlaTo.Core.Data.VisualizationType > ( type => { }, type =>
                                                                                    {
                                                                                        bool    m;
                                                                                        // The non-short-circuit | evaluates both sides, and
                                                                                        // m is already set by TryGetValue. A type missing
                                                                                        // from m_Visualizations is enabled, while a listed
                                                                                        // type is enabled only when its flag is true.
                                                                                        return ! m_Visualizations.TryGetValue ( type, out m ) | m;
                                                                                    } );

        /// <summary> Gets the visualizations. </summary>
        ///
        /// <value> The visualizations. </value>
        public System.Collections.Generic.Dictionary<LorlaTo.Core.Data.VisualizationType, bool> Visualizations => m_Visualizations;

        /// <summary> The type of the  heatmap gradient current. </summary>
        public HeatmapGradientType HeatmapGradientTypeCurrent {
            get {
                return LorlaTo.AppSettings.Default.HeatmapGradientTypeCurrent;
            }
            set {
                if ( ! System.Enum.IsDefined ( typeof ( HeatmapGradientType ), value ) )
                    throw new BaseFramework.Core.Exceptions.PropertyAssignmentException ( value, "HeatmapGradientTypeCurrent" );

                LorlaTo.AppSettings.Default.HeatmapGradientTypeCurrent = value;
            }
        }

        /// <summary> we can change heatmap gradient type current. </summary>
        public bool CanChangeHeatmapGradientTypeCurrent {
            get {
                // This value is derived only from the visualization type. It is not checked in the
                // HeatmapGradientTypeCurrent setter, so the gradient can still be assigned while
                // this is false.
                return LorlaTo.Core.Data.VisualizationTypeHelpers.IsVisualizationTypeForRangeVisualizationGradient ( LorlaTo.AppSettings.Default.SurveyVisualizationTypeCurrent );
            }
        }

        /// <summary> Gets the access point detection proximity editor. </summary>
        ///
        /// <value> The access point detection proximity editor. </value>
        public AppParameterValueEditor AccessPointDetectionProximityEditor => m_AccessPointDetectionProximityEditor;

        /// <summary> Gets the parameter value editors. </summary>
        ///
        /// <value> The parameter value editors. </value>
        public System.Collections.ObjectModel.ReadOnlyObservableCollection<AppParameterValueEditor> ParameterValueEditors => new System.Collections.ObjectModel.ReadOnlyObservableCollection<AppParameterValueEditor>(m_ParameterValueEditors);

        /// <summary> Is the map layout visible. This affects the layout of the survey. </summary>
        public bool IsMapVisible
        {
            get { return LorlaTo.AppSettings.Default.IsMapVisible; }
            set { LorlaTo.AppSettings.Default.IsMapVisible = value; }
        }

        /// <summary> Is the survey path visible. This affects the survey's view only. </summary>
        public bool IsPathVisible
        {
            get { return LorlaTo.AppSettings.Default.IsPathVisible; }
            set { LorlaTo.AppSettings.Default.IsPathVisible = value; }
        }

        /// <summary> The type of the  data point marker current. </summary>
        public SurveyDataPointMarkerType DataPointMarkerTypeCurrent {
            get {
                return LorlaTo.AppSettings.Default.SurveyDataPointMarkerTypeCurrent;
            }
            set {
                if ( ! System.Enum.IsDefined ( typeof ( SurveyDataPointMarkerType ), value ) )
                    throw new BaseFramework.Core.Exceptions.PropertyAssignmentException ( value, "DataPointMarkerTypeCurrent" );

                // When the licence check refuses, the setter silently keeps the old marker type. A
                // two-way binding may show a stale value until the next change notification.
                if ( LorlaTo.AppSettings.Default.SurveyDataPointMarkerTypeCurrent != value )
                    if ( IsDataPointMarkerTypeResolved ( value, true ) )
                        LorlaTo.AppSettings.Default.SurveyDataPointMarkerTypeCurrent = value;
            }
        }

        /// <summary> Is the survey's unmeasured visible. This affects the survey's view only. </summary>
        public bool IsUnmeasuredRegionVisible
        {
            get { return LorlaTo.AppSettings.Default.IsUnmeasuredRegionVisible; }
            set { LorlaTo.AppSettings.Default.IsUnmeasuredRegionVisible = value; }
        }

        /// <summary> Is the survey's interpolated visible. This affects the survey's view only. </summary>
        public bool IsInterpolatedRegionVisible
        {
            get { return LorlaTo.AppSettings.Default.IsInterpolatedRegionVisible; }
            set { LorlaTo.AppSettings.Default.IsInterpolatedRegionVisible = value; }
        }

        /// <summary> The type of the  access point marker current. </summary>
        public AccessPointMarkerType AccessPointMarkerTypeCurrent {
            get {
                return LorlaTo.AppSettings.Default.AccessPointMarkerTypeCurrent;
            }
            set {
                if ( ! System.Enum.IsDefined ( typeof ( AccessPointMarkerType ), value ) )
                    throw new BaseFramework.Core.Exceptions.PropertyAssignmentException ( value, "AccessPointMarkerTypeCurrent" );

                LorlaTo.AppSettings.Default.AccessPointMarkerTypeCurrent = value;
            }
        }

        /// <summary> Is the wireless access point's marker title visible. This affects the survey's view only. </summary>
        public bool IsAccessPointMarkerTitleVisible
        {
            get { return LorlaTo.AppSettings.Default.IsAccessPointMarkerTitleVisible; }
            set { LorlaTo.AppSettings.Default.IsAccessPointMarkerTitleVisible = value; }
        }

        /// <summary> Reset to defaults command. </summary>
        ///
        /// <value> The reset command. </value>
        public System.Windows.Input.ICommand    ResetCommand    => BaseFramework.ViewModels.Cmd.Create ( () =>
                                                                                    {
                                                                                        // The reset runs inside one settings transaction.
                                                                                        // Commit must come last, or a partial reset could be
                                                                                        // applied.
                                                                                        LorlaTo.AppSettings.Default.BeginTransaction ();
                                                                                        // The flag is raised before any value changes so
                                                                                        // that listeners can tell the reset's changes apart
                                                                                        // from user edits. It must be lowered again before
                                                                                        // Commit.
                                                                                        LorlaTo.AppSettings.Default.HeatmapResetSettingsFlag = true;
                                                                                        // Zero is used as the gradient default here, so
                                                                                        // HeatmapGradientType needs a defined member with
                                                                                        // the value 0.
                                                                                        LorlaTo.AppSettings.Default.HeatmapGradientTypeCurrent = 0;
                                                                                        // Only the gradient and the parameter editors are
                                                                                        // reset here. The visualization type, the markers
                                                                                        // and the visibility flags keep their current
                                                                                        // values.
                                                                                        AppParameterValueEditors.ResetParameterValues ();
                                                                                        LorlaTo.AppSettings.Default.HeatmapResetSettingsFlag = false;
                                                                                        LorlaTo.AppSettings.Default.Commit ();
                                                                                    } );

        #endregion

        #region Constructors

        /// <summary> Constructor. </summary>
        ///
        /// <param name="parent"> The parent view model. </param>
        public SurveyVisualizationParameters ( SnapshotViewModel parent ) :
            base ( LorlaTo.Core.Data.AppearanceType.Survey )
        {
            if ( parent == null )
                throw new BaseFramework.Core.Exceptions.ParameterException ( "parent", parent );

            m_IsDisposed = false;

            m_Parent = parent;

            m_Visualizations = new System.Collections.Generic.Dictionary < LorlaTo.Core.Data.VisualizationType, bool > ();

            m_AccessPointDetectionProximityEditor = AppParameterValueEditors.GetAccessPointDetectionProximityEditor ();

            m_ParameterValueEditors = new System.Collections.ObjectModel.ObservableCollection<AppParameterValueEditor> ();

            // Both subscriptions target static, long-lived sources. Dispose must remove them, or
            // this instance stays reachable after its snapshot closes.
            LorlaTo.SurveyConfiguration.ProjectManagement.PropertyChanged += ProjectManagement_PropertyChanged;

            LorlaTo.AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

            // This is called after subscribing, so the editor list starts out matching the stored
            // visualization type.
            UpdateParameterValueEditors ();
        }

        #endregion

        #region Protected methods

        /// <summary> Releases the resources used by this object. </summary>
        public override void Dispose ()
        {
            // The guard keeps repeated Dispose calls from unsubscribing twice, while base.Dispose
            // still runs on every call.
            if ( ! m_IsDisposed )
            {
                LorlaTo.AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
                LorlaTo.SurveyConfiguration.ProjectManagement.PropertyChanged -= ProjectManagement_PropertyChanged;

                m_IsDisposed = true;
            }

            base.Dispose ();
        }

        #endregion

        #region Private members methods

        /// <summary> Updates the parameter value editors. </summary>
        private void UpdateParameterValueEditors ()
        {
            // Clearing and refilling the same collection keeps existing bindings to
            // m_ParameterValueEditors valid. Each read of ParameterValueEditors wraps it in a new
            // read-only view.
            m_ParameterValueEditors.Clear ();

            foreach ( var item in AppParameterValueEditors.GetParameterValueEditorsForVisualization ( LorlaTo.AppSettings.Default.SurveyVisualizationTypeCurrent ) )
                m_ParameterValueEditors.Add ( item );
        }

        /// <summary> Is visualization type resolved. </summary>
        ///
        /// <param name="type">Visualization type</param>
        /// <param name="loud"> True to loud. </param>
        ///
        /// <returns> True if visualization type resolved, false if not. </returns>
        private bool IsVisualizationTypeResolved ( LorlaTo.Core.Data.VisualizationType type, bool loud )
        {
            // When no project is open, every type is accepted, because the licence check needs
            // project.IsSample.
            var project = LorlaTo.SurveyConfiguration.ProjectManagement.ProjectCurrent;

            // None is always allowed, which makes it the fallback that
            // ProjectManagement_PropertyChanged can assign without a prompt.
            return
                project == null ||
                type == LorlaTo.Core.Data.VisualizationType.None ||
                LorlaTo.Root.Default.Features.VisualizationView ( loud, LorlaTo.Core.Data.AppearanceType.Survey, project.IsSample, type );
        }

        /// <summary> Is data point marker type resolved. </summary>
        ///
        /// <param name="type">Data point marker type</param>
        /// <param name="loud">              True to loud. </param>
        ///
        /// <returns> True if data point marker type resolved, false if not. </returns>
        private bool IsDataPointMarkerTypeResolved ( SurveyDataPointMarkerType type, bool loud )
        {
            var project = LorlaTo.SurveyConfiguration.ProjectManagement.ProjectCurrent;

            // Only DataPointDetails is licence gated. Every other marker type passes without a
            // feature check.
            return
                project == null ||
                type != SurveyDataPointMarkerType.DataPointDetails ||
                LorlaTo.Root.Default.Features.DataPointDetailsView ( loud, project.IsSample );
        }

        /// <summary> Event handler. Called by ProjectManagement for property changed events. </summary>
        ///
        /// <param name="sender">  Source of the event. </param>
        /// <param name="args"> Property changed event information. </param>
        private void ProjectManagement_PropertyChanged ( object sender, BaseFramework.Core.Modeling.NotifyingPropertyChangedEventArgs args )
        {
            // Only a change of the current project re-validates the stored choices. A change in
            // licence alone is not handled here.
            if ( sender is LorlaTo.Core.Data.Survey.ProjectManagement &&
                 args.PropertyName == "ProjectCurrent" )
            {
                // loud is false here so that switching projects never prompts. Types that are no
                // longer allowed fall back to None and MeasuredData.
                if ( ! IsVisualizationTypeResolved ( LorlaTo.AppSettings.Default.SurveyVisualizationTypeCurrent, false ) )
                    LorlaTo.AppSettings.Default.SurveyVisualizationTypeCurrent = LorlaTo.Core.Data.VisualizationType.None;

                // This writes to AppSettings directly and bypasses the property setters, so the
                // fallback needs no licence check and raises no analytics event.
                if ( ! IsDataPointMarkerTypeResolved ( LorlaTo.AppSettings.Default.SurveyDataPointMarkerTypeCurrent, false ) )
                    LorlaTo.AppSettings.Default.SurveyDataPointMarkerTypeCurrent = SurveyDataPointMarkerType.MeasuredData;
            }
        }

        /// <summary> Event handler. Called by AppSettings for property changed events. </summary>
        private void AppSettings_PropertyChanged ( object sender, System.ComponentModel.PropertyChangedEventArgs args )
        {
            if ( sender is LorlaTo.AppSettings )
                switch ( args.PropertyName )
                {
                    // The settings name differs from the view model property name. The mapping
                    // here must be kept whenever either one is renamed.
                    case "SurveyVisualizationTypeCurrent":

                        // The editors are rebuilt before the notifications are raised, so bound
                        // views already see the new editor set when they re-read.
                        UpdateParameterValueEditors ();

                        RaisePropertyChangedEvent ( "VisualizationTypeCurrent" );
                        RaisePropertyChangedEvent ( "VisualizationTypeValue" );
                        // The gradient's availability depends on the visualization type, so it is
                        // raised here and not under HeatmapGradientTypeCurrent.
                        RaisePropertyChangedEvent ( "CanChangeHeatmapGradientTypeCurrent" );

                        break;

                    case "HeatmapGradientTypeCurrent":

                        RaisePropertyChangedEvent ( "HeatmapGradientTypeCurrent" );

                        break;

                    case "IsMapVisible":

                        RaisePropertyChangedEvent ( "IsMapVisible" );

                        break;

                    case "IsPathVisible":

                        RaisePropertyChangedEvent ( "IsPathVisible" );

                        break;

                    // This is another renamed pair: the SurveyDataPointMarkerTypeCurrent setting
                    // surfaces as DataPointMarkerTypeCurrent.
                    case "SurveyDataPointMarkerTypeCurrent":

                        RaisePropertyChangedEvent ( "DataPointMarkerTypeCurrent" );

                        break;

                    case "IsUnmeasuredRegionVisible":

                        RaisePropertyChangedEvent ( "IsUnmeasuredRegionVisible" );

                        break;

                    case "IsInterpolatedRegionVisible":

                        RaisePropertyChangedEvent ( "IsInterpolatedRegionVisible" );

                        break;

                    case "AccessPointMarkerTypeCurrent":

                        RaisePropertyChangedEvent ( "AccessPointMarkerTypeCurrent" );

                        break;

                    case "IsAccessPointMarkerTitleVisible":

                        RaisePropertyChangedEvent ( "IsAccessPointMarkerTitleVisible" );

                        break;

                    default:

                        break;
                }
        }

        #endregion
    }
}
