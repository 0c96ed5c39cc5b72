/*
 * Builds the four texts of the activation success screen once, from the activated licence type,
 * and exposes them as read-only properties.
 */
using LorlaTo.Base.Enums;
using LorlaTo.Resources.Strings;

using System;

using BaseFramework.Exceptions;
using BaseFramework.ViewModels;


namespace LorlaTo.ViewModels
{
    public class ActivationSuccessViewModel : ViewModel
    {
        private readonly String m_Caption;
        private readonly String m_Header;
        private readonly String m_Description;
        private readonly String m_SeeMore;


        /// <summary>
        /// Undefined enum values are rejected. Defined types with no matching case get an empty
        /// description.
        /// </summary>
        public ActivationSuccessViewModel(LicenseType type)
        {
            if(!Enum.IsDefined(typeof(LicenseType), type))
                throw new ParameterException(nameof(type), type);

            m_Caption = Doc.Caption_ActivationSuccess;
            m_Header = String.Format(Doc.Text_ActivationSuccessHeader, DocHelper.FormatLicenseType(type));
            // Technician variants share the text of their base tier, so Pro and ProTechnician both
            // get the Pro description.
            m_Description = type switch
            {
                LicenseType.Home => Doc.Text_DescriptionHome,
                LicenseType.Pro or LicenseType.ProTechnician => Doc.Text_DescriptionPro,
                LicenseType.Enterprise or LicenseType.EnterpriseTechnician => Doc.Text_DescriptionEnterprise,
                _ =>String.Empty
            };
            m_SeeMore = Doc.Text_SeeMore;
        }


        /// <summary>
        /// All four values are set in the constructor, so these getters only return stored strings
        /// and never raise change events.
        /// </summary>
        public String Caption => m_Caption;
        public String Header => m_Header;
        public String Description => m_Description;
        public String SeeMore => m_SeeMore;
    }
}
