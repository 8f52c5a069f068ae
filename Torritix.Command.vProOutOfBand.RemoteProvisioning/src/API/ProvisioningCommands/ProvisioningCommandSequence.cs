using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands
{
    // internal: The constructor is internal. It should only be instantiated via the
    //           ProvisioningCommandSequenceBuilder.
    // sealed: The instantiation and initialization of this object is controlled
    //         via the ProvisioningCommandSequenceBuilder, so it doesn't make
    //         sense for someone to inherit from this class.
    public sealed class ProvisioningCommandSequence : IProvisioningCommand
    {
        /// <summary>
        /// The list is held by reference, not copied, so later additions through the builder show
        /// up in this sequence.
        /// </summary>
        internal ProvisioningCommandSequence(IList<ProvisioningCommandEntry> commandEntries)
        {
            _commandEntries = commandEntries;
        }

        /// <summary>
        /// Commands run in order. A failed optional command is skipped, and a failed required
        /// command stops the run and returns false.
        /// </summary>
        public bool Execute()
        {
            for (int i = 0; i < _commandEntries.Count; i++)
            {
                ProvisioningCommandEntry entry = _commandEntries[i];
                bool requiredCommand = entry.Required;

                bool isSuccess = ExecuteCommandEntryWithRetries(entry);

                if (!isSuccess && requiredCommand)
                {
                    // Rollback happens only when every command in the whole sequence can undo, not
                    // just the ones already run.
                    if (CanUndo())
                    {
                        Rollback(i);
                    }
                    return false;
                }
            }
            
            return true;
        }

        private bool ExecuteCommandEntryWithRetries(ProvisioningCommandEntry entry)
        {
            return PerformPredicateWithRetries(entry, SafelyExecuteCommand);
        }

        /// <summary>
        /// Exceptions are turned into a plain failure, so they are retried instead of escaping
        /// Execute.
        /// </summary>
        private bool SafelyExecuteCommand(IProvisioningCommand command)
        {
            try
            {
                return command.Execute();
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool PerformPredicateWithRetries(ProvisioningCommandEntry entry, Predicate<IProvisioningCommand> predicate)
        {
            IProvisioningCommand command = entry.Command;
            bool requiredCommand = entry.Required;
            bool isSuccess = true;

            // Up to 5 attempts with a 30 second sleep after each failure, including the last.
            // Worst case is 5 × 30 = 150 seconds per command.
            for (int attempt = 0; attempt < _attemptCount; attempt++)
            {
                isSuccess = predicate(command);
                if (isSuccess)
                {
                    break;
                }

                Thread.Sleep(_retryDelay);
            }
            return isSuccess;
        }

        /// <summary>
        /// Walks backwards from the given index, undoing each entry with the same retry policy as
        /// Execute.
        /// </summary>
        private bool Rollback(int currentCommandIndex)
        {
            if (currentCommandIndex < 0 || currentCommandIndex > _commandEntries.Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            bool isUndoSuccessful = true;
            // The failed command at index i is also undone, not only the ones that succeeded
            // before it.
            for (int i = currentCommandIndex; i >= 0; i--)
            {
                ProvisioningCommandEntry entry = _commandEntries[i];
                IProvisioningCommand command = entry.Command;
                bool requiredCommand = entry.Required;

                bool isSuccess = UndoCommandEntryWithRetries(entry);

                // We need to check both the isSuccess and requiredCommand to handle this logic for evaluating the
                // 'isUndoSuccessful' variable. The example is if we have commands AX and BX and after
                // processing command AX successfully, command BX failed and cannot be undone successfully, we
                // will arrive here and decide to retry because AX returned a successful value. As a result,
                // 'isSuccess' must be evaluated along with 'requiredCommand'.
                isUndoSuccessful = isUndoSuccessful && (isSuccess || !requiredCommand);
                
                if (!isUndoSuccessful)
                {
                    break;
                }
                
                Thread.Sleep(_retryDelay);
            }

            return isUndoSuccessful;
        }

        private bool UndoCommandEntryWithRetries(ProvisioningCommandEntry entry)
        {
            return PerformPredicateWithRetries(entry, this.SafelyUndoCommand);
        }

        private bool SafelyUndoCommand(IProvisioningCommand command)
        {
            try
            {
                return command.Undo();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Undoes the whole sequence, starting from the last entry.
        /// </summary>
        public bool Undo()
        {
            int currentCommandIndex = _commandEntries.Count - 1;
            return Rollback(currentCommandIndex);
        }

        // We'll need to return true if each command can undo, otherwise we'll return false
        public bool CanUndo()
        {
            // An empty sequence returns true here, because All over no elements is true.
            return _commandEntries.All(
                entry => (entry.Command).CanUndo()
            );
        }

        private readonly IList<ProvisioningCommandEntry> _commandEntries;
        /// <summary>
        /// The attempt count and delay apply to both Execute and Undo.
        /// </summary>
        private const int _attemptCount = 5;
        private const int _retryDelay = 30 * 1000;           // 30 seconds
    }
}
