/*
 * Carries a status value, a free-text message and an optional stack frame back to a caller. The
 * message defaults to an empty string and the stack frame stays null until it is set through its
 * property, since no constructor takes one.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
namespace Belrador.Common.Models.Communications
{
    [DebuggerStepThrough()]
    public class StatusObject
    {
        private Status _Status;
        private string _Message = "";
        private StackFrame _StackFrame;

        public StatusObject()
        {
        }

        public StatusObject(Status Status)
        {
            _Status = Status;
        }

        public StatusObject(Status Status, string Message)
        {
            _Status = Status;
            _Message = Message;
        }

        public Status Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }

        public StackFrame StackFrame
        {
            get { return _StackFrame; }
            set { _StackFrame = value; }
        }
    }
}
