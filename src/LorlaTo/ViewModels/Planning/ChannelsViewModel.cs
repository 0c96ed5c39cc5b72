using System;
using System.Collections.Generic;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
   /// <summary>
   /// The ViewMode for channels 
   /// </summary>
   public class ChannelsViewModel : OptionsViewModel<RouterBand>
   {

      #region Public methods

      /// <summary>
      /// Class constructor
      /// </summary>
      public ChannelsViewModel(IEnumerable<RouterBand> collection) : base(collection)
      {
      }

      /// <summary>
      /// Gets option for given element.
      /// </summary>
      /// <param name="element">Element to get option for.</param>
      /// <returns>Option as a string.</returns>
      protected override string GetOptionForElement(RouterBand element)
      {
         // The option label is the channel number as text.
         return element.Channel.ToString();
      }

      /// <summary>
      /// Gets check state for given element.
      /// </summary>
      /// <param name="element">The element to get check state for.</param>
      /// <returns>Check state as <see cref="Boolean"/>.</returns>
      protected override Boolean GetCheckStateForElement(RouterBand element)
      {
         return element.IsChecked;
      }

      /// <summary>
      /// Sets check state for given elements.
      /// </summary>
      /// <param name="olds">List of previouslty selected elements.</param>
      /// <param name="news">List of currently selected elements.</param>
      protected override void SetCheckStateForElements(IList<RouterBand> olds, IList<RouterBand> news)
      {
         // All previous selections are cleared before the new ones are set. An element present in
         // both lists ends up checked.
         foreach (var old in olds)
         {
            old.IsChecked = false;
         }

         foreach (var band in news)
         {
            band.IsChecked = true;
         }

      }

      #endregion
   }
}
