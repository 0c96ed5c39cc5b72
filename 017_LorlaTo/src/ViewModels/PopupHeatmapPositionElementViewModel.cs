/*
 * Holds one name and value pair shown in a heatmap position popup, with a sort order and a
 * grayed-out flag.
 */
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

using JetBrains.Annotations;

namespace LorlaTo.ViewModels {

    public class PopupHeatmapPositionElementViewModel : ViewModel {

        /// <summary>
        /// Never null: the constructor starts it empty and the setter rejects null.
        /// </summary>
        [NotNull]
        private string m_Name;

        [NotNull]
        private string m_Value;

        private double m_Order;

        private bool m_IsGrayedOut;

        /// <summary>
        /// Null throws PropertyAssignmentException. Assigning an equal string raises no event,
        /// because != on strings compares content.
        /// </summary>
        [NotNull]
        public string Name {
            get { return m_Name; }
            set {
                if (value == null) {
                    throw new PropertyAssignmentException(value, "Name");
                }
                if (m_Name != value) {
                    m_Name = value;
                    RaisePropertyChangedEvent("Name");
                }
            }
        }

        [NotNull]
        public string Value {
            get { return m_Value; }
            set {
                if (value == null) {
                    throw new PropertyAssignmentException(value, "Value");
                }
                if (m_Value != value) {
                    m_Value = value;
                    RaisePropertyChangedEvent("Value");
                }
            }
        }

        /// <summary>
        /// Plain storage with no change notification, so bindings see a new Order only if they read
        /// it again.
        /// </summary>
        public double Order {
            get { return m_Order; }
            set { m_Order = value; }
        }

        public bool IsGrayedOut {
            get { return m_IsGrayedOut; }
            set {
                if (m_IsGrayedOut != value) {
                    m_IsGrayedOut = value;
                    RaisePropertyChangedEvent("IsGrayedOut");
                }
            }
        }

        /// <summary>
        /// Empty strings meet the non-null rule of Name and Value from the start.
        /// </summary>
        public PopupHeatmapPositionElementViewModel() {
            m_Name = string.Empty;
            m_Value = string.Empty;
            m_Order = 0.0d;
            m_IsGrayedOut = false;
        }

    }

}
