/*
 * Declares a sealed, serializable exception whose three constructors each pass their arguments
 * unchanged to the base Exception, adding no fields or behavior.
 */
using System;
using System.Security.Permissions;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    [Serializable]
    public sealed class GetCollectionRuleException : Exception
    {
        public GetCollectionRuleException()
            : base()
        {
        }

        public GetCollectionRuleException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the original error as InnerException so callers can inspect the underlying cause.
        /// </summary>
        public GetCollectionRuleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
