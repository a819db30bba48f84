/*
 * Exception type that carries a message and, through the second constructor, the exception that
 * caused it.
 */
namespace Prireto.Common.Core.Exceptions;

public class CoreConfigurationException : Exception
{
    public CoreConfigurationException(string message) : base(message)
    {
    }

    public CoreConfigurationException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
