/*
 * Backs a modal yes/no dialog by holding the caption, the question and the localized button texts.
 * Each button command writes the choice into the shared IPrompt and then sets IsClosed, after
 * which the caller reads the answer, as MainViewModel.Cancel does.
 */
using System;
using System.Windows;

using LorlaTo.Deployment.Models;
using LorlaTo.Deployment.Localization;

namespace LorlaTo.Deployment.ViewModels.Alerts
{
 public class YesNoRequestViewModel : ViewModel
 {
   /// <summary>
   /// Supplied by the caller, which reads IsConfirmed after the dialog has closed.
   /// </summary>
   private readonly IPrompt Answer;

   public string Caption { get; }

   public string Question { get; }

   public string YesBtnText { get; }

   public string NoBtnText { get; }

   public Cmd YesCmd { get; }

   public Cmd NoCmd { get; }

   public YesNoRequestViewModel(IPrompt answer, string caption, string message)
    {
      #region validation

      // All three arguments are required, but an empty caption or message is accepted.
      if (answer == null)
      {
        throw new ArgumentNullException("answer", "The value of the parameter is null.");
      }

      if (caption == null)
      {
        throw new ArgumentNullException("caption", "The value of the parameter is null.");
      }

      if (message == null)
      {
        throw new ArgumentNullException("message", "The value of the parameter is null.");
      }

      #endregion

      this.Answer = answer;

      this.Caption = caption;
      this.Question = message;

      this.YesBtnText = LangBridge.PMT_YES_BUTTON_TEXT;
      this.NoBtnText = LangBridge.PMT_NO_BUTTON_TEXT;

      this.YesCmd = new Cmd(this.OnYesCmd);
      this.NoCmd = new Cmd(this.OnNoCmd);
    }

   private void OnYesCmd(object parameter)
    {
      this.Answer.IsConfirmed = true;
      this.IsClosed = true;
    }

   private void OnNoCmd(object parameter)
    {
      this.Answer.IsConfirmed = false;
      this.IsClosed = true;
    }
 }
}
