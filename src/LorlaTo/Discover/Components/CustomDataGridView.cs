/*
 * Declares the constants, colors, paint tools and state fields shared by the grid's behavior code,
 * and the XML-backed configuration store. ConfigurationProvider holds an XmlDocument taken from
 * Settings.Default.DiscoverGridSettings. Its properties and each ColumnConfiguration read and
 * write attributes of that document directly, so an edit changes the document at once and Save
 * writes the whole document back to the settings. A missing, older-format or differently versioned
 * document is replaced by a fresh one with default grid attributes and no columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LorlaTo.Controls;
using LorlaTo.Localization;
using LorlaTo.Properties;

namespace LorlaTo.Discover.Components
{
    public sealed partial class CustomDataGridView : DataGridView
    {
        #region Properties and fields

#region Constants

        /// <summary>
        /// DataGridView gives column header cells row index -1; OnCellPainting compares against
        /// this.
        /// </summary>
        public const int HEADER_INDEX = -1;

        /// <summary>
        /// Marks "no column" for the hover, click, sort, resize and reorder indexes. It has the
        /// same value as HEADER_INDEX but a separate meaning.
        /// </summary>
        private const int INVALID_INDEX = -1;

        /// <summary>
        /// Half-width of the resize hot zone around a column's right edge, in unscaled pixels; it
        /// is multiplied by ScaleFactor.X before use.
        /// </summary>
        private const int COLUMN_RISIZER_RADIUS = 6;
        /// <summary>
        /// Horizontal pixels the pointer must travel with the left button down before a header
        /// press becomes a reorder; this value is not scaled.
        /// </summary>
        private const int REORDER_MIN_SHIFT = 5;
        /// <summary>
        /// Side length of the ghost stripe gradient vector, scaled per axis; it sets the stripe
        /// spacing.
        /// </summary>
        private const int GHOST_COLUMN_STRIPE_SIZE = 10;

        /// <summary>
        /// Half base width and height of the ascending and descending sort triangles, scaled by
        /// ScaleFactor before drawing.
        /// </summary>
        private const int SORT_UP_TRIANGLE_SIZE = 5;
        private const int SORT_DOWN_TRIANGLE_SIZE = 4;

        /// <summary>
        /// Name of the menu item that shows every column; the click handler also uses it to find
        /// that item in the menu's Items.
        /// </summary>
        private const string CONTEXT_MENU_ALL = "All";
        private const string CONTEXT_MENU_FONT_FAMILY = "Segoe UI Semibold"; // https://msdn.microsoft.com/en-us/library/ms502057.aspx

#endregion Constants

        #region Colors

        /* Header cell colors */

        private static readonly Color s_HeaderBackgroundColor = Color.FromArgb(255, 255, 255, 255);

        /// <summary>
        /// Upper and lower colors of the lower-half header overlay; the hovered and clicked pairs
        /// below darken the lower color step by step.
        /// </summary>
        private static readonly Color s_HeaderBackgroundOverlayUpperColor = Color.FromArgb(255, 255, 255, 255);
        private static readonly Color s_HeaderBackgroundOverlayLowerColor = Color.FromArgb(255, 235, 235, 235);

        private static readonly Color s_HoveredHeaderBackgroundColor = Color.FromArgb(255, 248, 248, 248);

        private static readonly Color s_HoveredHeaderBackgroundOverlayUpperColor = Color.FromArgb(255, 255, 255, 255);
        private static readonly Color s_HoveredHeaderBackgroundOverlayLowerColor = Color.FromArgb(255, 210, 210, 210);

        private static readonly Color s_ClickedHeaderBackgroundColor = Color.FromArgb(255, 230, 230, 230);

        private static readonly Color s_ClickedHeaderBackgroundOverlayUpperColor = Color.FromArgb(255, 255, 255, 255);
        private static readonly Color s_ClickedHeaderBackgroundOverlayLowerColor = Color.FromArgb(255, 180, 180, 180);

        private static readonly Color s_HeaderBorderColor = Color.FromArgb(255, 170, 170, 170);

        /// <summary>
        /// The sorted header fades from translucent black at the top to fully transparent at the
        /// bottom.
        /// </summary>
        private static readonly Color s_SortedHeaderBackgroundUpperColor = Color.FromArgb(40, 0, 0, 0);
        private static readonly Color s_SortedHeaderBackgroundLowerColor = Color.FromArgb(0, 0, 0, 0);

        private static readonly Color s_SortedHeaderBorderUpperColor = Color.FromArgb(5, 0, 0, 0);
        private static readonly Color s_SortedHeaderBorderLowerColor = Color.FromArgb(0, 0, 0, 0);

        private static readonly Color s_SortTriangleColor = Color.FromArgb(255, 80, 80, 80);

        /* Ghost column colors */

        private static readonly Color s_GhostBackgroundOddStripeColor = Color.FromArgb(100, 205, 215, 225);
        /// <summary>
        /// The ghost colors are semi-transparent so the dragged-over cells stay visible beneath the
        /// stripes.
        /// </summary>
        private static readonly Color s_GhostBackgroundEvenStripeColor = Color.FromArgb(100, 195, 205, 215);

        private static readonly Color s_GhostBorderColor = Color.FromArgb(100, 175, 185, 195);
        private static readonly Color s_GhostThickBorderColor = Color.FromArgb(200, 100, 110, 120);

        /* Row colors */

        private static readonly Color s_LastNotDiscardedRowBorderColor = Color.FromArgb(40, 0, 0, 0);

        #endregion Colors

        #region Paint tools

        /// <summary>
        /// The shared brushes and pens are recolored for each header cell in OnCellPainting instead
        /// of being created for every paint.
        /// </summary>
        private readonly SolidBrush m_HeaderBackgroundBrush = new SolidBrush(Color.Empty);
        /// <summary>
        /// Null until OnLoad creates it with the header row extent.
        /// </summary>
        private LinearGradientBrush m_HeaderBackgroundOverlayBrush = null;
        private readonly Pen m_HeaderBackgroundFramePen = new Pen(s_HeaderBackgroundColor);
        private readonly Pen m_HeaderBorderPen = new Pen(s_HeaderBorderColor);
        private LinearGradientBrush m_SortedHeaderBackgroundBrush = null;
        /// <summary>
        /// Its color does not matter: OnLoad replaces the pen's brush with a vertical gradient.
        /// </summary>
        private readonly Pen m_SortedHeaderBorderPen = new Pen(Color.Empty);
        private readonly SolidBrush m_SortTriangleBrush = new SolidBrush(s_SortTriangleColor);

        private LinearGradientBrush m_GhostBackgroundStripedBrush = null;
        private readonly Pen m_GhostBorderPen = new Pen(s_GhostBorderColor);
        /// <summary>
        /// Width 3 makes the attach edge of the ghost stand out from the thin ghost borders.
        /// </summary>
        private readonly Pen m_GhostThickBorderPen = new Pen(s_GhostThickBorderColor, 3);

        private readonly Pen m_LastNotDiscardedRowBorderPen = new Pen(s_LastNotDiscardedRowBorderColor);
        /// <summary>
        /// The color is set in OnLoad from the grid's BackgroundColor.
        /// </summary>
        private readonly SolidBrush m_DiscardedRowOverlayBrush = new SolidBrush(Color.Empty);

        #endregion Paint tools

        #region Properties

        /// <summary>
        /// Must be set before OnLoad and before the grid paints or takes header input, because
        /// nearly every handler calls it. It is hidden from the designer and not serialized.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IColumnBehaviorProvider ColumnBehavior { get; set; }

        /// <summary>
        /// Consulted for each cell's text color and each row's discarded state while painting.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IRowAppearanceProvider RowAppearance { get; set; }

        #endregion Properties

        #region Fields

        /// <summary>
        /// Stays false until OnLoad; while it is false, OnPaint only fills the client area white.
        /// </summary>
        private bool m_IsRelease = false;

        private Rectangle m_HeadersRectangle;

        /// <summary>
        /// Indexes into Columns of the highlighted and pressed headers, or INVALID_INDEX when there
        /// are none.
        /// </summary>
        private int m_HoveredHeaderCellIndex = INVALID_INDEX;
        private int m_ClickedHeaderCellIndex = INVALID_INDEX;

        /// <summary>
        /// Set from the restored configuration. INVALID_INDEX suppresses the sorted-header
        /// painting.
        /// </summary>
        private int m_SortedColumnIndex = INVALID_INDEX;
        /// <summary>
        /// Overwritten by the stored direction in ApplyColumnConfiguration.
        /// </summary>
        private ListSortDirection m_SortDirection = ListSortDirection.Descending;

        // Columns resizing fields
        private bool m_IsColumnResizing;
        /// <summary>
        /// Column being resized, plus the press point and the width at press time that OnMouseMove
        /// measures from.
        /// </summary>
        private int m_ResizedColumnIndex = INVALID_INDEX;
        private Point m_SavedMouseCoords = Point.Empty;
        private int m_SavedColumnWidth;

        // Columns reordering fields
        private bool m_IsColumnReordering;
        /// <summary>
        /// True between a left press on a reorderable header and the release, whether or not the
        /// drag threshold is reached.
        /// </summary>
        private bool m_MouseLeftButtonPressed;
        private Point m_MouseLeftButtonPressedCoords = Point.Empty;
        /// <summary>
        /// The dragged column and the current drop target; they are equal when releasing would move
        /// nothing.
        /// </summary>
        private int m_ReorderedColumnIndex = INVALID_INDEX;
        private int m_ReplacedColumnIndex = INVALID_INDEX;

        /// <summary>
        /// The ghost's area in client coordinates, and which of its edges gets the attach line.
        /// </summary>
        private Rectangle m_ColumnGhostRectangle;
        private Side m_ColumnGhostGlueSide;

        // Configuration providing fields
        private ConfigurationProvider m_Configuration;
        /// <summary>
        /// Guards every write of configuration from change events until restoration has finished.
        /// </summary>
        private bool m_IsConfigurationRestored = false;

        private ContextMenuStrip m_ColumnHeadersMenu;
        /// <summary>
        /// Visible hideable columns and all hideable columns listed in the menu; they enable or
        /// disable the All item.
        /// </summary>
        private int m_VisibleColumnsCount;
        private int m_MaxVisibleColumnsCount;

#endregion Fields
        #endregion Properties and fields

        #region Sub-classes, enumerators and so on

        /// <summary>
        /// Provides working with configuration, which saves and restores state of CustomDataGridView between launches
        /// </summary>
        private class ConfigurationProvider
        {
            #region Constants

            /// <summary>
            /// Stored layout: a root element with a version attribute, holding a grid element with
            /// dpi, sort and direction attributes, which holds one column element per grid column.
            /// </summary>
            public const string CONFIGURATION_TAG = "ConfigurationOfGrid";
            public const string GRID_TAG = "grid";

            public const string VERSION = "version";

            public const string SORT_COLUMN = "sort";
            public const string SORT_DIRECTION = "direction";
            public const string HORIZONTAL_DPI = "dpi";
            /// <summary>
            /// Writes at most one decimal digit, so 144 becomes "144" and 96.5 becomes "96.5".
            /// </summary>
            public const string DPI_FORMAT = "#0.#";

            /// <summary>
            /// The value of the version attribute; a stored document with any other value is
            /// discarded and rebuilt.
            /// </summary>
            public const string KEY = "1.0";

            #endregion Constants

            #region Properties and fields

            private XmlDocument m_Document;

            public float HorizontalDpi
            {
                // The grid-level properties parse or write the attribute text on the grid element
                // every time they are used; nothing is cached.
                get { return Single.Parse(m_Document[CONFIGURATION_TAG][GRID_TAG].Attributes[HORIZONTAL_DPI].InnerText); }
                set { m_Document[CONFIGURATION_TAG][GRID_TAG].Attributes[HORIZONTAL_DPI].InnerText = value.ToString(DPI_FORMAT); }
            }

            public string SortColumn
            {
                get { return m_Document[CONFIGURATION_TAG][GRID_TAG].Attributes[SORT_COLUMN].InnerText; }
                set { m_Document[CONFIGURATION_TAG][GRID_TAG].Attributes[SORT_COLUMN].InnerText = value; }
            }

            public ListSortDirection SortDirection
            {
                // The direction is stored by enum name, for example "Descending", and parsed back
                // by name.
                get { return (ListSortDirection)Enum.Parse(typeof(ListSortDirection), m_Document[CONFIGURATION_TAG][GRID_TAG].Attributes[SORT_DIRECTION].InnerText); }
                set { m_Document[CONFIGURATION_TAG][GRID_TAG].Attributes[SORT_DIRECTION].InnerText = Enum.GetName(typeof(ListSortDirection), value); }
            }

            /// <summary>
            /// Index of column entries by name. Each entry wraps its XML element, so changing an
            /// entry changes the document.
            /// </summary>
            public Dictionary<string, ColumnConfiguration> Columns { get; } = new Dictionary<string, ColumnConfiguration>();

            #endregion Properties and fields

            #region Public methods

            public ConfigurationProvider()
            {
                // Every new provider reloads from the settings value, so the grid sees what was
                // last saved there.
                LoadConfiguration(Settings.Default.DiscoverGridSettings);
            }

            private void LoadConfiguration(XmlDocument document)
            {
                m_Document = document;

                // Check parameter of version
                if (m_Document != null)
                {
                    // A document with a top-level columns element is treated as the older format
                    // and discarded.
                    if (m_Document["columns"] != null) // Deprecated versions content checking
                    {
                        m_Document = null;
                    }

                }

                // Crush is configuration is absent or incorrect
                if (m_Document == null)
                {
                    // Builds the default document: the DPI from DiscoverView.DevelopmentDpi, an
                    // empty sort column so the grid falls back to its default, and ascending
                    // direction. It is saved right away.
                    m_Document = new XmlDocument();
                    m_Document.AppendChild(m_Document.CreateElement(CONFIGURATION_TAG));

                    m_Document[CONFIGURATION_TAG].Attributes.Append(m_Document.CreateAttribute(VERSION));
                    m_Document[CONFIGURATION_TAG].Attributes[VERSION].InnerText = KEY;

                    m_Document[CONFIGURATION_TAG].AppendChild(m_Document.CreateElement(GRID_TAG));

                    m_Document[CONFIGURATION_TAG][GRID_TAG].Attributes.Append(m_Document.CreateAttribute(HORIZONTAL_DPI));
                    m_Document[CONFIGURATION_TAG][GRID_TAG].Attributes.Append(m_Document.CreateAttribute(SORT_COLUMN));
                    m_Document[CONFIGURATION_TAG][GRID_TAG].Attributes.Append(m_Document.CreateAttribute(SORT_DIRECTION));

                    HorizontalDpi = DiscoverView.DevelopmentDpi.X;
                    SortColumn = string.Empty;
                    SortDirection = ListSortDirection.Ascending;

                    Save();
                }
                else // Load existing confoguration if it exists
                {
                    // A version match loads the column entries; any other version rebuilds the
                    // defaults through the null branch.
                    if (m_Document[CONFIGURATION_TAG].Attributes[VERSION].InnerText == KEY)
                    {
                        foreach (XmlElement columnElement in m_Document[CONFIGURATION_TAG][GRID_TAG].ChildNodes)
                        {
                            // Only child elements named column become entries; other elements are
                            // skipped.
                            if (columnElement.Name == ColumnConfiguration.TAG)
                            {
                                ColumnConfiguration column = new ColumnConfiguration(m_Document, columnElement);
                                Columns.Add(column.Name, column);
                            }
                        }
                    }
                    // In case of proble with parser load default settings
                    else
                    {
                        LoadConfiguration(null);
                    }
                }
            }

            public ColumnConfiguration AddColumnConfiguration(DataGridViewColumn column)
            {
                // The element is attached under the grid element before being wrapped, so the
                // attributes the constructor adds end up in the stored document.
                XmlElement columnElement = m_Document.CreateElement(ColumnConfiguration.TAG);

                m_Document[CONFIGURATION_TAG][GRID_TAG].AppendChild(columnElement);

                ColumnConfiguration result = new ColumnConfiguration(m_Document, columnElement)
                {
                    Name = column.Name,
                    Visibility = column.Visible,
                    Position = column.DisplayIndex,
                    Width = column.Width
                };

                // Dictionary.Add throws if an entry with this name already exists;
                // SynchronizeColumnConfiguration adds only names missing from the saved list.
                Columns.Add(column.Name, result);

                return result;
            }

            public bool RemoveColumnConfiguration(string name)
            {
                // Searches every column element in the document and removes only the first whose
                // name matches, returning true; it returns false when none matches.
                XmlNodeList columnNodesList = m_Document.GetElementsByTagName(ColumnConfiguration.TAG);

                foreach (XmlElement columnNode in columnNodesList)
                {
                    if (columnNode.Attributes[ColumnConfiguration.NAME].InnerText == name)
                    {
                        columnNode.ParentNode.RemoveChild(columnNode);
                        Columns.Remove(name);
                        return true;
                    }
                }

                return false;
            }

            public void Save()
            {
                // The whole document is handed back to the setting and the settings file is saved,
                // so each call persists every change made so far.
                Settings.Default.DiscoverGridSettings = m_Document;
                Settings.Default.Save();
            }

            #endregion Public methods

            #region Sub-classes

            /// <summary>
            /// Represents keys which associated with parameters of column are holded by configuration provider
            /// </summary>
            public sealed class ColumnConfiguration
            {
                #region Constants

                public const string TAG = "column";

                public const string NAME = "name";
                public const string VISIBILITY = "visibility";
                public const string POSITION = "position";
                public const string WIDTH = "width";

                #endregion Constants

                #region Properties and fields

                /// <summary>
                /// The XML element this entry reads and writes; every property goes straight to its
                /// attributes.
                /// </summary>
                private readonly XmlElement m_Element;

                public string Name
                {
                    get { return m_Element.Attributes[NAME].InnerText; }
                    set { m_Element.Attributes[NAME].InnerText = value; }
                }

                public bool Visibility
                {
                    get { return Boolean.Parse(m_Element.Attributes[VISIBILITY].InnerText); }
                    set { m_Element.Attributes[VISIBILITY].InnerText = value.ToString(); }
                }

                public int Position
                {
                    get { return Int32.Parse(m_Element.Attributes[POSITION].InnerText); }
                    set { m_Element.Attributes[POSITION].InnerText = value.ToString(); }
                }

                public int Width
                {
                    get { return Int32.Parse(m_Element.Attributes[WIDTH].InnerText); }
                    set { m_Element.Attributes[WIDTH].InnerText = value.ToString(); }
                }

                #endregion Properties and fields

                #region Construct/destruct

                /// <summary>
                /// Missing attributes get defaults so the typed getters can parse them: an empty
                /// name, visibility "false", position -1 and width 0. Elements loaded from storage
                /// keep whatever values they already have.
                /// </summary>
                public ColumnConfiguration(XmlDocument document, XmlElement element)
                {
                    m_Element = element;

                    if (m_Element.Attributes[NAME] == null)
                    {
                        m_Element.Attributes.Append(document.CreateAttribute(NAME));
                        m_Element.Attributes[NAME].InnerText = string.Empty;
                    }

                    if (m_Element.Attributes[VISIBILITY] == null)
                    {
                        m_Element.Attributes.Append(document.CreateAttribute(VISIBILITY));
                        m_Element.Attributes[VISIBILITY].InnerText = "false";
                    }

                    if (m_Element.Attributes[POSITION] == null)
                    {
                        m_Element.Attributes.Append(document.CreateAttribute(POSITION));
                        m_Element.Attributes[POSITION].InnerText = "-1";
                    }

                    if (m_Element.Attributes[WIDTH] == null)
                    {
                        m_Element.Attributes.Append(document.CreateAttribute(WIDTH));
                        m_Element.Attributes[WIDTH].InnerText = 0.ToString();
                    }
                }

                #endregion Construct/destruct

                #region Overrides

                public override string ToString()
                {
                    // Returns the element's XML, attributes included.
                    return m_Element.OuterXml;
                }

                #endregion Overrides
            }

            #endregion Sub-classes
        }

        /// <summary>
        /// Which edge of the reorder ghost PaintColumnGhost marks with the thick attach line.
        /// </summary>
        private enum Side
        {
            None = 0,
            Left = 1,
            Right = 2
        }

        #endregion Sub-classes, enumerators and so on
    }
}
