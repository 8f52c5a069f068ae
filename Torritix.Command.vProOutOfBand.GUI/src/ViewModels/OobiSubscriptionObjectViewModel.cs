/*
 * Turns one subscription and its status rollup into a list row. The three rollup values are
 * computed once, in the constructor, from the StatusRollupObject, and they do not change
 * afterward. A newer state therefore needs a new row. A null rollup gives None for all three
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Indications.API;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// One row of the subscriptions list: a subscription (a policy applied to clients) with where its
    /// operation stands over all its clients.
    /// </summary>
    public class OobiSubscriptionObjectViewModel : ViewModel
    {
        public OobiSubscriptionObjectViewModel(SubscriptionObject subscriptionObject, StatusRollupObject rollup)
        {
            SubscriptionObject = subscriptionObject;
            OperationRollup = GetOperationRollup(rollup);
            ModifierRollup = GetModifierRollup(rollup);
            StatusRollup = GetStatusRollup(rollup);
        }

        public SubscriptionObject SubscriptionObject { get; }

        public string Name => SubscriptionObject.Name;

        public string Policy => SubscriptionObject.Policy;

        /// <summary>
        /// A null client list reads as empty, so ClientsString gives an empty string. The list
        /// ["pc1", "pc2"] gives "pc1, pc2".
        /// </summary>
        public List<string> Clients => SubscriptionObject.Clients ?? new List<string>();

        public string ClientsString => string.Join(", ", Clients);

        public SubscriptionOperationRollupTypes OperationRollup { get; }

        public SubscriptionModifierRollupTypes ModifierRollup { get; }

        public SubscriptionStatusRollupTypes StatusRollup { get; }

        /// <summary>
        /// Only Subscribe and Unsubscribe have values of their own. Any other operation, such as
        /// CreateSubscription, maps to Unknown.
        /// </summary>
        private static SubscriptionOperationRollupTypes GetOperationRollup(StatusRollupObject rollup)
        {
            if (rollup == null)
                return SubscriptionOperationRollupTypes.None;
            switch (rollup.Operation)
            {
                case OperationTypes.Subscribe: return SubscriptionOperationRollupTypes.Subscribe;
                case OperationTypes.Unsubscribe: return SubscriptionOperationRollupTypes.Unsubscribe;
                default: return SubscriptionOperationRollupTypes.Unknown;
            }
        }

        /// <summary>
        /// Only None and Stop are mapped. Any other modifier, such as StopSubscribe, maps to
        /// Unknown.
        /// </summary>
        private static SubscriptionModifierRollupTypes GetModifierRollup(StatusRollupObject rollup)
        {
            if (rollup == null)
                return SubscriptionModifierRollupTypes.None;
            switch (rollup.Modifier)
            {
                case OperationModifiers.None: return SubscriptionModifierRollupTypes.None;
                case OperationModifiers.Stop: return SubscriptionModifierRollupTypes.Stop;
                default: return SubscriptionModifierRollupTypes.Unknown;
            }
        }

        /// <summary>
        /// The state over all clients: pending while any client waits, running while any is being
        /// worked on, completed (with errors when any failed) once all are done; with a stop asked
        /// for, stopping until no client waits or runs, then stopped (completely when no client got
        /// done).
        /// </summary>
        private static SubscriptionStatusRollupTypes GetStatusRollup(StatusRollupObject rollup)
        {
            // A null or empty status list gives None.
            if (rollup == null || rollup.StatusList == null || rollup.StatusList.Count == 0)
                return SubscriptionStatusRollupTypes.None;

            List<StatusTypes> statuses = rollup.StatusList;
            // Ready and PendingRetry both count as waiting, and Processing counts as running.
            bool waiting = statuses.Any(s => s == StatusTypes.Ready || s == StatusTypes.PendingRetry);
            bool running = statuses.Contains(StatusTypes.Processing);
            bool stopRequested = rollup.Modifier == OperationModifiers.Stop;

            // Under a stop, running is checked before waiting. [Processing, Ready] gives Stopping,
            // [Ready, Success] gives PendingStop, [Stopped, Stopped] gives StoppedCompletely, and
            // [Stopped, Success] gives Stopped.
            if (stopRequested)
            {
                if (running)
                    return SubscriptionStatusRollupTypes.Stopping;
                if (waiting)
                    return SubscriptionStatusRollupTypes.PendingStop;
                return statuses.All(s => s == StatusTypes.Stopped)
                    ? SubscriptionStatusRollupTypes.StoppedCompletely
                    : SubscriptionStatusRollupTypes.Stopped;
            }

            // Without a stop, the checks run in this order: running, waiting, then finished.
            // [Success, Failure, Processing] gives Running, [Success, Success] gives Completed,
            // and [Success, Failure] gives CompletedWithErrors.
            if (running)
                return SubscriptionStatusRollupTypes.Running;
            if (waiting)
                return SubscriptionStatusRollupTypes.Pending;
            if (statuses.All(s => s == StatusTypes.Success))
                return SubscriptionStatusRollupTypes.Completed;
            if (statuses.All(s => s == StatusTypes.Success || s == StatusTypes.Failure))
                return SubscriptionStatusRollupTypes.CompletedWithErrors;
            // A Stopped status among otherwise finished ones, such as [Success, Stopped], gives
            // Stopped. Without a Stopped status, any status outside those checked above gives
            // Unknown.
            if (statuses.Contains(StatusTypes.Stopped))
                return SubscriptionStatusRollupTypes.Stopped;
            return SubscriptionStatusRollupTypes.Unknown;
        }
    }
}
