/*
 * Backs the dialog that creates a new project or building. The constructor picks the captions,
 * naming rule and default name for the subject type, adjusts that name against the reserved names,
 * and registers which inputs are validated. TryShow runs the dialog through App.Navigator and, on
 * a true result, copies Name and Description into a NewProjectDialogResult. Validation messages
 * come from OnDataErrorInfoProperty. The reserved-name check runs only when the create command
 * executes, where the user may accept a proposed replacement name.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.ViewModels;
using BaseFramework.Exceptions;
using LorlaTo.Views;
using LorlaTo.Base.Helpers;
using Naming = LorlaTo.Base.Helpers.Constraints.Naming;
using BaseStrings = LorlaTo.Resources.Strings.Doc;
using Strings = LorlaTo.Resources.Strings.DocHelper;

#endregion

namespace LorlaTo.ViewModels {

	#region Public & internal types
	public sealed class NewProjectViewModel : DataErrorInfoViewModel, IDisposable {

		#region Private fields
		private bool m_IsDisposed;
		private readonly NewProjectDialogSubjectType m_SubjectType;
		private readonly Naming.Rule m_NamingRule;
		private readonly List<string> m_ReservedNames;
		private string m_Caption;
		private string m_Name;
		private string m_NameLabel;
		private string m_Description;
		private string m_DescriptionLabel;
		#endregion

		#region Public properties
		/// <summary>Caption of dialog</summary>
		public string Caption => m_Caption;

		/// <summary>Caption of edit box</summary>
		public string NameLabel => m_NameLabel;

		/// <summary>Caption of edit box</summary>
		public string DescriptionLabel => m_DescriptionLabel;

		/// <summary>Name of project or building</summary>
		public string Name {
			get => m_Name;
			set {
				// Null is rejected. Any other string, including an empty one, is stored and then
				// judged by OnDataErrorInfoProperty.
				if (value == null) throw new PropertyAssignmentException(value, nameof(Name));
				if (m_Name != value) {
					m_Name = value;
					RaisePropertyChangedEvent(nameof(Name));
				}
			}
		}

		/// <summary>Description of building</summary>
		public string Description {
			get => m_Description;
			set {
				if (value == null) throw new PropertyAssignmentException(value, nameof(Description));
				if (m_Description != value) {
					m_Description = value;
					RaisePropertyChangedEvent(nameof(Description));
				}
			}
		}

		/// <summary>Create action</summary>
		public ICommand CreateCommand => Cmd.Create<Window>(
			window => {
				// Execution repeats the can-execute checks and then runs the uniqueness check,
				// which may show an alert. Setting DialogResult on a window shown as a dialog
				// closes it with a true result. If the user declines the proposed name, nothing is
				// set and the dialog stays open.
				if (window != null && HasDataErrors() == false && CheckNameForUniqueness()) {
					window.DialogResult = true;
				}
			},
			window => window != null && HasDataErrors() == false
		);
		#endregion

		#region Public static methods

		/// <summary>Show dialog</summary>
		public static bool TryShow(NewProjectDialogSubjectType subjectType, IEnumerable<string> reservedNames, out NewProjectDialogResult result) {
			bool returnValue = false;
			result = null;

			// check params
			if (!Enum.IsDefined(typeof(NewProjectDialogSubjectType), subjectType)) {
				throw new ParameterException(nameof(subjectType), subjectType);
			}
			if (reservedNames == null) {
				throw new ParameterException(nameof(reservedNames), reservedNames);
			}

			var model = new NewProjectViewModel(subjectType, reservedNames);
			// When the dialog ends without a true result, result stays null and the method returns
			// false.
			if (App.Navigator.Dialog<NewProjectWindow>(model)) {

				// result
				result = new NewProjectDialogResult(model.Name, model.Description);
				returnValue = true;
			}

			return returnValue;
		}
		#endregion

		#region Constructor/destructor
		public NewProjectViewModel(NewProjectDialogSubjectType subjectType, IEnumerable<string> reservedNames) {

			// check params
			if (!Enum.IsDefined(typeof(NewProjectDialogSubjectType), subjectType)) {
				throw new ParameterException(nameof(subjectType), subjectType);
			}
			if (reservedNames == null) {
				throw new ParameterException(nameof(reservedNames), reservedNames);
			}

			m_IsDisposed = false;
			m_SubjectType = subjectType;
			// Copying the sequence into a list enumerates it once and keeps later changes by the
			// caller from affecting the checks.
			m_ReservedNames = new List<string>(reservedNames);

			// create properties
			switch (subjectType) {
				case NewProjectDialogSubjectType.Project:
					m_Caption = BaseStrings.Caption_NewProject;
					m_NameLabel = BaseStrings.Text_ProjectNameProperty;
					m_DescriptionLabel = BaseStrings.Text_DescriptionProperty;
					m_NamingRule = Naming.Rule.Project;
					m_Name = Strings.GetDefaultProjectName();
					break;

				case NewProjectDialogSubjectType.Building:
					m_Caption = BaseStrings.Caption_NewBuilding;
					m_NameLabel = BaseStrings.Text_BuildingNameProperty;
					m_DescriptionLabel = BaseStrings.Text_DescriptionProperty;
					m_NamingRule = Naming.Rule.Building;
					m_Name = Strings.GetDefaultBuildingName();
					break;

				default: // unknown type
					// Reached for any defined enum value other than Project and Building.
					throw new ParameterException(nameof(subjectType), subjectType);
			}

			// revise name (yes, default name can be incorrect)
			m_Name = Naming.Revise(m_Name, m_ReservedNames, true, null, false, m_NamingRule);

			// other properties
			m_Description = string.Empty;

			// register properties as input
			RegisterDataErrorInfoProperty(nameof(Name));
			// Description is validated only for projects. For buildings it is never registered,
			// and OnDataErrorInfoProperty returns no message for it either.
			if (subjectType == NewProjectDialogSubjectType.Project) {
				RegisterDataErrorInfoProperty(nameof(Description));
			}
		}
		#endregion

		#region IDisposable
		/// <summary>
		/// Only records that disposal happened; nothing else is released.
		/// </summary>
		public void Dispose() {
			if (!m_IsDisposed) {
				m_IsDisposed = true;
			}
		}
		#endregion

		#region DataErrorInfoViewModel
		/// <summary>
		/// Returns null when the named property is valid or is not one this dialog checks.
		/// Otherwise it returns the message shown for that property.
		/// </summary>
		protected override string OnDataErrorInfoProperty(string name) {
			string result = null;

			switch (name) {
				case nameof(Name):
					// The message lists the characters that the current naming rule forbids,
					// filled into the format string.
					if (Naming.IsLegal(m_Name, m_NamingRule) == false) {
						result = string.Format(BaseStrings.Text_IllegalName, Naming.GetIllegalCharactersInString(m_NamingRule));
					}
					break;

				case nameof(Description):
					if (m_SubjectType == NewProjectDialogSubjectType.Project) {
						if (Constraints.IsDescriptionLegal(m_Description) == false) {
							result = BaseStrings.Text_IllegalDescription;
						}
					}
					break;
			}

			return result;
		}
		#endregion

		#region Private methods
		/// <summary>Check name for uniqueness. Try to assign replacement name.</summary>
		private bool CheckNameForUniqueness() {
			// The comparison ignores case under the invariant culture, so if "Office" is reserved,
			// a typed "office" counts as taken. Returns true when the name is free or when the
			// user accepts the replacement.
			bool returnValue = true;

			// is name reserved?
			if (m_ReservedNames.Any(o => string.Equals(o, m_Name, StringComparison.InvariantCultureIgnoreCase))) {

				// propose the revised replacement name
				returnValue = false;
				var name = Naming.Revise(m_Name, m_ReservedNames, true, null, false, m_NamingRule);
				// Only a Yes in the alert accepts the revised name. Assigning it through the Name
				// property raises the change, so the view shows the new name.
				if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(name)) == DgBoxButtonResult.Yes) {
					Name = name;
					returnValue = true;
				}
			}

			return returnValue;
		}
		#endregion
	}
	#endregion
}
