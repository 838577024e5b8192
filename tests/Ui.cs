/*
 * Windows Forms code needs an STA thread, so every test body runs on one background STA thread
 * that drains a shared queue. Run queues a test, blocks until it finishes, and rethrows any
 * failure on the calling thread. The static constructor also loads the first translation set into
 * Program.Texts before any test runs. Until pumps messages while waiting for a condition, and
 * Field reads private fields by reflection.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using PBrowser;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs every Windows Forms test on one STA thread, with the texts of the shipped translations
    /// file, and pumps that thread's messages while a test waits.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Run adds actions to this queue and the single worker takes them one at a time, so test
        /// bodies never overlap.
        /// </summary>
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

        public static readonly string TranslationsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages.xml");

        static Ui()
        {
            var thread = new Thread(() =>
            {
                foreach (var action in Work.GetConsumingEnumerable())
                    action();
            });
            // Nothing calls CompleteAdding, so the loop never ends; marking the thread as
            // background lets the process exit anyway.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            Program.Texts = Languages.Load(TranslationsFile).AppTextTranslations.First();
        }

        public static void Run(Action test)
        {
            ExceptionDispatchInfo error = null;

            using (var done = new ManualResetEventSlim())
            {
                Work.Add(() =>
                {
                    try
                    {
                        test();
                    }
                    catch (Exception e)
                    {
                        // Capturing keeps the original stack trace when the exception is rethrown
                        // on the caller's thread.
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        // Setting the event in finally means the caller is released even when the
                        // test throws.
                        done.Set();
                    }
                });
                done.Wait();
            }

            if (error != null)
                error.Throw();
        }

        /// <summary>
        /// Pumps messages until the condition holds, for five seconds at most.
        /// </summary>
        public static bool Until(Func<bool> condition, double seconds = 5)
        {
            var end = DateTime.Now.AddSeconds(seconds);

            while (!condition() && DateTime.Now < end)
            {
                // DoEvents pumps messages for the current thread, so this should be called from
                // inside a test queued by Run.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // The condition is checked once more after the timeout, so a change at the last moment
            // still counts.
            return condition();
        }

        public static T Field<T>(object owner, string name)
        {
            // GetField returns null for a missing name or for a private field declared on a base
            // class, which makes GetValue throw.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
