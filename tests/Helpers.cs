using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using VmsCommandline;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VcPop.Tests
{
    /// <summary>
    /// Runs VcPop's Main with the given arguments on a UI thread of its own, as a command line
    /// would, and reads its window from the test.
    /// </summary>
    internal sealed class ProgramWindow : IDisposable
    {
        private readonly Thread thread;
        private Exception failure;

        /// <summary>
        /// Each popup's beep holds a pool thread while Mono finds no sound card; the popups of
        /// the earlier tests would leave too few for the client of the next one. A control that
        /// is used from another thread than its own throws, as under a debugger.
        /// </summary>
        static ProgramWindow()
        {
            ThreadPool.SetMinThreads(16, 16);
            Control.CheckForIllegalCrossThreadCalls = true;
        }

        public ProgramWindow(params string[] args)
        {
            thread = new Thread(() =>
            {
                try
                {
                    WindowsFormsSynchronizationContext.AutoInstall = false;
                    SynchronizationContext.SetSynchronizationContext(new ThreadContext());
                    typeof(PopUpForm).Assembly.EntryPoint.Invoke(null, new object[] { args });
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Mono lists a window before it knows its thread, and until then Invoke runs the call here.
            Wait(() => (Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired) || !thread.IsAlive, "the window");
            Assert.True(thread.IsAlive, "Main ended: " + failure);
            Form = Application.OpenForms[0];
        }

        public Form Form { get; }

        public T Read<T>(Func<Form, T> read)
        {
            return (T)Form.Invoke(read, Form);
        }

        public Control Find(string name)
        {
            return Read(form => form.Controls.Find(name, true).Single());
        }

        /// <summary>
        /// The log as the popup shows it.
        /// </summary>
        public string Log
        {
            get { return Read(form => form.Controls.OfType<Panel>().Single(panel => panel.GetType() == typeof(Panel)).Controls[0].Text); }
        }

        public void WaitFor(Func<Form, bool> condition, string what)
        {
            Wait(() => Read(condition), what);
        }

        public void WaitForLog(string text)
        {
            Wait(() => Log.Contains(text), "\"" + text + "\" in the log:\n" + Log);
        }

        public static void Wait(Func<bool> condition, string what)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20), "Timed out waiting for " + what);
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            // The newest window first, so that a message box closes before the popup under it,
            // and only after its modal loop has ended, as a person would: a Close handled inside
            // that loop would end it in place of Application.Run.
            while (thread.IsAlive && Application.OpenForms.Count > 0)
            {
                var form = Application.OpenForms[Application.OpenForms.Count - 1];
                form.BeginInvoke(new Action(form.Close));
                Wait(() => !thread.IsAlive || !Application.OpenForms.Cast<Form>().Contains(form), "the window to close");
                Thread.Sleep(500);
            }
            Assert.True(thread.Join(TimeSpan.FromSeconds(20)), "Main did not return after the window closed");
            Wait(() => Application.OpenForms.Count == 0, "the window to close");
        }
    }

    /// <summary>
    /// Mono's WindowsFormsSynchronizationContext posts to the first UI thread of the process, so
    /// each run of the program gets one that posts to its own thread.
    /// </summary>
    internal sealed class ThreadContext : SynchronizationContext
    {
        private readonly Control control = new Control();

        public ThreadContext()
        {
            control.CreateControl();
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            control.BeginInvoke(callback, state);
        }
    }

    /// <summary>
    /// The stand-in VMS server on a free port, with the user admin and the password secret.
    /// </summary>
    internal sealed class StandInServer : IDisposable
    {
        private readonly Process process;
        private readonly StringWriter output = new StringWriter();

        public StandInServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            listener.Stop();
            var server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VmsServer.exe");
            process = Process.Start(new ProcessStartInfo("mono", "\"" + server + "\" " + Port + " admin secret")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            process.OutputDataReceived += (sender, e) => { lock (output) output.WriteLine(e.Data); };
            process.ErrorDataReceived += (sender, e) => { lock (output) output.WriteLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            ProgramWindow.Wait(() => Output.Contains("listening"), "the stand-in server");
        }

        public string Port { get; }

        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        public void Dispose()
        {
            Assert.False(process.HasExited, "The stand-in server ended:\n" + Output);
            process.Kill();
            process.WaitForExit();
        }
    }
}
