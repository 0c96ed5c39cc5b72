/*
 * Checks BaseFramework's Composer wiring a Debugger with its listeners, its refusal of types that
 * are unregistered or lack constructor values, the Debugger's level filter on a
 * DebugRepositoryListener log file, and AsyncCommandsQueue running commands in order past one that
 * throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BaseFramework.Composition;
using BaseFramework.Core.Exceptions;
using BaseFramework.Diagnostics;
using BaseFramework.Threads;
using Xunit;

namespace LorlaTo.Tests.BaseFramework
{
    public class ServicesTests
    {
        [Fact]
        public void ComposerResolvesDiagnosticsAsCompositionRootRegistersThem()
        {
            var ioc = new Composer();
            // One Debugger instance serves both Debugger and IDebug, as Assert.Same below shows;
            // it is built with Info and every registered IDebugListener.
            ioc.GetTypeSupplier<Debugger>(true).For<Debugger>().For<IDebug>()
               .ObjectCtorParameter(ImportanceType.Info).TypeCtorParameterMany<IDebugListener>().Register();
            // The two strings are the listener's directory and file-name prefix, given as
            // constructor objects.
            ioc.GetTypeSupplier<DebugRepositoryListener>(true).For<DebugRepositoryListener>().For<IDebugListener>()
               .ObjectCtorParameter(Path.GetTempPath()).ObjectCtorParameter("ns").Register();
            ioc.RegisterTypeSupplierFor<ConsoleListener, IDebugListener>(true);

            // The using disposes the resolved Debugger when the test ends.
            using var debugger = ioc.GetOne<Debugger>();
            var debug = ioc.GetOne<IDebug>();
            Assert.Same(debugger, debug);
            Assert.Equal(ImportanceType.Info, debug.Level);
            var listeners = ioc.GetMany<IDebugListener>();
            // Listeners come back in registration order, the repository listener first, and it is
            // the same instance GetOne returns.
            Assert.Equal(2, listeners.Length);
            Assert.Same(ioc.GetOne<DebugRepositoryListener>(), listeners[0]);
            Assert.IsType<ConsoleListener>(listeners[1]);
        }

        [Fact]
        public void ComposerRefusesWhatWasNotRegistered()
        {
            var ioc = new Composer();
            // GetOne throws StateException for an unregistered type unless passed false, which
            // returns null.
            Assert.Throws<StateException>(() => ioc.GetOne<IDebug>());
            Assert.Null(ioc.GetOne<IDebug>(false));

            // The listener's constructor strings were never registered.
            ioc.RegisterTypeSupplierFor<DebugRepositoryListener, IDebugListener>();
            Assert.Throws<StateException>(() => ioc.GetOne<IDebugListener>());
        }

        [Fact]
        public void DebuggerWritesRecordsAtItsLevelToLogFile()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                // At Info level the Warning record is written and the Debug record is not; the
                // file is read only after the debugger is disposed.
                using (var debugger = new Debugger(ImportanceType.Info, new DebugRepositoryListener(dir, "ns")))
                {
                    debugger.Log(ImportanceType.Warning, "scan {0} failed", 7);
                    debugger.Log(ImportanceType.Debug, "too detailed");
                }

                // Exactly one file matching the ns_ prefix and .log extension is created in the
                // directory.
                var text = File.ReadAllText(Assert.Single(Directory.GetFiles(dir, "ns_*.log")));
                // The record shows "(W)" for Warning and the message with 7 put in its place.
                Assert.Contains("(W) > scan 7 failed", text);
                Assert.DoesNotContain("too detailed", text);
            }
            finally
            {
                // Deletes the directory with its log file even when an assertion fails.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AsyncCommandsQueueRunsCommandsInOrderPastAFailure()
        {
            var done = new List<int>();
            Exception caught = null;
            using (var queue = new AsyncCommandsQueue())
            {
                queue.UnhandledExceptionCaught += (s, a) => caught = a.UnhandledException;
                // The first command sleeps 50 ms, so getting 1, 2, 3 shows the later ones wait for
                // it instead of overtaking it.
                queue.Enqueue(new Action<int>(i => { Thread.Sleep(50); done.Add(i); }), 1);
                // The throw does not stop the queue; the handler receives an exception whose
                // InnerException is this InvalidOperationException.
                queue.Enqueue(new Action(() => throw new InvalidOperationException()));
                queue.Enqueue(new Action<int>(done.Add), 2);
                queue.Enqueue(new Action<int>(done.Add), 3);
                queue.Wait();
            }

            Assert.Equal(new[] { 1, 2, 3 }, done);
            Assert.IsType<InvalidOperationException>(caught.InnerException);
        }
    }
}
