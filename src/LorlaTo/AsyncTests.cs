/*
 * Logs numbered control points, each with the managed thread id, around work moved onto a task, so
 * the order and thread of every step can be seen. Each test starts a delegate with
 * Task.Factory.StartNew and passes the optional IDebug as the task state. The delegate logs,
 * sleeps 2000 ms and logs again. Tests 1, 2 and 3 differ in how the caller waits: not at all, by
 * awaiting a Task, or by awaiting a Task<int> that carries a result. Each test also has a variant
 * that writes the work as a local lambda.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using BaseFramework.Diagnostics;

namespace LorlaTo
{
    public static class AsyncTests
    {
        /// <summary>
        /// DoSomeOperations_1 is async void and cannot be awaited, so control returns here at its
        /// first await and point 6 is logged without waiting for points 3 to 5. Point 3 runs on
        /// another thread and may print before or after 6. Points 4 and 5 follow only after the
        /// 2000 ms sleep.
        /// </summary>
        public static void RunTest_1(IDebug debug = null)
        {
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 1");
            DoSomeOperations_1(debug);
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 6");
        }
        private static async void DoSomeOperations_1(IDebug debug = null)
        {
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 2");
            // Point 5 runs as a continuation once the task finishes. Without a synchronization
            // context it may run on a different thread than point 2.
            await Task.Factory.StartNew(DoBackgroundOperations_1, debug);
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 5");
        }
        /// <summary>
        /// The IDebug arrives as the object state. When the caller passed null, both pattern tests
        /// fail and nothing is logged, but the sleep still happens. The second test binds a new
        /// name because the first pattern variable is still in scope but not definitely assigned
        /// there.
        /// </summary>
        private static void DoBackgroundOperations_1(object state)
        {
            if (state is IDebug debug)
                debug.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 3");
            Thread.Sleep(2000);
            if (state is IDebug debug2)
                debug2.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 4");
        }
        // This does the same that previously mentioned functions
        public static async void RunTest_1_Inlined(IDebug debug = null)
        {
            // Here the awaiting method is the public entry point itself, so point 4 always follows
            // point 3. The caller of this async void method regains control at the await and has
            // no way to wait for the end.
            Action<object> DoBackgroundOperations = (object state) =>
            {
                if (state is IDebug stateDebug)
                    stateDebug.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 2");
                Thread.Sleep(2000);
                if (state is IDebug stateDebug2)
                    stateDebug2.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 3");
            };

            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 1");
            await Task.Factory.StartNew(DoBackgroundOperations, debug);
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 4");
        }

        /// <summary>
        /// The inner method returns a Task and is awaited, so point 6 comes only after point 5,
        /// unlike RunTest_1. This method is still async void, so its own caller resumes at the
        /// first await.
        /// </summary>
        public static async void RunTest_2(IDebug debug = null)
        {
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 1");
            await DoSomeOperations_2(debug);
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 6");
        }
        private static async Task DoSomeOperations_2(IDebug debug = null)
        {
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 2");
            await Task.Factory.StartNew(DoBackgroundOperations_2, debug);
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 5");
        }
        private static void DoBackgroundOperations_2(object state)
        {
            if (state is IDebug debug)
                debug.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 3");
            Thread.Sleep(2000);
            if (state is IDebug debug2)
                debug2.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 4");
        }
        // This does the same that previously mentioned functions
        public static async void RunTest_2_Inlined(IDebug debug = null)
        {
            Action<object> DoBackgroundOperations = (object state) =>
            {
                if (state is IDebug stateDebug)
                    stateDebug.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 2");
                Thread.Sleep(2000);
                if (state is IDebug stateDebug2)
                    stateDebug2.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 3");
            };

            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 1");
            await Task.Factory.StartNew(DoBackgroundOperations, debug);
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 4");
        }

        public static async void RunTest_3(IDebug debug = null)
        {
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 1");
            // rs receives 50, the value returned by the background delegate and passed up through
            // DoSomeOperations_3. Point 6 and the "rs = 50" line are logged after point 5.
            int rs = await DoSomeOperations_3(debug);
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 6");
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: rs = {rs}");
        }
        private static async Task<int> DoSomeOperations_3(IDebug debug = null)
        {
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 2");
            // StartNew<int> with a Func<object, int> yields a Task<int>, and awaiting that task
            // unwraps the int.
            int rs = await Task.Factory.StartNew<int>(DoBackgroundOperations_3, debug);
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 5");
            return rs;
        }
        private static int DoBackgroundOperations_3(object state)
        {
            if (state is IDebug debug)
                debug.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 3");
            Thread.Sleep(2000);
            // The fixed result is handed back through the task. With no debug the call still takes
            // about 2 s and returns 50.
            int rs = 50;
            if (state is IDebug debug2)
                debug2.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 4");
            return rs;
        }
        // This does the same that previously mentioned functions
        public static async void RunTest_3_Inlined(IDebug debug = null)
        {
            // A Func is used instead of an Action so that the task yields an int. The numbering
            // runs one lower than in DoBackgroundOperations_3 because there is no middle method
            // logging its own point.
            Func<object, int> DoBackgroundOperations = (object state) =>
            {
                if (state is IDebug stateDebug)
                    stateDebug.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 2");
                Thread.Sleep(2000);
                int value = 50;
                if (state is IDebug stateDebug2)
                    stateDebug2.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 3");
                return value;
            };

            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 1");
            int rs = await Task.Factory.StartNew<int>(DoBackgroundOperations, debug);
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: Control Point # 4");
            debug?.Log(ImportanceType.Info, $"Thread #{Thread.CurrentThread.ManagedThreadId}: rs = {rs}");
        }
    }
}
