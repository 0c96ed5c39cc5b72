/*
 * Connects an export selection view to a descriptor provider. On construction it shows every
 * descriptor name and preselects those marked exportable, then writes each later selection change
 * back to the descriptors' IsExportable flags. Selection is matched by name, so descriptors that
 * share a name end up with the same flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorlaTo.Discover
{
    public class ExportSelectorPresenter
    {
        private readonly IExportSelectorView m_View;
        private readonly IExportNetworkDescriptorsProvider m_Provider;

        public ExportSelectorPresenter(IExportSelectorView view, IExportNetworkDescriptorsProvider provider)
        {
            if (view == null)
            {
                throw new ArgumentNullException(nameof(view), "The parameter value is null.");
            }

            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider), "The parameter value is null.");
            }

            this.m_View = view;
            this.m_Provider = provider;

            var networks = new List<string>(this.m_Provider.Descriptors.Count);
            var selectedNetworks = new List<string>(this.m_Provider.Descriptors.Count);

            foreach (IExportNetworkDescriptor descr in this.m_Provider.Descriptors)
            {
                if (descr.IsExportable)
                {
                    selectedNetworks.Add(descr.Name);
                }

                networks.Add(descr.Name);
            }

            this.m_View.Items = networks;
            this.m_View.SelectedItems = selectedNetworks;
            // Subscribing only after the initial selection is set keeps the filling of the view
            // from writing back to the descriptors.
            this.m_View.SelectedItemsChanged += View_SelectedItemsChanged;
        }

        private void View_SelectedItemsChanged(object sender, EventArgs args)
        {
            var selected = this.m_View.SelectedItems;
            foreach (IExportNetworkDescriptor descr in this.m_Provider.Descriptors)
            {
                // Descriptors whose name is not selected are set to false.
                descr.IsExportable = selected.Contains(descr.Name);
            }
        }
    }
}
