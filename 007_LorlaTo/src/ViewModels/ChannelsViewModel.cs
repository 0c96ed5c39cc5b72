/*
 * Presents access points as channel options. Each element's option text is its channel base
 * number, and its check state is read from IsChecked. Check changes are applied by clearing
 * IsChecked on the old elements and setting it on the new ones.
 */
using System.Collections.Generic;

using LorlaTo.ViewModels.Commands;

namespace LorlaTo.ViewModels
{
    public class ChannelsViewModel : OptionsViewModel<AccessPointViewModel>
    {
        public ChannelsViewModel(IEnumerable<AccessPointViewModel> collection) : base(collection)
        {
        }

        protected override string GetOptionForElement(AccessPointViewModel element)
        {
            if (element == null)
            {
                return null;
            }

            return element.AccessPointDescription.Channel.BaseNumber.ToString();
        }

        protected override bool GetCheckStateForElement(AccessPointViewModel element)
        {
            return element != null && element.IsChecked;
        }

        /// <summary>
        /// Clearing runs before setting, so an element that appears in both lists ends up checked.
        /// Null entries in either list are skipped.
        /// </summary>
        protected override void SetCheckStateForElements(IList<AccessPointViewModel> olds, IList<AccessPointViewModel> news)
        {
            foreach (var item in olds)
            {
                if (item != null)
                {
                    item.IsChecked = false;
                }
            }

            foreach (var item in news)
            {
                if (item != null)
                {
                    item.IsChecked = true;
                }
            }
        }
    }
}
