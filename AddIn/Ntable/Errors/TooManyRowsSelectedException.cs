/*
 * Exception types for table building. TooManyRowsSelectedException records a row count alongside
 * its message. Four types derive from BaseTabulationException and pass either a message with a row
 * and column index, or only a message, to that base. SourceTypeIsNotSelectedException carries no
 * message or data of its own.
 */
using System;
using Teldetix.Errors;

namespace Teldetix.Ntable.Errors
{
    public class TooManyRowsSelectedException : Exception
    {
        public TooManyRowsSelectedException(string message, int count) : base(message)
        {
            Count = count;
        }

        /// <summary>
        /// Set only by the constructor because the setter is private, so a handler reads the same
        /// count that was passed in when the exception was thrown.
        /// </summary>
        public int Count { get; private set; }
    }

    public class ExcessQueryOrBasisException : BaseTabulationException
    {
        public ExcessQueryOrBasisException(string message, int rowIndex, int columnIndex) : base(message, rowIndex, columnIndex) { }
        public ExcessQueryOrBasisException(string message) : base(message) { }
    }

    public class NoQueryException : BaseTabulationException
    {
        public NoQueryException(string message, int rowIndex, int columnIndex) : base(message, rowIndex, columnIndex) { }
        public NoQueryException(string message) : base(message) { }
    }

    public class RawDataActiveRowsException : BaseTabulationException
    {
        public RawDataActiveRowsException(string message, int rowIndex, int columnIndex) : base(message, rowIndex, columnIndex) { }
        public RawDataActiveRowsException(string message) : base(message) { }
    }

    public class RawDataColumnException : BaseTabulationException
    {
        public RawDataColumnException(string message, int rowIndex, int columnIndex) : base(message, rowIndex, columnIndex) { }
        public RawDataColumnException(string message) : base(message) { }
    }

    public class SourceTypeIsNotSelectedException : Exception
    {
        public SourceTypeIsNotSelectedException()
        {
        }
    }
}
