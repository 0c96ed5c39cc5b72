/*
 * Restricts a text box to digits, plus the current culture's decimal separator and negative sign
 * when CanBeFloating and CanBeNegative allow them. Typed text is screened in OnPreviewTextInput
 * and pasted text in DataObject_Pasting. Both use the negated character class from GetRegExString.
 * Turning either flag off strips the newly barred characters from the existing text. Edits made
 * while focused raise IsDirty. Losing focus clears IsDirty and rounds the text to DecimalPlaces.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LorlaTo.Controls;

public class NumberBox : System.Windows.Controls.TextBox
{
    public static readonly DependencyProperty CanBeNegativeProperty =
        DependencyProperty.Register(
            nameof(CanBeNegative), typeof( bool ), typeof( NumberBox ),
            new FrameworkPropertyMetadata( false, CanBeNegativePropertyChanged ));

    public static readonly DependencyProperty CanBeFloatingProperty =
        DependencyProperty.Register(
            nameof(CanBeFloating), typeof( bool ), typeof( NumberBox ),
            new FrameworkPropertyMetadata( false, CanBeFloatingPropertyChanged ));

    public static readonly DependencyProperty UnitNameProperty =
        DependencyProperty.Register(
            nameof(UnitName), typeof( string ), typeof( NumberBox ),
            new FrameworkPropertyMetadata( default( string ), FrameworkPropertyMetadataOptions.AffectsRender ));

    public static readonly DependencyProperty UnitNameBrushProperty =
        DependencyProperty.Register(
            nameof(UnitNameBrush), typeof( Brush ), typeof( NumberBox ),
            new FrameworkPropertyMetadata( Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender ));

    public static readonly DependencyProperty IsUnitNameSuffixProperty =
        DependencyProperty.Register(
            nameof(IsUnitNameSuffix), typeof( bool ), typeof( NumberBox ),
            new FrameworkPropertyMetadata( false,
                                           FrameworkPropertyMetadataOptions.AffectsArrange |
                                           FrameworkPropertyMetadataOptions.AffectsRender ));

    /// <summary>
    /// OnTextChanged sets this only while the box has focus, so text assigned from code while
    /// unfocused does not mark it. OnLostFocus always resets it to false.
    /// </summary>
    public static readonly DependencyProperty IsDirtyProperty =
        DependencyProperty.Register(
            nameof(IsDirty), typeof( bool ), typeof( NumberBox ),
            new FrameworkPropertyMetadata( false ));

    /// <summary>
    /// Number of decimals the text is rounded to on losing focus; any negative value, including the
    /// default -1, turns rounding off.
    /// </summary>
    public static readonly DependencyProperty DecimalPlacesProperty =
        DependencyProperty.Register(
            nameof(DecimalPlaces), typeof( int ), typeof( NumberBox ),
            new FrameworkPropertyMetadata( -1 ));

    public bool CanBeNegative
    {
        get => (bool)GetValue( CanBeNegativeProperty );
        set => SetValue( CanBeNegativeProperty, value );
    }

    public bool CanBeFloating
    {
        get => (bool)GetValue( CanBeFloatingProperty );
        set => SetValue( CanBeFloatingProperty, value );
    }

    public string UnitName
    {
        get => (string)GetValue( UnitNameProperty );
        set => SetValue( UnitNameProperty, value );
    }

    public Brush UnitNameBrush
    {
        get => (Brush)GetValue( UnitNameBrushProperty );
        set => SetValue( UnitNameBrushProperty, value );
    }

    public bool IsUnitNameSuffix
    {
        get => (bool)GetValue( IsUnitNameSuffixProperty );
        set => SetValue( IsUnitNameSuffixProperty, value );
    }

    public bool IsDirty
    {
        get => (bool)GetValue( IsDirtyProperty );
        set => SetValue( IsDirtyProperty, value );
    }

    public int DecimalPlaces
    {
        get => (int)GetValue( DecimalPlacesProperty );
        set => SetValue( DecimalPlacesProperty, value );
    }

    static NumberBox()
    {
        var defaultStyle =
            new FrameworkPropertyMetadata( typeof( NumberBox ) );
        DefaultStyleKeyProperty.OverrideMetadata( typeof( NumberBox ),
                                                  defaultStyle );
    }

    public NumberBox()
    {
        AddHandler( DataObject.PastingEvent, new DataObjectPastingEventHandler( DataObject_Pasting ) );
    }

    /// <summary>
    /// Builds a character class that matches any single character that is not allowed, using the
    /// flags as they are at call time. With both flags set and a culture using '.' and '-', the
    /// result is "[^0-9.-]"; with neither flag it is "[^0-9]". Callers treat a match as a rejection
    /// or strip the matches.
    /// </summary>
    private string GetRegExString()
    {
        return string.Concat(
            "[^",
            "0-9",
            CanBeFloating ? CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator : string.Empty,
            CanBeNegative ? CultureInfo.CurrentCulture.NumberFormat.NegativeSign : string.Empty,
            "]" );
    }

    protected override void OnPreviewTextInput( TextCompositionEventArgs args )
    {
        base.OnPreviewTextInput( args );

        // Enter arrives as a carriage return; it is swallowed and focus moves to the next control
        // instead of inserting anything.
        if (args.Text == "\r")
        {
            MoveFocus( new TraversalRequest( FocusNavigationDirection.Next ) );
            args.Handled = true;
            return;
        }

        // Setting Handled to true blocks the input, so one barred character anywhere in the
        // composed text rejects all of it.
        args.Handled = Regex.IsMatch( args.Text, GetRegExString() );

        // A second decimal separator is caught by building the text as it would look once the
        // input replaces the selection, then comparing the first and last separator positions.
        // Example: text "1.5" with the caret at the end and "." typed gives "1.5.", first index 1
        // and last 3, so the input is blocked.
        if (args.Handled==false && CanBeFloating)
        {
            string dummyText = Text.Remove( CaretIndex, SelectionLength ).Insert( CaretIndex, args.Text );
            int index = dummyText.IndexOf( CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator );
            args.Handled = index!=-1 && index!=dummyText.LastIndexOf( CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator );
        }
    }

    protected override void OnGotFocus( RoutedEventArgs args )
    {
        base.OnGotFocus( args );
        CaretIndex = Text.Length;
    }

    protected override void OnMouseDoubleClick( MouseButtonEventArgs args )
    {
        base.OnMouseDoubleClick( args );
        SelectAll();
    }

    protected override void OnTextChanged( TextChangedEventArgs args )
    {
        base.OnTextChanged( args );

        if (IsFocused && IsDirty==false)
        {
            IsDirty = true;
        }
    }

    protected override void OnLostFocus( RoutedEventArgs args )
    {
        base.OnLostFocus( args );

        // Parsing with AllowDecimalPoint alone admits no sign or spaces, so such text fails to
        // parse and is left as typed. Example with DecimalPlaces 2 in a culture using '.':
        // "3.14159" becomes "3.14", and "3.10" becomes "3.1" because the result carries no
        // trailing zeros.
        if (0 <= DecimalPlaces && double.TryParse( Text, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out double number ))
        {
            string formattedText = Math.Round( number, DecimalPlaces ).ToString( CultureInfo.CurrentCulture );
            if (Text!=formattedText)
            {
                Text = formattedText;
            }
        }

        // Runs after any reformatting above, so the box always ends up clean once focus is gone.
        IsDirty = false;
    }

    private void DataObject_Pasting( object sender, DataObjectPastingEventArgs args )
    {
        string text;
        if (sender is System.Windows.Controls.TextBox textBox)
        {
            if (args.DataObject.GetDataPresent( DataFormats.UnicodeText ))
            {
                text = (string) args.DataObject.GetData( DataFormats.UnicodeText );
                text = Regex.Replace( text, GetRegExString(), string.Empty );
                // A MaxLength of 0 means no limit; otherwise the paste is cut to the room left in
                // the current text. Example: with MaxLength 5 and text "123", pasting "a45678" is
                // stripped to "45678" and then cut to "45".
                if (textBox.MaxLength!=0)
                {
                    text = text.Substring( 0, Math.Min( text.Length, Math.Max( 0, textBox.MaxLength - textBox.Text.Length ) ) );
                }

                // Replacing the data object makes the text box insert the filtered text instead of
                // the clipboard content.
                args.DataObject = new DataObject( DataFormats.UnicodeText, text );
            }
            else
            {
                args.CancelCommand();
            }
        }
    }

    /// <summary>
    /// The property already holds its new value here, so GetRegExString leaves out the negative
    /// sign and every sign is removed from the text, for example "-12" becomes "12".
    /// </summary>
    private static void CanBeNegativePropertyChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
    {
        if (obj is NumberBox numberBox)
        {
            switch (args.NewValue)
            {
                case bool canBeNegative:
                    if (canBeNegative==false)
                    {
                        numberBox.Text = Regex.Replace( numberBox.Text, numberBox.GetRegExString(), string.Empty );
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Same stripping as for the sign: the decimal separator is deleted and the digits around it
    /// join, so "3.5" becomes "35".
    /// </summary>
    private static void CanBeFloatingPropertyChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
    {
        if (obj is NumberBox numberBox)
        {
            switch (args.NewValue)
            {
                case bool canBeFloating:
                    if (canBeFloating==false)
                    {
                        numberBox.Text = Regex.Replace( numberBox.Text, numberBox.GetRegExString(), string.Empty );
                    }
                    break;
            }
        }
    }
}
