/*
 * Event data carrying one Network, stored as given, even null.
 */
using System;

namespace LorlaTo.Discover
{
    public class NetworkEventArgs : EventArgs
    {
        public Network Network { get; }

        public NetworkEventArgs(Network network)
        {
            this.Network = network;
        }
    }
}
