/*
 * Defines two exception types for aborting an operation; one carries the selected-row count along
 * with its message.
 */
using System;

namespace Teldetix.Ntable.Errors
{
    public class CellIsEditingException : Exception{}

    public class TooMuchRowsAreSelectedException : Exception
    {
        public int Count { get; private set; }
        public TooMuchRowsAreSelectedException(string message, int count)
            : base(message)
        {
            Count = count;
        }

        
    }
}
