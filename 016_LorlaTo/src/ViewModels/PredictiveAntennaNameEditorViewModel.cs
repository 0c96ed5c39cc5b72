/*
 * Dialog model for choosing an antenna's vendor and model. illegalNames maps each vendor to the
 * models already taken, and its non-blank keys form the vendor list. Confirming normalizes both
 * names, then checks the model against that vendor's taken models, ignoring case. On a clash the
 * user is offered a revised name. The dialog closes with DialogResult true only when the check
 * passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorlaTo.Core.Data.Projects.Constraints;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    public class PredictiveAntennaNameEditorViewModel : ViewModel
    {
        /// <summary>
        /// Holds the caller's dictionary by reference, so later changes made by the caller are seen
        /// by the uniqueness check.
        /// </summary>
        private readonly Dictionary<string, List<string>> m_IllegalNames;
        private readonly List<string> m_Vendors;
        private string m_Vendor;
        private string m_Model;

        public IEnumerable<string> Vendors
        {
            get
            {
                return (m_Vendors);
            }
        }

        public string Vendor
        {
            get
            {
                return (m_Vendor);
            }
            set
            {
                if (m_Vendor != value)
                {
                    m_Vendor = value;
                    RaisePropertyChangedEvent("Vendor");
                }

            }
        }

        public string Model
        {
            get
            {
                return (m_Model);
            }
            set
            {
                if (m_Model != value)
                {
                    m_Model = value;
                    RaisePropertyChangedEvent("Model");
                }

            }
        }

        public ICommand SelectCommand
        {
            get
            {
                return (Cmd.Create<Window>(delegate (Window window)
                {
                    if (window != null)
                    {
                        if (CheckNameForUniqueness()) window.DialogResult = true;
                    }
                },
                delegate (Window window)
                {
                    // Enabled only when a window is passed and Model contains something other than
                    // whitespace.
                    return (window != null) && !String.IsNullOrWhiteSpace(m_Model);
                }));
            }
        }

        public PredictiveAntennaNameEditorViewModel(string vendor, string model, Dictionary<string, List<string>> illegalNames)
        {
            // Vendor is not checked and may be null. Model and illegalNames must not be null.
            if (model == null) throw new ParameterException("model", model);
            else if (illegalNames == null) throw new ParameterException("illegalNames", illegalNames);

            m_IllegalNames = illegalNames;
            m_Vendors = illegalNames.Where(o => !String.IsNullOrWhiteSpace(o.Key)).Select(o => o.Key).ToList();

            m_Vendor = vendor;
            m_Model = model;
        }

        private bool CheckNameForUniqueness()
        {
            bool checkPassed = true;

            // Writing through the setters raises change events, so the dialog shows the normalized
            // names before the check runs.
            Vendor = Naming.GetLegalFrom(m_Vendor, Naming.Rule.Unified);
            Model = Naming.GetLegalFrom(m_Model, Naming.Rule.Unified);

            List<string> modelsForVendor;
            // Example: if "ap-1" is taken for the vendor, a Model of "AP-1" clashes because the
            // comparison ignores case.
            if (m_IllegalNames.TryGetValue(m_Vendor, out modelsForVendor) && modelsForVendor.Any(o => String.Equals(o, m_Model, StringComparison.InvariantCultureIgnoreCase)))
            {
                checkPassed = false;
                string revision = Naming.Revise(m_Model, modelsForVendor, true, null, false, Naming.Rule.Unified);
                // Answering Yes replaces Model with the revised name and passes the check. Any
                // other answer leaves the dialog open with the normalized names.
                if (Root.Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(revision)) == DgBoxButtonResult.Yes)
                {
                    Model = revision;
                    checkPassed = true;
                }
            }

            return (checkPassed);
        }
    }
}
