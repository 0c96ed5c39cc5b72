/*
 * Binds one filter part to a place in its parent rule's slot list. Switching the part disables the
 * previous part, which clears its selections, and enables the new one. The command's condition
 * offers only parts that are free or already belong to this slot. Slots compare equal when their
 * parts do, and the rule's Equals and copy constructor build on this.
 */
namespace LorlaTo.ViewModels
{
    #region Using Directives

    using System;
    using System.Windows.Input;
    using BaseFramework.Core.Exceptions;
    using BaseFramework.ViewModels;

    #endregion

    public class AppFilterSlot : ViewModel, IEquatable<AppFilterSlot>
    {
        #region Fields

        private readonly AppFilterRule m_Parent;
        private AppFilterRulePart m_Part;

        #endregion

        #region Properties

        public AppFilterRule Parent
        {
            get { return m_Parent; }
        }

        public AppFilterRulePart Part
        {
            get
            {
                return m_Part;
            }
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Part");
                }

                if (m_Part != value)
                {
                    // The old part is disabled before the new one is enabled. The rule's Slots
                    // collection does not change here, so the rule learns of the switch only
                    // through its part handlers.
                    m_Part.IsEnabled = false;
                    m_Part = value;
                    m_Part.IsEnabled = true;
                    RaisePropertyChangedEvent("Part");
                }
            }
        }

        public ICommand ChangePartCommand
        {
            get
            {
                Cmd.Operation<AppFilterRulePart> op =
                    new Cmd.Operation<AppFilterRulePart>(
                        delegate(AppFilterRulePart part)
                        {
                            if (part == null)
                            {
                                throw new ParameterException("part", part);
                            }

                            Part = part;
                        });

                // A part that is enabled belongs to some slot, so it is refused unless it is this
                // slot's own part.
                Cmd.Condition<AppFilterRulePart> cond =
                    new Cmd.Condition<AppFilterRulePart>(
                        part => part != null && (!part.IsEnabled || part.Equals(m_Part)));

                return Cmd.Create(op, cond);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor does not enable the part; the rule's Slots collection handler does that
        /// once the slot is added.
        /// </summary>
        public AppFilterSlot(AppFilterRule parent, AppFilterRulePart part)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            if (part == null)
            {
                throw new ParameterException("part", part);
            }

            m_Parent = parent;
            m_Part = part;
        }

        #endregion

        #region ViewModel Overrides

        public override bool Equals(object instance)
        {
            AppFilterSlot slot = instance as AppFilterSlot;
            // The comparison is structural through the part, so slots belonging to different rules
            // can be equal.
            return slot != null && m_Part.Equals(slot.m_Part);
        }

        public bool Equals(AppFilterSlot instance)
        {
            return Equals((object)instance);
        }

        public override int GetHashCode()
        {
            return 17 + 23 * m_Part.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", "AppFilterSlot", m_Part);
        }

        #endregion
    }
}
