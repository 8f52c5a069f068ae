/*
 * Carries a task sequence's settings as a mutable value type: name, description, category, boot
 * image, dependent program, duration and program flags.
 */
namespace SccmServices
{
    public struct TaskSequenceProperties
    {
        public string BootImageID { get; set; }
        public string Category { get; set; }
        public string DependentProgram { get; set; }
        public string Description { get; set; }
        public int Duration { get; set; }
        public string Name { get; set; }
        public int ProgramFlags { get; set; }
    }
}
