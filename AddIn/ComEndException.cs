/*
 * Exception wrapping a COMException whose Message appends the inner exception's message.
 */
using System;
using System.Runtime.InteropServices;

namespace Teldetix
{
    public class ComEndException : Exception
    {
        public ComEndException() : base() { }

        public ComEndException(COMException exception)
            : base("COM Exception occurs!", exception) { }

        protected ComEndException(string message, Exception innerException)
            : base(message, innerException) { }

        public override string Message
        {
            get
            {
                if (this.InnerException == null)
                    return base.Message;
                // Looks only one level deeper: it uses the inner exception's own inner message if
                // there is one, otherwise the inner message, after a space.
                return $"{base.Message} {(this.InnerException.InnerException ?? this.InnerException).Message}";
            }
        }
    }
}
