/*
 * Races two threads, each with its own owner object, on Set of the same fresh StringScope in each
 * of 20000 rounds, and fails if any scope ends up counting more than one.
 */
using System.Threading;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using Xunit;

namespace LorlaTo.Tests.Base
{
    public class StringScopeTests
    {
        [Fact]
        public void TwoThreadsNeverGetTheSameString()
        {
            const int rounds = 20000;
            var scopes = new StringScope[rounds];
            for (int i = 0; i < rounds; i++)
                scopes[i] = new StringScope();
            // The two-party barrier releases both threads into the same round together, so their
            // Set calls actually overlap.
            var barrier = new Barrier(2);
            ThreadStart set = () =>
            {
                var owner = new object();
                for (int i = 0; i < rounds; i++)
                {
                    barrier.SignalAndWait();
                    // The thread that is refused gets a ParameterException, which is ignored so
                    // that it can go on to the next round.
                    try { scopes[i].Set(owner, "name"); }
                    catch (ParameterException) { }
                }
            };
            var first = new Thread(set);
            var second = new Thread(set);
            first.Start();
            second.Start();
            first.Join();
            second.Join();

            int shared = 0;
            foreach (var scope in scopes)
                if (scope.Count > 1) shared++;
            Assert.Equal(0, shared);
        }
    }
}
