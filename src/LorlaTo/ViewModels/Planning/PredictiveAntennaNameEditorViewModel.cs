/*
 * Edits an antenna's vendor and model name in a dialog and refuses to confirm a model name already
 * taken for the chosen vendor. The constructor stores the starting names, the vendor list offered
 * for selection and a map from vendor to taken model names. SelectCommand becomes available once a
 * window is passed and the model is not blank. On execution the names are normalized and checked,
 * and only a passing check sets the dialog result to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// A view model for <see cref="PredictiveAntennaNameEditor"/>.
    /// </summary>
    public class PredictiveAntennaNameEditorViewModel : ViewModel
    {
        #region FIELDS
        /// <summary>
        /// Keyed by vendor name; each list holds model names that may not be reused for that
        /// vendor, compared without regard to case.
        /// </summary>
        private readonly Dictionary<string, List<string>> m_IllegalNames;
        private readonly List<string> m_Vendors;
        private string m_Vendor;
        private string m_Model;
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets the vendors.
        /// </summary>
        public IEnumerable<string> Vendors => m_Vendors;

        public string Vendor
        {
            get => m_Vendor;
            set
            {
                if (m_Vendor != value)
                {
                    m_Vendor = value;
                    RaisePropertyChangedEvent(nameof(Vendor));
                }
            }
        }

        public string Model
        {
            get => m_Model;
            set
            {
                if (m_Model != value)
                {
                    m_Model = value;
                    RaisePropertyChangedEvent(nameof(Model));
                }
            }
        }

        #endregion

        #region COMMANDS

        /// <summary>
        /// Gets the select command. 
        /// </summary>
        public ICommand SelectCommand => Cmd.Create<Window>(
            (window) =>
            {  
                // When the check fails and the user declines the suggested name, the dialog result
                // is left unset, so the dialog stays open for another edit.
                if (window != null && CheckNameForUniqueness())
                {
                    window.DialogResult = true;
                }
            },
            (window) => window != null && !string.IsNullOrWhiteSpace(m_Model));

        #endregion

        #region COMSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveAntennaNameEditorViewModel"/> class.
        /// </summary>
        /// <param name="vendor">The vendor.</param>
        /// <param name="model">The model.</param>
        /// <param name="illegalNames">The illegal names.</param>
        /// <param name="vendorNames"> The vendor names.</param>
        /// <exception cref="BaseFramework.Exceptions.ParameterException">model, illegalNames or vendorNames</exception>
        public PredictiveAntennaNameEditorViewModel(string vendor, string model, Dictionary<string, List<string>> illegalNames, List<string> vendorNames)
        {
            // Vendor may be null and is not checked here; the dictionary and vendor list are kept
            // as passed, not copied.
            if (model == null)
            {
                throw new ParameterException(nameof(model), model);
            }

            if (illegalNames == null)
            {
                throw new ParameterException(nameof(illegalNames), illegalNames);
            }

            if (vendorNames == null)
            {
                throw new ParameterException(nameof(vendorNames), vendorNames);
            }

            m_IllegalNames = illegalNames;
            m_Vendors = vendorNames;
            m_Vendor = vendor;
            m_Model = model;
        }

        #endregion
        
        #region METHODS

        /// <summary>
        /// Checks the name for uniqueness.
        /// </summary>
        /// <returns>true if names unique else false</returns>
        private bool CheckNameForUniqueness()
        {
            string revisedName;
            bool result = true;
            // Both names are normalized through the properties, so bound fields show the
            // normalized text before the lookup uses it.
            Vendor = Naming.GetLegalFrom(m_Vendor);
            Model = Naming.GetLegalFrom(m_Model);
            
            // For example, with "Omni" taken under the current vendor, a model of "OMNI" counts as
            // a conflict because the comparison ignores case; a vendor absent from the map never
            // conflicts.
            if (m_IllegalNames.TryGetValue(m_Vendor, out var modelNames) && modelNames.Any(o => string.Equals(o, m_Model, StringComparison.InvariantCultureIgnoreCase)))
            {
                result = false;
                revisedName = Naming.Revise(m_Model, modelNames);
                // Answering Yes adopts the revised name and lets the dialog close; any other
                // answer returns false.
                if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)) == DgBoxButtonResult.Yes)
                {
                    Model = revisedName;
                    result = true;
                }
            }

            return result;
        }

        #endregion
    }
}
