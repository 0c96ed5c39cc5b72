using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorlaTo.Core;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Visual.Controls
{
    public partial class CheckList
    {
        /// <summary>
        /// Represents the item of the <see cref="CheckList"/> control.
        /// </summary>
        public sealed class Item : BindingBase
        {
            // Instance content
            private readonly ImageSet m_Icon;
            private String m_Description;
            private Boolean m_IsEnabled;
            private Boolean m_UseCheckBox;
            private Boolean m_IsChecked;
            private Boolean m_UseIcon;
            private Object m_Tag;

            /// <summary>
            /// A 'Checking' event which happens when <c>IsChecked</c> property is changing.
            /// </summary>
            [Category("PropertyChanged")]
            public event CancelEventHandler Checking;

            /// <summary>
            /// Gets the item's icon.
            /// </summary>
            [Category("Appearance")]
            public ImageSet Icon
            {
                get
                {
                    return m_Icon;
                }
            }

            /// <summary>
            /// Gets or sets the item's description.
            /// </summary>
            [Category("Appearance")]
            [DefaultValue("Item")]
            public String Description
            {
                get
                {
                    return m_Description;
                }
                set
                {
                    // Null is rejected so Description is never null. The control measures and
                    // draws it without checking.
                    if (value == null) throw new PropertyAssignmentException(value, "Description");

                    // Assigning the same text raises nothing, so it causes no repaint.
                    if (m_Description != value)
                    {
                        m_Description = value;
                        RaisePropertyChangedEvent("Description");
                    }
                }
            }

            /// <summary>
            /// Gets or sets whether the item is enabled or disabled.
            /// </summary>
            [Category("Behavior")]
            [DefaultValue(true)]
            public Boolean IsEnabled
            {
                get
                {
                    return m_IsEnabled;
                }
                set
                {
                    if (m_IsEnabled != value)
                    {
                        m_IsEnabled = value;
                        RaisePropertyChangedEvent("IsEnabled");
                    }
                }
            }

            /// <summary>
            /// Gets or sets if the item should display the check box.
            /// </summary>
            [Category("Appearance")]
            [DefaultValue(true)]
            public Boolean UseCheckBox
            {
                get
                {
                    return m_UseCheckBox;
                }
                set
                {
                    if (m_UseCheckBox != value)
                    {
                        m_UseCheckBox = value;
                        RaisePropertyChangedEvent("UseCheckBox");
                    }
                }
            }

            /// <summary>
            /// Gets or sets the 'checked' state of the item.
            /// </summary>
            [Category("Behavior")]
            [DefaultValue(false)]
            public Boolean IsChecked
            {
                get
                {
                    return m_IsChecked;
                }
                set
                {
                    if (m_IsChecked != value)
                    {
                        // Checking is raised before the field changes, and only when the value
                        // would actually differ. A listener that sets Cancel leaves the old state
                        // in place, and then no PropertyChanged is raised.
                        var checkingEventArgs = new CancelEventArgs(false);
                        OnChecking(checkingEventArgs);

                        if (!checkingEventArgs.Cancel)
                        {
                            m_IsChecked = value;
                            RaisePropertyChangedEvent("IsChecked");
                        }
                    }
                }
            }

            /// <summary>
            /// Gets or sets if the item should display the icon which is specified.
            /// </summary>
            [Category("Appearance")]
            [DefaultValue(false)]
            public Boolean UseIcon
            {
                get
                {
                    return m_UseIcon;
                }
                set
                {
                    if (m_UseIcon != value)
                    {
                        m_UseIcon = value;
                        RaisePropertyChangedEvent("UseIcon");
                    }
                }
            }

            /// <summary>
            /// Gets or sets the object that contains data about the item.
            /// </summary>
            [Category("Common")]
            [DefaultValue(null)]
            public Object Tag
            {
                get
                {
                    return m_Tag;
                }
                set
                {
                    // Object != compares references, so a different but equal object still counts
                    // as a change and raises PropertyChanged.
                    if (m_Tag != value)
                    {
                        m_Tag = value;
                        RaisePropertyChangedEvent("Tag");
                    }
                }
            }

            /// <summary>
            /// Creates a new instance of the <c>Item</c> class.
            /// </summary>
            /// <param name="description">The text description for the item. Can contain variants.</param>
            /// <param name="tag">Custom object that stores data about the item and uses by the program.</param>
            public Item(String description, Object tag = null)
            {
                // Same rule as the Description setter: the text is never null from construction
                // on.
                if (description == null)
                    throw new ParameterException("description", description);

                // The icon set is created once and never replaced. Callers fill this instance
                // rather than assign a new one.
                m_Icon = new ImageSet();
                m_Description = description;
                // These defaults match the DefaultValue attributes on IsEnabled, UseCheckBox,
                // IsChecked and UseIcon.
                m_IsEnabled = true;
                m_UseCheckBox = true;
                m_IsChecked = false;
                m_UseIcon = false;
                m_Tag = tag;
            }

            /// <summary>
            /// All handlers share one args object and run in subscription order. A later handler
            /// sees, and can clear, a Cancel set by an earlier one.
            /// </summary>
            private void OnChecking(CancelEventArgs args)
            {
                Checking?.Invoke(this, args);
            }
        }
    }
}
