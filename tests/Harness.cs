/*
 * Shared xUnit base that keeps each test apart. One temp folder per run holds the settings and the
 * sensor file, each test resets the settings and builds a fresh TEMPer, and helpers reach
 * controls, private fields and timer handlers by name. Tests run one at a time because they share
 * static state and Settings.
 */
using HUM232U;
using HUM232U.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HUM232U.Tests
{
    /// <summary>
    /// The main window as the program makes it, with its Email window, on settings and a sensor file of the test's own.
    /// </summary>
    public abstract class Harness : IDisposable
    {
        /// <summary>
        /// A fresh GUID keeps separate runs apart.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "hum232u-tests-" + Guid.NewGuid().ToString("N"));
        protected readonly TEMPer temper;

        /// <summary>
        /// Runs before any test touches Settings, so XDG_DATA_HOME and the sensor path both point
        /// into Dir from the start.
        /// </summary>
        static Harness()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Dir);
            Environment.SetEnvironmentVariable("HUM232U_SENSOR", Path.Combine(Dir, "sensor.txt"));
        }

        protected Harness()
        {
            // The reset and the empty sensor file come before the form, whose constructor reads
            // utils.
            Settings.Default.Reset();
            Sensor("");
            temper = new TEMPer();
        }

        protected Email email { get { return temper.email; } }

        protected void Sensor(string lines)
        {
            // Spaces become line breaks, so "Temperature=25 HUM=45" writes two entries; values
            // therefore cannot contain spaces.
            File.WriteAllText(Environment.GetEnvironmentVariable("HUM232U_SENSOR"), lines.Replace(' ', '\n'));
        }

        protected T Find<T>(string name) where T : Control
        {
            // Searches nested controls as well; a missing name throws at [0].
            return (T)email.Controls.Find(name, true)[0];
        }

        protected void OpenEmail()
        {
            temper.Show();
            ((Button)temper.Controls.Find("btn_email", true)[0]).PerformClick();
        }

        protected static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        protected static void Tick(object target, string handler)
        {
            // Calls a private handler directly with a null sender, so tests need not wait for the
            // timer.
            target.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { null, EventArgs.Empty });
        }

        protected static bool WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Pumps the message loop so that UI updates and mail results arrive, and gives up
            // after 10 s.
            while (!done() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        public virtual void Dispose()
        {
            email.Dispose();
            temper.Dispose();
        }
    }
}
