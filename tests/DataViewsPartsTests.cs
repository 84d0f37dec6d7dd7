/*
 * Checks three small helpers of the data-view library on their own, with no window: a weak event
 * handler, a relay command and a type activator.
 */
using System;
using App.UndoRedo;
using MindFusion.DataViews.Silverlight;
using Xunit;

namespace Tests
{
    public class DataViewsPartsTests
    {
        class Listener
        {
            public object Sender;
            public void OnEvent(object sender, EventArgs e) { Sender = sender; }
        }

        event EventHandler<EventArgs> Raised;

        [Fact]
        public void WeakHandlerDeliversToItsListener()
        {
            var listener = new Listener();
            // The WeakHandler is converted to an EventHandler<EventArgs> as it is added; the local
            // listener stays referenced until the assert, so it is still alive when the event is
            // raised.
            Raised += new WeakHandler<EventArgs>(listener.OnEvent);
            Raised(this, EventArgs.Empty);
            Assert.Same(this, listener.Sender);
        }

        [Fact]
        public void RelayCommandRunsItsActionAndAsksItsPredicate()
        {
            object executed = null;
            bool raised = false;
            var command = new RelayCommand(p => executed = p, p => p is string);
            command.CanExecuteChanged += (s, e) => raised = true;
            command.Execute("x");
            RelayCommand.RaiseCanExecuteChanged(command);
            Assert.Equal("x", executed);
            // The predicate accepts only strings, so "y" passes and the integer 1 does not.
            Assert.True(command.CanExecute("y"));
            Assert.False(command.CanExecute(1));
            Assert.True(raised);
        }

        [Fact]
        public void TypeActivatorCreatesInstancesOfItsType()
        {
            Assert.IsType<TimeRangeCollection>(new TypeActivator(typeof(TimeRangeCollection)).CreateInstance());
        }
    }
}
