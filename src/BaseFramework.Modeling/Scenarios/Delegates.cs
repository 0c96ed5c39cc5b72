/*
 * Declares event-handler delegates for scenario events; each takes a sender and generic event
 * arguments whose details type must be a reference type.
 */
using System;

namespace BaseFramework.Modeling.Scenarios
{
    public delegate void ScenarioEventHandler<TDetails>(object sender, ScenarioEventArgs<TDetails> args)
        where TDetails : class;
    public delegate void ScenarioInterruptedEventHandler<TEnum, TDetails>(object sender, ScenarioInterruptedEventArgs<TEnum, TDetails> args)
        where TEnum : System.Enum
        where TDetails : class;
    public delegate void ScenarioProgressChangedEventHandler<TDetails>(object sender, ScenarioProgressChangedEventArgs<TDetails> args)
        where TDetails : class;
}
