/*
 * Exception that carries the number of rows involved alongside its message, read through Count.
 */
using System;

namespace Teldetix.Errors
{
    public class TooMuchRowsAreSelectedException : Exception
    {
        public TooMuchRowsAreSelectedException(string message, int count)
            : base(message)
        {
            Count = count;
            
        }

        public int Count { get;private set; }
    }
}
