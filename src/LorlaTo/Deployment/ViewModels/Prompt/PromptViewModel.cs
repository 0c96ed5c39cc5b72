/*
 * Backs a yes/no confirmation dialog. It picks the localized caption and question for a PromptType
 * and stores the user's answer in IsConfirmed on the IPrompt it was given. The two commands take
 * the dialog window as their parameter, so either button first records its answer and then closes
 * the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using LorlaTo.Deployment.Models;
using LorlaTo.Deployment.Localization;

namespace LorlaTo.Deployment.ViewModels.Prompt
{
    public enum PromptType
    {
        CancelOperation,
        CancelOperationAndQuitInstaller
    }

    public class PromptViewModel : ViewModel
    {
        private readonly IPrompt Prompt;
        
        public string Caption { get; }

        public string Question { get; }

        public string YesBtnText { get; }

        public string NoBtnText { get; }

        public Command YesCmd { get; }

        public Command NoCmd { get; }

        public PromptViewModel(IPrompt prompt, PromptType type)
        {
            if (prompt == null)
            {
                throw new ArgumentNullException(nameof(prompt), "The value of the parameter is null.");
            }

            // Rejects integers cast to PromptType that match no member, so the constructor never
            // reaches the empty-string default branches below.
            if (!Enum.IsDefined(typeof (PromptType), type))
            {
                throw new InvalidEnumArgumentException(nameof(type), (int) type, typeof (PromptType));
            }

            Prompt = prompt;

            Caption = GetCaption(type);
            Question = GetQuestion(type);

            YesBtnText = Lang.PMT_YES_BUTTON_TEXT;
            NoBtnText = Lang.PMT_NO_BUTTON_TEXT;

            YesCmd = new Command(OnYesCmd);
            NoCmd = new Command(OnNoCmd);
        }

        private string GetCaption(PromptType type)
        {
            switch (type)
            {
                case PromptType.CancelOperation:
                    return Lang.PMT_CAPTION_CANCEL;
                case PromptType.CancelOperationAndQuitInstaller:
                    return Lang.PMT_CAPTION_CANCEL_AND_QUIT;
                default:
                    return string.Empty;
            }
        }

        private string GetQuestion(PromptType type)
        {
            switch(type)
            {
                case PromptType.CancelOperation:
                    return Lang.PMT_CANCEL_OPERATION;
                case PromptType.CancelOperationAndQuitInstaller:
                    return Lang.PMT_CANCEL_OPERATION_AND_QUIT_INSTALLER;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The only place the answer is stored, and both commands set it before closing the window.
        /// </summary>
        private void Answer(bool confirmed)
        {
            Prompt.IsConfirmed = confirmed;
        }

        private void OnYesCmd(object parameter)
        {
            Answer(true);
            // The window closes only when the parameter is a Window; any other parameter records
            // the answer but leaves the dialog open.
            if (parameter is Window) ((Window) parameter).Close();
        }

        private void OnNoCmd(object parameter)
        {
            Answer(false);
            if (parameter is Window) ((Window)parameter).Close();
        }
    }
}
