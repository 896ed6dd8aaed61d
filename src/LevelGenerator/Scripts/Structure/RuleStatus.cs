/*
 * Lists three rule states: NotSatisfied (zero), then Satisfied, then Completed.
 */
namespace LevelGenerator.Scripts.Structure
{
    public enum RuleStatus
    {
        NotSatisfied, Satisfied, Completed
    }
}
