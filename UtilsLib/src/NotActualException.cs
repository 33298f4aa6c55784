/*
 * Exception type that carries no message or data beyond those of Exception.
 */
using System;

namespace UtilsLib
{
    public class NotActualException : Exception
    {
        public NotActualException()
        {
        }
    }
}
