/*
 * A serializable exception that can carry any details object alongside the usual message and inner
 * exception.
 */
using System;
using System.Web;

namespace CascadeDropDown.Component
{
    [Serializable()]
    public class MyException : Exception
    {
        public object ExceptionDetails { get; set; }
        public MyException() {  }
        public MyException(string message) : base(message) { }
        public MyException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// This constructor is used during deserialization and restores only the base Exception
        /// data.
        /// </summary>
        protected MyException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
