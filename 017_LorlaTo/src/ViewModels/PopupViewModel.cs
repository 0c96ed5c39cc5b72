/*
 * Holds the open state, screen location and content view model of a popup, and raises a change
 * notification when any of them changes.
 */
using System.Windows;

using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels {

    public class PopupViewModel : ViewModel {

        private bool m_IsOpen;

        private Point m_Location;

        private ViewModel m_ContentViewModel;

        public bool IsOpen {
            get { return m_IsOpen; }
            set {
                if (m_IsOpen != value) {
                    m_IsOpen = value;
                    RaisePropertyChangedEvent("IsOpen");
                }
            }
        }

        /// <summary>
        /// Point compares by X and Y, so setting the same coordinates again raises no event.
        /// </summary>
        public Point Location {
            get { return m_Location; }
            set {
                if (m_Location != value) {
                    m_Location = value;
                    RaisePropertyChangedEvent("Location");
                }
            }
        }

        /// <summary>
        /// Compares by reference, so any different instance raises ContentViewModel even if it is
        /// equal by value. Null is accepted, and it is the starting value.
        /// </summary>
        public ViewModel ContentViewModel {
            get { return m_ContentViewModel; }
            set {
                if (!ReferenceEquals(m_ContentViewModel, value)) {
                    m_ContentViewModel = value;
                    RaisePropertyChangedEvent("ContentViewModel");
                }
            }
        }

        public PopupViewModel() {
            m_IsOpen = false;
            m_Location = new Point(0.0d, 0.0d);
            m_ContentViewModel = null;
        }

    }

}
