/*
 * Plays short scan success and failure sounds through one shared MediaPlayer. Each call reopens
 * that player on the new URI, so a new sound replaces the one playing. Failures are logged as
 * warnings through App.Debug rather than thrown; only a null URI throws.
 */
using BaseFramework.Core;
using BaseFramework.Diagnostics;
using BaseFramework.Core.Exceptions;
using System;
using System.Windows;
using System.Windows.Media;

namespace LorlaTo.Resources.Sounds {
    public static class AppSounds {
        #region Fields (Static)

        /// <summary>
        /// MediaPlayer is a WPF DispatcherObject, so this single instance is tied to the thread
        /// that initialized the class, and calls should come from that thread.
        /// </summary>
        private static readonly MediaPlayer s_MediaPlayer = new MediaPlayer();

        #endregion

        #region Methods (Static)

        public static void Play(Uri resource) {
            //Check parameters
            if (resource == null) {
                throw new ParameterException(nameof(resource), resource, null);
            }

            //Play
            try {
                s_MediaPlayer.Open(resource);
                s_MediaPlayer.Play();
            } catch (Exception e) {
                App.Debug.Log(ImportanceType.Warning, e, "An error occurred while playing sound: " + resource);
            }
        }

        #region Project

        public static void PlaySurveyScanSuccess() {
            Play(new Uri("Resources/Sounds/Survey_ScanSuccess.mp3", UriKind.Relative));
        }

        public static void PlaySurveyScanFail() {
            Play(new Uri("Resources/Sounds/Survey_ScanFail.mp3", UriKind.Relative));
        }
        #endregion

        #endregion
    }
}
