/*
 * Pairs a predicate on a value with the message used when that predicate fails; Obeyed just
 * evaluates the predicate.
 */
using System;

namespace Torritix.Common.UI
{
    internal class ValidationRule<T>
    {
        private Predicate<T> Rule { get; }
        public string ErrorExplanation { get; }

        internal ValidationRule(Predicate<T> valueCheck, string errorExplanation)
        {
            Rule = valueCheck;
            ErrorExplanation = errorExplanation;
        }

        internal bool Obeyed(T value)
        {
            return Rule(value);
        }
    }
}
