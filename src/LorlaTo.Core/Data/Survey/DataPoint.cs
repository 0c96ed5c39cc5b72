using LorlaTo.Core.Scan;
using LorlaTo.Base.Helpers;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;

using LorlaTo.Core.Heatmaps.Shapes;

using System;

namespace LorlaTo.Core.Data.Survey
{
    /// <summary>
    /// Represents a single data point of measurement for a survey route.
    /// </summary>
    public class DataPoint : BaseFramework.Modeling.Notifying, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Not readonly because Dispose clears it; every other field is fixed after construction.
        /// </summary>
        private Snapshot m_Parent;
        private readonly int m_Route;
        private readonly Point m_Position;
        private readonly DateTime m_Time;
        private readonly ScanResult m_ScanResult;

        #endregion //Private fields

        #region Properties

        /// <summary>
        /// Gets back reference to <see cref="Survey.Snapshot"/> that owns this data point.
        /// </summary>
        public Snapshot Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Gets zero-based measurement route of the scan point.
        /// </summary>
        public int Route
        {
            get { return m_Route; }
        }

        /// <summary>
        /// Gets actual measurement position.
        /// </summary>
        public Point Position
        {
            get { return m_Position; }
        }

        /// <summary>
        /// Gets the time at which the scan of this data point was performed.
        /// </summary>
        public DateTime Time
        {
            get { return m_Time; }
        }

        /// <summary>
        /// Gets the actual scan result for this data point.
        /// </summary>
        public ScanResult ScanResult
        {
            get { return m_ScanResult; }
        }

        #endregion //Properties

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="DataPoint"/>.
        /// </summary>
        /// <param name="parent">The <see cref="Snapshot"/> hosting this data point.</param>
        /// <param name="route">Zero-based measurement route of the scan point.</param>
        /// <param name="position">Actual measurement position.</param>
        /// <param name="time">The time the point was scanned.</param>
        /// <param name="result">The survey scan result from the data source.</param>
        /// <exception cref="ParameterException">
        /// An invalid <paramref name="parent"/> or <paramref name="route"/> or <paramref name="time"/> or <paramref name="result"/> has been passed as the parameter.
        /// </exception>
        public DataPoint(Snapshot parent, int route, Point position, DateTime time, ScanResult result)
        {
            // Parent is required so every live data point can reach its owning Snapshot.
            if(parent == null)
                throw new ParameterException("parent", parent);

            // Routes are zero-based, so 0 is valid and only negative values are rejected.
            if(route < 0)
                throw new ParameterException("route", route);

            // Time must pass the shared legality check, so DateTime.MinValue-style placeholders
            // used elsewhere cannot end up on a data point.
            if(!Constraints.IsTimeLegal(time))
                throw new ParameterException("time", time);

            if(result == null)
                throw new ParameterException("result", result);

            // Fields are assigned only after all checks pass, so a failed construction leaves no
            // partly filled instance.
            m_Parent = parent;
            m_Route = route;
            m_Position = position;
            m_Time = time;
            m_ScanResult = result;
        }

        /// <summary>
        /// Makes a copy of <see cref="DataPoint"/>.
        /// </summary>
        /// <param name="parent">The <see cref="Snapshot"/> hosting this data point.</param>
        /// <param name="prototype">The prototype to make a copy of.</param>
        /// <exception cref="ParameterException">
        /// An invalid <paramref name="parent"/> or <paramref name="prototype"/> has been passed as a parameter.
        /// </exception>
        public DataPoint(Snapshot parent, DataPoint prototype)
        {
            if(parent == null)
                throw new ParameterException("parent", parent);

            if(prototype == null)
                throw new ParameterException("prototype", prototype);

            // The copy gets the new parent but shares the same ScanResult reference as the
            // prototype; the result is not cloned.
            m_Parent = parent;
            // Route and time are copied without re-validation, relying on the prototype having
            // passed the checks in the primary constructor.
            m_Route = prototype.m_Route;
            m_Position = prototype.m_Position;
            m_Time = prototype.m_Time;
            m_ScanResult = prototype.m_ScanResult;
        }

        #endregion //Constructors

        #region IDisposable

        /// <summary>
        /// Disposes of <see cref="DataPoint"/> instance.
        /// </summary>
        public void Dispose()
        {
            // Only drops the back reference so the Snapshot is no longer reachable from this
            // point; the scan result is left untouched, and Parent reads null afterwards.
            m_Parent = null;
        }

        #endregion //IDisposable

        #region ToString

        /// <summary>
        /// Returns a human-readable preview of <see cref="DataPoint"/> state.
        /// </summary>
        public override string ToString()
        {
            // Preview includes route, position and time but not the scan result.
            return this.GetDebugName()
                .And(m_Route)
                .And(m_Position)
                .And(m_Time);
        }

        #endregion //ToString
    }
}
