/*
 * Copies an exception chain into strings that a data contract can carry: a message, a stack trace
 * and a wrapped inner exception, built recursively by the constructor. ToString prints the chain
 * nested.
 */
using System;
using System.Runtime.Serialization;

namespace Teldetix.Contracts {
    [DataContract]
    public class SerializableExceptionWrapper {
        public const string StackTraceKey = "TeldetixFullStackTrace";

        /// <summary>
        /// A stack trace stored in Data under StackTraceKey takes precedence over ex.StackTrace,
        /// and if that entry is not a string, StackTrace becomes null; a null ex throws
        /// NullReferenceException.
        /// </summary>
        public SerializableExceptionWrapper(Exception ex) {
            Message = ex.Message;
            if(ex.Data.Contains(StackTraceKey)) {
                StackTrace = ex.Data[StackTraceKey] as string;
            } else {
                StackTrace = ex.StackTrace;
            }
            // Recursion wraps each inner exception in turn until one has none.
            if(ex.InnerException?.Data != null) {
                InnerException = new SerializableExceptionWrapper(ex.InnerException);
            }
        }

        [DataMember]
        public string Message {
            get; set;
        }

        [DataMember]
        public string StackTrace {
            get; set;
        }

        [DataMember]
        public SerializableExceptionWrapper InnerException {
            get; set;
        }

        /// <summary>
        /// Inner wrappers are appended through their own ToString; a null InnerException adds
        /// nothing, so the last block ends with an empty InnerException line.
        /// </summary>
        public override string ToString() {
            return "Message: " +
                Message + Environment.NewLine +
                "StackTrace: " + StackTrace + Environment.NewLine +
                "InnerException: " + Environment.NewLine + InnerException;
        }
    }
}
