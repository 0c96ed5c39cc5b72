using System;
using ComponentModel = System.ComponentModel;
using CultureInfo = System.Globalization.CultureInfo;
using DependencyProperty = System.Windows.DependencyProperty;
using IValueConverter = System.Windows.Data.IValueConverter;

namespace LorlaTo.Views.Converters
{
	/// <summary>
	/// Converter that transforms <see cref="ViewModels.SortDirectionType"/> values into
	/// corresponding <see cref="ComponentModel.ListSortDirection"/> values and back.
	/// </summary>
	public class SortDirectionTypeToListSortDirectionConverter : IValueConverter
	{
		/// <summary>
		/// Converts the <see cref="ViewModels.SortDirectionType"/> value to the
		/// <see cref="ComponentModel.ListSortDirection"/> one.
		/// </summary>
		/// <param name="value">The value that came from the binding source.</param>
		/// <param name="targetType">The type of the value the converter returns.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns><see cref="ComponentModel.ListSortDirection"/> sort direction.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only object or ListSortDirection targets are served; any other target type yields
			// UnsetValue so the binding falls back to its default instead of receiving a wrong
			// type.
			if ((targetType != typeof(object)) && (targetType != typeof(ComponentModel.ListSortDirection)))
				return DependencyProperty.UnsetValue;

			// A direct enum cast, so the numeric values of SortDirectionType must match
			// ListSortDirection member for member; a null or non-enum value throws here.
			return (ComponentModel.ListSortDirection)(ViewModels.SortDirectionType)value;
		}

		/// <summary>
		/// Converts a value in the opposite direction - from
		/// <see cref="ComponentModel.ListSortDirection"/> values into
		/// <see cref="ViewModels.SortDirectionType"/> values.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>New instance of <see cref="ViewModels.SortDirectionType"/>.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null or foreign value from the target gives UnsetValue, leaving the source
			// untouched.
			if (value is not ComponentModel.ListSortDirection)
				return DependencyProperty.UnsetValue;

			// Relies on the same one-to-one numeric match between the two enums as Convert.
			return (ViewModels.SortDirectionType)(ComponentModel.ListSortDirection)value;
		}
	}
}
