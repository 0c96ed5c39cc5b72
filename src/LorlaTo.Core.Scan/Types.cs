/*
 * Declares the adapter event handler signature and the adapter states that providers report.
 */
using System;
using LorlaTo.Base.Entities;

namespace LorlaTo.Core.Scan
{
    public delegate void AdapterDescriptionEventHandler(Object sender, AdapterDescriptionEventArgs args);

    public enum AdapterStateType
    {
        Unknown = 0,
        Ready = 1,
        Connected = 2,
        Busy = 3
    }

}
