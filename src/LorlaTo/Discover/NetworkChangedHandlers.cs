/*
 * Delegate for events that carry a NetworkEventArgs.
 */
using System.Windows.Forms;

namespace LorlaTo.Discover
{
    public delegate void NetworkEventHandler(object sender, NetworkEventArgs e);
}
