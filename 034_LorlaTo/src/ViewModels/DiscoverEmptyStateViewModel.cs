using System.Windows;
using BaseFramework.Controls;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels;

/// <summary>
/// Represents the view model for discover empty state information.
/// </summary>
public class DiscoverEmptyStateViewModel : ViewModel
{
	/// <summary>
	/// The icon of this discover empty state information.
	/// </summary>
	private Icon m_Icon;

	/// <summary>
	/// The header text of the empty state information.
	/// </summary>
	private string m_Header;

	/// <summary>
	/// Indicates whether the header text of the empty state information is visible.
	/// </summary>
	private bool m_IsHeaderVisible;

	/// <summary>
	/// The description text of the empty state information.
	/// </summary>
	private string m_Description;

	/// <summary>
	/// Indicates whether the description text of the empty state information is visible.
	/// </summary>
	private bool m_IsDescriptionVisible;

	/// <summary>
	/// The text of the button (if visible) to resolve the reason of the empty state information.
	/// (E.g. 'Close other apps').
	/// </summary>
	private string m_ButtonText;

	/// <summary>
	/// The command of the button (if visible) to resolve the reason of the empty state information.
	/// (E.g. Close process command).
	/// </summary>
	private System.Windows.Input.ICommand m_ButtonCommand;

	/// <summary>
	/// Indicates whether the button of the empty state information is visible.
	/// </summary>
	private bool m_IsButtonVisible;

	#region Properties

	/// <summary>
	/// Gets or sets the icon of this discover empty state information.
	/// </summary>
	public Icon Icon
	{
		get => m_Icon;
		set
		{
			// Reference comparison, so only a different instance raises the event; assigning the
			// same Icon again notifies no one.
			if ((object)m_Icon != (object)value)
			{
				m_Icon = value;
				RaisePropertyChangedEvent(nameof(Icon));
			}
		}
	}

	/// <summary>
	/// Gets or sets the header text of the empty state information.
	/// </summary>
	public string Header
	{
		get => m_Header;
		set
		{
			// String comparison is by value, so setting equal text raises no change notification.
			if (m_Header != value)
			{
				m_Header = value;
				RaisePropertyChangedEvent(nameof(Header));
			}
		}
	}

	/// <summary>
	/// Gets or sets a value whether the header text of the empty state information is visible.
	/// </summary>
	public bool IsHeaderVisible
	{
		get => m_IsHeaderVisible;
		set
		{
			if (m_IsHeaderVisible != value)
			{
				m_IsHeaderVisible = value;
				RaisePropertyChangedEvent(nameof(IsHeaderVisible));
			}
		}
	}

	/// <summary>
	/// Gets or sets the description text of the empty state information.
	/// </summary>
	public string Description
	{
		get => m_Description;
		set
		{
			if (m_Description != value)
			{
				m_Description = value;
				RaisePropertyChangedEvent(nameof(Description));
			}
		}
	}

	/// <summary>
	/// Gets or sets a value whether the description text of the empty state information is visible.
	/// </summary>
	public bool IsDescriptionVisible
	{
		get => m_IsDescriptionVisible;
		set
		{
			if (m_IsDescriptionVisible != value)
			{
				m_IsDescriptionVisible = value;
				RaisePropertyChangedEvent(nameof(IsDescriptionVisible));
			}
		}
	}

	/// <summary>
	/// Gets or sets the text of the button (if visible) to resolve the reason of the empty state information.
	/// (E.g. 'Close other apps').
	/// </summary>
	public string ButtonText
	{
		get => m_ButtonText;
		set
		{
			if (m_ButtonText != value)
			{
				m_ButtonText = value;
				RaisePropertyChangedEvent(nameof(ButtonText));
			}
		}
	}

	/// <summary>
	/// Gets or sets the command of the button (if visible) to resolve the reason of the empty state information.
	/// (E.g. 'Close process' command).
	/// </summary>
	public System.Windows.Input.ICommand ButtonCommand
	{
		get => m_ButtonCommand;
		set
		{
			// ICommand has no overloaded equality, so this compares references; a new but
			// equivalent command instance still notifies.
			if (m_ButtonCommand != value)
			{
				m_ButtonCommand = value;
				RaisePropertyChangedEvent(nameof(ButtonCommand));
			}
		}
	}

	/// <summary>
	/// Gets or sets a value whether the button of the empty state information is visible.
	/// </summary>
	public bool IsButtonVisible
	{
		get => m_IsButtonVisible;
		set
		{
			if (m_IsButtonVisible != value)
			{
				m_IsButtonVisible = value;
				RaisePropertyChangedEvent(nameof(IsButtonVisible));
			}
		}
	}
	#endregion

	/// <summary>
	/// Initializes a new instance of the <see cref="DiscoverEmptyStateViewModel"/> class.
	/// </summary>
	public DiscoverEmptyStateViewModel()
	{
		// Default values
		m_Icon = null;
		// These null defaults differ from the empty strings SetForEmptyByFilter assigns, so null
		// and empty both mean no text.
		m_Header = null;
		m_IsHeaderVisible = false;
		m_Description = null;
		m_IsDescriptionVisible = false;
		m_ButtonText = null;
		// m_IsButtonVisible is not assigned here and keeps its default of false, so all parts
		// start hidden until a Set method runs.
		m_ButtonCommand = null;
	}

	/// <summary>
	/// Set empty state information when there are no any saved sessions by the selected filter
	/// (i.e. sessions do not exist, or they are not suitable for the selected filter).
	/// </summary>
	/// <param name="description">The description text (e.g. 'No sessions by filter').</param>
	public void SetForEmptyByFilter(string description)
	{
		// Application.Current is null outside a running WPF app, and a missing resource or one
		// that is not an Icon yields null, so Icon may be null here rather than an exception.
		Icon = Application.Current?.TryFindResource("DiscoverEmptyStateIconKey") as Icon;
		// Header text and visibility are set as a pair; clearing the text keeps a stale header
		// from reappearing if only visibility is later switched on.
		Header = string.Empty;
		IsHeaderVisible = false;
		Description = description;
		IsDescriptionVisible = true;
		// The command is cleared with the text so the hidden button holds no action from an
		// earlier error state.
		ButtonText = string.Empty;
		ButtonCommand = null;
		IsButtonVisible = false;
	}

	/// <summary>
	/// Sets empty state information when the timeline is empty because something failed.
	/// </summary>
	/// <param name="header">The header text (e.g. 'Session closed unexpectedly').</param>
	/// <param name="description">The description text.</param>
	/// <param name="button">The button text.</param>
	/// <param name="command">The button command.</param>
	public void SetForEmptyByError(string header, string description, string button, System.Windows.Input.ICommand command)
	{
		// A missing resource or one that is not an Icon leaves Icon null; the error state still
		// shows header, description and button.
		Icon = Application.Current?.TryFindResource("DiscoverEmptyStateByErrorIconKey") as Icon;
		// Header, description and button text are taken as given; null or empty values are shown
		// as blank while their visibility flags stay true.
		Header = header;
		IsHeaderVisible = true;
		Description = description;
		IsDescriptionVisible = true;
		ButtonText = button;
		ButtonCommand = command;
		// The button is made visible even when command is null; the caller must pass a command for
		// the button to do anything.
		IsButtonVisible = true;
	}
}
