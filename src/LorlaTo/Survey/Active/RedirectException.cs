/*
 * Carries the URI a response redirected to; the constructor throws ParameterException when that
 * URI is null, so ResponseUri is never null.
 */
using System;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Survey.Active
{
    /// <summary>
    /// Custom exception - redirect
    /// </summary>
    public class RedirectException : Exception
    {
        public Uri ResponseUri { get; }

        public RedirectException(Uri uri)
        {
            if (uri == null)
                throw new ParameterException("uri", uri);

            ResponseUri = uri;
        }
    }
}
