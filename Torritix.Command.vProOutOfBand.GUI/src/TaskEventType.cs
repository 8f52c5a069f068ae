namespace Torritix.Command.vProOutOfBand.GUI
{
    /// <summary>
    /// What happened to a task that a wizard saved (<see cref="TaskEventArgs"/>): it was created or edited.
    /// The wizards name the two events in several ways; each pair holds the same two values.
    /// </summary>
    public enum TaskEventType
    {
        Create,
        Edit,

        // The names the wizards use for the events above.
        Add = Create,
        ADDED = Create,
        CreatedTask = Create,
        Update = Edit,
        UPDATED = Edit,
        EditedTask = Edit,
    }
}
