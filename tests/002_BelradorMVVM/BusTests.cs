/*
 * Runs the bus base classes over a shared EventAggregator. A PubBindableBase sends a property name
 * that a SubBindableBase hears, and the typed pair carries a payload to another thread until the
 * subscriber is disposed. ApplicationUpTimePublisher reports the time elapsed since the start time
 * it is given.
 */
using System;
using System.Threading;
using Belrador.MVVM.Models.Base;
using Belrador.MVVM.Modules.ApplicationStatus.Events;
using Belrador.MVVM.Modules.ApplicationStatus.Publishers;
using Prism.Events;
using Xunit;

namespace Belrador.Tests.MVVM
{
    public class BusTests
    {
        public class ValueArgs : EventArgs { public int Value { get; set; } }
        public class ValueEvent : PubSubEvent<ValueArgs> { }

        class NamePublisher : PubBindableBase
        {
            public NamePublisher(EventAggregator ea) : base(ea) { }
            public int X { get; set; }
            /// <summary>
            /// The name is taken from the expression () =&gt; X, so the subscriber should hear "X".
            /// </summary>
            public void Raise() => RaiseOnPropertyChanged(() => X);
        }

        class NameSubscriber : SubBindableBase
        {
            public string Heard;
            public NameSubscriber(EventAggregator ea) : base(ea) { }
            protected override void OnChangeCallBack(Belrador.MVVM.Events.PropertyChangedEventArgs e) => Heard = e.PropertyName;
        }

        class ValuePublisher : PubBindableBase<ValueEvent, ValueArgs>
        {
            public ValuePublisher(EventAggregator ea) : base(ea) { }
            public void Send(int v) => RaiseEvent(new ValueArgs { Value = v });
        }

        class ValueSubscriber : SubBindableBase<ValueEvent, ValueArgs>
        {
            public readonly ManualResetEventSlim Got = new ManualResetEventSlim();
            public int Value, ThreadId;
            public ValueSubscriber(EventAggregator ea) : base(ea) { }
            protected override void OnChangeCallBack(ValueArgs e)
            {
                Value = e.Value; ThreadId = Thread.CurrentThread.ManagedThreadId; Got.Set();
            }
        }

        [Fact]
        public void PropertyNameReachesSubscriber()
        {
            var ea = new EventAggregator();
            // The subscriber is built before the publisher raises, so it is already listening. The
            // local keeps it referenced while the event goes out.
            var sub = new NameSubscriber(ea);
            new NamePublisher(ea).Raise();
            Assert.Equal("X", sub.Heard);
        }

        [Fact]
        public void TypedValueArrivesOnBackgroundThread_AndNotAfterDispose()
        {
            var ea = new EventAggregator();
            var sub = new ValueSubscriber(ea);
            var pub = new ValuePublisher(ea);
            pub.Send(7);
            Assert.True(sub.Got.Wait(5000));
            Assert.Equal(7, sub.Value);
            // The callback ran on a thread other than the test's, so the value is waited for
            // through Got rather than read at once.
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, sub.ThreadId);

            sub.Dispose();
            sub.Got.Reset();
            pub.Send(8);
            // After Dispose, the second send must not arrive within 300 ms, and Value keeps the
            // earlier 7.
            Assert.False(sub.Got.Wait(300));
            Assert.Equal(7, sub.Value);
        }

        [Fact]
        public void UpTimeIsMeasuredFromTheStartTime()
        {
            var ea = new EventAggregator();
            TimeSpan? upTime = null;
            ea.GetEvent<ApplicationUpTimeChangedEvent>().Subscribe(e => upTime = e.Value);
            new ApplicationUpTimePublisher(ea, DateTime.Now.AddMinutes(-90)).UpdateUpTime();
            // The range allows one minute for the time between DateTime.Now here and the
            // publisher's own reading of the clock.
            Assert.InRange(upTime.Value, TimeSpan.FromMinutes(90), TimeSpan.FromMinutes(91));
        }
    }
}
