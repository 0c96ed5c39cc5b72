/*
 * Moves the displayed zoom and position of a map view toward a target over 250 ms, stepping once
 * per WPF CompositionTarget.Rendering callback while an animation runs. m_Current is the view
 * being shown and m_Target the destination; Changed is raised by Synchronize, AnimateTo, Move and
 * each step. Move and UpdateBounds re-base the animation on the current view without restarting
 * the clock, so a running motion turns smoothly toward the new target.
 */
namespace LorlaTo.Controls;

using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;

/// <summary>
/// Animates the zoom of the map view navigator.
/// </summary>
internal sealed class MapViewZoomAnimator
{
    public event EventHandler? Changed;

    private static readonly TimeSpan s_Duration = TimeSpan.FromMilliseconds(250.0);

    private readonly MapViewNavigator m_Current;
    private readonly MapViewNavigator m_Target;
    private readonly Stopwatch m_Clock;

    private double m_StartZoom;
    private double m_StartX;
    private double m_StartY;
    private double m_StartProgress;

    private double m_Progress;
    private bool m_IsAnimating;

    public MapViewNavigator Current => m_Current;

    public bool IsAnimating => m_IsAnimating;

    public MapViewZoomAnimator()
    {
        m_Current = new MapViewNavigator();
        m_Target = new MapViewNavigator();
        m_Clock = new Stopwatch();

        m_StartZoom = 0.0;
        m_StartX = 0.0;
        m_StartY = 0.0;
        m_StartProgress = 0.0;

        m_Progress = 0.0;
        m_IsAnimating = false;
    }

    public void Synchronize(MapViewNavigator navigator)
    {
        // Stopping first ends any running animation, so the copied view is not overwritten by a
        // later step.
        Stop();
        m_Current.CopyFrom(navigator);
        Changed?.Invoke(this, EventArgs.Empty);
    }

    public void AnimateTo(MapViewNavigator navigator)
    {
        // An identical view needs no animation; synchronizing also stops any animation still
        // running.
        if (m_Current.Zoom == navigator.Zoom && m_Current.X == navigator.X && m_Current.Y == navigator.Y)
        {
            Synchronize(navigator);
            return;
        }
        m_Progress = 0.0;
        ContinueFromCurrent(navigator);
        m_Clock.Restart();
        // The flag keeps the handler from being subscribed twice when AnimateTo is called during
        // an animation.
        if (!m_IsAnimating)
        {
            m_IsAnimating = true;
            CompositionTarget.Rendering += CompositionTarget_Rendering;
        }
        Changed?.Invoke(this, EventArgs.Empty);
    }

    public void Move(MapViewNavigator navigator, Vector offset)
    {
        m_Current.Move(offset);
        ContinueFromCurrent(navigator);
        Changed?.Invoke(this, EventArgs.Empty);
    }

    public void UpdateBounds(MapViewNavigator navigator)
    {
        m_Current.FitRectangle = navigator.FitRectangle;
        ContinueFromCurrent(navigator);
    }

    /// <summary>
    /// Takes the current view and progress as the new start, so the easing in Update resumes from
    /// this point instead of jumping.
    /// </summary>
    private void ContinueFromCurrent(MapViewNavigator navigator)
    {
        m_StartZoom = m_Current.Zoom;
        m_StartX = m_Current.X;
        m_StartY = m_Current.Y;
        m_StartProgress = m_Progress;
        m_Target.CopyFrom(navigator);
    }

    public void Stop()
    {
        if (m_IsAnimating)
        {
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
            m_IsAnimating = false;
        }
        m_Clock.Reset();
    }

    private void Update(double progress)
    {
        if (1.0 <= progress)
        {
            // At progress 1 or more the view snaps exactly to the target and the rendering handler
            // is unsubscribed.
            Stop();
            m_Current.CopyFrom(m_Target);
        }
        else
        {
            // Cubic ease-out rescaled over the remaining progress. Example: start 0 and progress
            // 0.5 give 1 - 0.5^3 = 0.875; start 0.5 and progress 0.75 give 1 - (0.25/0.5)^3 =
            // 0.875.
            double inverse_by_third_power_progress = 1.0 - Math.Pow((1.0 - progress) / (1.0 - m_StartProgress), 3.0);
            double zoom = m_StartZoom + (m_Target.Zoom - m_StartZoom) * inverse_by_third_power_progress;
            double scale = MapViewNavigator.GetScaleForZoom(zoom);
            double start_scale = MapViewNavigator.GetScaleForZoom(m_StartZoom);
            double end_scale = m_Target.Scale;
            // Position follows the change in scale rather than zoom; when the start and end scales
            // are equal, the eased factor is used so that no division by zero occurs.
            double mixing_factor = start_scale == end_scale ? inverse_by_third_power_progress : (scale - start_scale) / (end_scale - start_scale);
            double x = m_StartX + (m_Target.X - m_StartX) * mixing_factor;
            double y = m_StartY + (m_Target.Y - m_StartY) * mixing_factor;
            m_Current.SetView(zoom, x, y);
        }
        m_Progress = progress;
        Changed?.Invoke(this, EventArgs.Empty);
    }

    private void CompositionTarget_Rendering(object? sender, EventArgs args)
    {
        // Elapsed time is clamped to 1, so a late frame finishes the animation instead of
        // overshooting.
        Update(Math.Min(1.0, m_Clock.Elapsed.TotalMilliseconds / s_Duration.TotalMilliseconds));
    }
}
