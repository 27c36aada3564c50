/*
 * Exception for remote API errors. Nothing here assigns the status code, so GetStatusCode returns
 * 0.
 */
using System;

internal sealed class RemoteApiException : ApplicationException
{
    private int _statusCode;

    public RemoteApiException(string message) : base(message)
    {
    }

    public int GetStatusCode()
    {
        return _statusCode;
    }
}
