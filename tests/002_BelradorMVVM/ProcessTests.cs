/*
 * Tests the process machinery. ProcessCommands runs its body off the caller's thread and enables
 * Stop and Skip only while it runs, and BelradorCommand's CanExecute needs both its enabled flag
 * and its delegate. FileSelectProcessBase drives TimerBase steps through PerformWork: Step counts
 * ticks and can stop itself or set an error, while Proc publishes a status, runs Body and signals
 * Done so the test can wait for the background run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Belrador.MVVM.Commands;
using Belrador.MVVM.Modules.ApplicationStatus.Events;
using Belrador.MVVM.Modules.ApplicationStatus.Publishers;
using Belrador.MVVM.Process;
using Belrador.MVVM.Process.Commands;
using Belrador.MVVM.Timers;
using Prism.Events;
using Xunit;

namespace Belrador.Tests.MVVM
{
    public class ProcessTests
    {
        class Step : TimerBase
        {
            private readonly Action<Step> _OnTick;
            public int Ticks;
            public bool Finished;
            public Step(Action<Step> onTick) : base(new ProcessStatusPublisher(null), 10) { _OnTick = onTick; }
            protected override void Tick() { Ticks++; _OnTick(this); }
            protected override bool Finish() { Finished = true; return true; }
            public void Fail(string error) => SetError(error);
        }

        class Proc : FileSelectProcessBase
        {
            public Func<Proc, bool> Body;
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public Proc(EventAggregator ea) : base(ea, "QA", "G", "sqa", Path.GetTempPath(), false) { }
            protected override bool PerformProcess(object arg)
            {
                SetStatus("run " + Path.GetFileName(SelectedFile));
                bool ok = Body(this);
                CleanUp();
                Done.Set();
                return !ok;
            }
            public bool Work(TimerBase step) => PerformWork(step);
        }

        [Fact]
        public void ProcessCommands_StartRunsOffCallerThread_StopAndSkipOnlyWhileRunning()
        {
            var release = new ManualResetEventSlim();
            var started = new ManualResetEventSlim();
            int caller = Thread.CurrentThread.ManagedThreadId, runner = caller, stops = 0, skips = 0;
            // The body records its thread, signals that it started, then blocks on release. This
            // lets the test inspect the commands while the run is in progress.
            var commands = new ProcessCommands(o => { runner = Thread.CurrentThread.ManagedThreadId; started.Set(); release.Wait(5000); return false; }, () => true);
            commands.StopCommandExecuted += (s, e) => stops++;
            commands.SkipCommandExecuted += (s, e) => skips++;
            Assert.False(commands.StopCommand.CanExecute(null));

            commands.StartCommand.Execute(null);
            Assert.True(started.Wait(5000));
            Assert.NotEqual(caller, runner);
            Assert.False(commands.StartCommand.CanExecute(null));
            Assert.True(commands.StopCommand.CanExecute(null) && commands.SkipCommand.CanExecute(null));
            commands.StopCommand.Execute(null);
            commands.SkipCommand.Execute(null);
            Assert.Equal(1, stops);
            Assert.Equal(1, skips);

            release.Set();
            // Start comes back only after the body returns, which happens once release is set; the
            // spin waits up to 5 s for that.
            SpinWait.SpinUntil(() => commands.StartCommand.CanExecute(null), 5000);
            Assert.True(commands.StartCommand.CanExecute(null));
            // A false second delegate keeps Start disabled even when no run is in progress.
            Assert.False(new ProcessCommands(o => true, () => false).StartCommand.CanExecute(null));
        }

        [Fact]
        public void Command_CanExecuteNeedsEnabledAndDelegate_DisableRaisesChange()
        {
            bool allowed = true;
            int changes = 0;
            var command = new BelradorCommand(o => { }, o => allowed, true);
            command.CanExecuteChanged += (s, e) => changes++;
            Assert.True(command.CanExecute(null));
            command.Disable();
            Assert.False(command.CanExecute(null));
            command.Enable();
            allowed = false;
            Assert.False(command.CanExecute(null));
            // Only Disable and Enable raise CanExecuteChanged. Changing allowed raises nothing, so
            // the count is 2.
            Assert.Equal(2, changes);
        }

        [Fact]
        public void FileSelectProcess_RunsStepOnSelectedFile_PublishesBusyAndStatusUnderItsName()
        {
            var ea = new EventAggregator();
            var busy = new List<bool>();
            var status = new List<string>();
            ea.GetEvent<IsBusyChangedEvent>().Subscribe(e => { lock (busy) busy.Add(e.Value); });
            ea.GetEvent<StatusChangedEvent>().Subscribe(e => status.Add(e.Filter + "/" + e.ProcessGroup + ":" + e.Value));
            bool? stepResult = null;
            // The step stops its own timer on its second tick, and Body hands PerformWork's result
            // back through stepResult.
            var proc = new Proc(ea) { Body = p => (stepResult = p.Work(new Step(s => { if (s.Ticks == 2) s.StopTimer(); }))).Value };
            // Start stays disabled until a file is selected.
            Assert.False(proc.StartCommand.CanExecute(null));

            string file = Path.GetTempFileName();
            try
            {
                proc.SelectedFile = file;
                proc.StartCommand.Execute(null);
                Assert.True(proc.Done.Wait(5000));
            }
            finally { File.Delete(file); }

            Assert.True(stepResult);
            Assert.False(proc.IsBusy);
            // Busy is published as true when the run starts and false when it ends. Status
            // messages carry the process's filter QA and group G.
            Assert.Equal(new[] { true, false }, busy);
            Assert.Equal("QA/G:run " + Path.GetFileName(file), status[0]);
        }

        [Theory]
        [InlineData("finish", true)]
        [InlineData("skip", true)]
        [InlineData("error", false)]
        [InlineData("timeout", false)]
        [InlineData("abort", false)]
        public void StepEngine_EndingDecidesResult(string ending, bool succeeded)
        {
            // Work is called directly on the test thread, not through StartCommand.
            var proc = new Proc(null);
            var step = new Step(s =>
            {
                if (ending == "finish" && s.Ticks == 2) s.StopTimer();
                if (ending == "skip") proc.SkipCommand.Execute(null);
                if (ending == "abort") proc.StopCommand.Execute(null);
                if (ending == "error") s.Fail("bad");
            });
            // Only the timeout case relies on the 50 ms limit; the others get a minute so that
            // they end by their own means.
            step.TimeOut = TimeSpan.FromMilliseconds(ending == "timeout" ? 50 : 60000);

            Assert.Equal(succeeded, proc.Work(step));
            // Whatever the ending, the step's Finish runs.
            Assert.True(step.Finished);
        }
    }
}
