/*
 * Steps through a Delaunay triangulation of a point set so each stage can be watched and resumed
 * by hand. The start command runs DelaunayTriangulation on a background task with UpdateProgress
 * as its callback. Every Steps-th callback copies the current points, edges, borders, current
 * segment, conjugate point and convex envelope into the map tool on the UI thread, scaled by the
 * map scale, and then blocks the worker on m_SyncRoot. Continue or Stop wakes the worker by
 * clearing m_IsPaused and pulsing the same lock. Stop also cancels m_Cts, so the next callback
 * throws and ends the run.
 */
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Controls;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Shapes;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Point = LorlaTo.Core.Heatmaps.Shapes.Point;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// TriangulationStepDebuggerViewModel
    /// </summary>
    public class TriangulationStepDebuggerViewModel : ViewModel
    {
        private readonly Size m_MapSize;
        private readonly double m_MapScale;

        /// <summary>
        /// Copy of the constructor input in its own coordinates; the triangulation runs on these,
        /// and only the values handed to the map tool are multiplied by the scale.
        /// </summary>
        private readonly List<Point> m_Points;

        private readonly MapViewTriangulationStepDebuggerTool m_MapTool;
        /// <summary>
        /// Lock shared by the UI thread and the triangulation worker; it guards m_IsPaused and
        /// carries the Wait/Pulse handshake that pauses and resumes the worker.
        /// </summary>
        private readonly object m_SyncRoot;

        private readonly MapViewBundle m_Bundle;

        /// <summary>
        /// Non-null only while a run is in progress; StartStopCommand uses it to choose between
        /// starting and stopping, and StartStopCommandName follows it.
        /// </summary>
        private CancellationTokenSource m_Cts;

        private bool m_IsPaused;
        /// <summary>
        /// Counts every callback since the last start, not only those that update the view.
        /// </summary>
        private int m_StepCurrent;
        private double m_Steps;

        public MapViewBundle Bundle => m_Bundle;
        public double MapScale => m_MapScale;

        public MapViewTriangulationStepDebuggerTool MapTool => m_MapTool;

        public ICommand StartStopCommand => Cmd.Create(async () =>
        {
            // A run is active, so cancel it and release a paused worker; without the pulse the
            // worker would stay blocked in Monitor.Wait and never reach the cancellation check.
            if (m_Cts != null)
            { m_Cts.Cancel(); lock (m_SyncRoot) { m_IsPaused = false; Cmd.RaiseCanExecuteChangedEvent(); Monitor.Pulse(m_SyncRoot); } }
            else
            {
                m_Cts = new CancellationTokenSource();
                RaisePropertyChangedEvent(nameof(StartStopCommandName));
                try
                {
                    m_MapTool.Reset();
                    m_StepCurrent = 0;
                    RaisePropertyChangedEvent(nameof(StepCurrent));

                    // Awaiting keeps m_Cts set until the triangulation finishes or throws; a Stop
                    // arrives here as an exception, so the catch below also resets the tool after
                    // a stop.
                    await Task.Factory.StartNew(() => new DelaunayTriangulation(m_Points, UpdateProgress));
                }
                catch (Exception x) { App.Debug.Log(BaseFramework.Diagnostics.ImportanceType.Fatal, x); m_MapTool.Reset(); }
                finally { m_Cts = null; RaisePropertyChangedEvent(nameof(StartStopCommandName)); }
            }
        }, null);

        public string StartStopCommandName => m_Cts != null ? "Stop" : "Start";

        /// <summary>
        /// Enabled only while the worker is paused; CanExecuteChanged is raised inside the lock so
        /// the button state changes together with m_IsPaused.
        /// </summary>
        public ICommand ContinueCommand => Cmd.Create(
            () => { lock (m_SyncRoot) { m_IsPaused = false; Cmd.RaiseCanExecuteChangedEvent(); Monitor.Pulse(m_SyncRoot); } },
            () => m_IsPaused);
        public string ContinueCommandName => "Continue";

        public int StepCurrent => m_StepCurrent;

        public double Steps
        {
            get => m_Steps;
            // Clamps to the range 1 to 1,000,000, so 0 becomes 1 and 5,000,000 becomes 1,000,000;
            // the lower bound keeps the modulo in UpdateProgress from dividing by zero.
            set { if (m_Steps != value) { m_Steps = Math.Max(1, Math.Min(value, 1000000)); RaisePropertyChangedEvent(nameof(Steps)); } }
        }

        public TriangulationStepDebuggerViewModel(Size map, double scale, IList<Point> points)
        {
            // Scale must be finite and positive because every drawn coordinate is multiplied by
            // it.
            if (double.IsNaN(scale) || double.IsInfinity(scale) || scale <= 0)
                throw new ParameterException(nameof(scale), scale);
            // A null list or one with fewer than three points is rejected.
            if (points == null || points.Count < 3)
                throw new ParameterException(nameof(points), points);

            // Holds each input point multiplied by scale, the same conversion UpdateProgress
            // applies, so the tool receives the full point set in drawn coordinates.
            List<System.Windows.Point> unscaled = new List<System.Windows.Point>(points.Count);
            foreach (var p in points)
            {
                var point = new System.Windows.Point(p.X * scale, p.Y * scale);
                unscaled.Add(point);
            }

            m_MapSize = map;
            m_MapScale = scale;
            m_Points = new List<Point>(points);

            // Background is a blank white image the size of the map at 96 dpi; width and height
            // are truncated to whole pixels.
            m_Bundle = new MapViewBundle(
                MapSource.CreatePngMapSource(
                    ImageManagement.CreateImage((int)m_MapSize.Width, (int)m_MapSize.Height,
                        System.Windows.Media.Colors.White, 96, 96),
                    App.Debug),
                null);
            m_MapTool = new MapViewTriangulationStepDebuggerTool(unscaled);
            m_SyncRoot = new object();

            m_Cts = null;
            m_IsPaused = false;
            m_StepCurrent = 0;
            m_Steps = 1;
        }

        /// <summary>
        /// Callback handed to DelaunayTriangulation; because it blocks its caller while paused, the
        /// view model runs the triangulation off the UI thread.
        /// </summary>
        private void UpdateProgress(IEnumerable<Point> points, IEnumerable<Segment> triangulation, IEnumerable<Segment> borders,
            Segment current, Point? conjugate, IEnumerable<Point> convex)
        {
            ++m_StepCurrent;

            // With Steps at 3, calls 3, 6, 9 and so on update the view and pause; a fractional
            // Steps such as 2.7 is truncated to 2.
            if (m_StepCurrent % (int)m_Steps == 0)
            {
                // Each collection is enumerated inside this action, on the UI thread while the
                // worker waits in Dispatcher.Invoke, and copied into new scaled lists.
                var action = new System.Action(() =>
                {
                    var ps = new List<System.Windows.Point>();
                    foreach (var p in points)
                        ps.Add(new System.Windows.Point(p.X * m_MapScale, p.Y * m_MapScale));
                    m_MapTool.Points = ps;

                    List<(System.Windows.Point, System.Windows.Point)> segments;

                    segments = new List<(System.Windows.Point, System.Windows.Point)>();
                    foreach (var s in triangulation)
                        segments.Add((new System.Windows.Point(s.Begin.X * m_MapScale, s.Begin.Y * m_MapScale),
                            new System.Windows.Point(s.End.X * m_MapScale, s.End.Y * m_MapScale)));
                    m_MapTool.Triangulation = segments;

                    segments = new List<(System.Windows.Point, System.Windows.Point)>();
                    foreach (var s in borders)
                        segments.Add((new System.Windows.Point(s.Begin.X * m_MapScale, s.Begin.Y * m_MapScale),
                            new System.Windows.Point(s.End.X * m_MapScale, s.End.Y * m_MapScale)));
                    m_MapTool.Borders = segments;

                    var segment = (new System.Windows.Point(current.Begin.X * m_MapScale, current.Begin.Y * m_MapScale),
                        new System.Windows.Point(current.End.X * m_MapScale, current.End.Y * m_MapScale));
                    m_MapTool.SegmentCurrent = segment;

                    // A missing conjugate point sets the marker to null.
                    m_MapTool.ConjugatePoint = conjugate.HasValue ?
                        new System.Windows.Point(conjugate.Value.X * m_MapScale, conjugate.Value.Y * m_MapScale) : default(System.Windows.Point?);

                    ps = new List<System.Windows.Point>();
                    foreach (var p in convex)
                        ps.Add(new System.Windows.Point(p.X * m_MapScale, p.Y * m_MapScale));
                    m_MapTool.ConvexEnvelopePoints = ps;

                    m_MapTool.UpdateVisual();

                    RaisePropertyChangedEvent(nameof(StepCurrent));
                });

                // Invoke is synchronous, so the worker pauses only after the view has been updated
                // and StepCurrent raised.
                Application.Current.Dispatcher.Invoke(action);

                lock (m_SyncRoot)
                {
                    m_IsPaused = true;
                    Cmd.RaiseCanExecuteChangedEvent();
                    // Releases the lock and blocks until ContinueCommand or StartStopCommand
                    // pulses it.
                    Monitor.Wait(m_SyncRoot);
                }
            }

            // Checked on every call, so a Stop takes effect at the next callback even when that
            // step would not pause.
            m_Cts.Token.ThrowIfCancellationRequested();
        }
    }
}
