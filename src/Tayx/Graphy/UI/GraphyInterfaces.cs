using Tayx.Graphy.Utils.NumString;

namespace Tayx.Graphy.UI
{
    /// <summary>
    /// Implemented by modules that can be placed at a GraphyManager.ModulePosition.
    /// </summary>
    public interface IMovable
    {
        /// <summary>
        /// Sets a new position for the module.
        /// </summary>
        /// <param name="newModulePosition"> The position the module will try to reach</param>
        void SetPosition(GraphyManager.ModulePosition newModulePosition);
    }

    /// <summary>
    /// Implemented by modules that switch GraphyManager.ModuleState; each implementation decides
    /// what silentUpdate suppresses.
    /// </summary>
    public interface IModifiableState
    {
        /// <summary>
        /// Sets a new state for the module.
        /// </summary>
        /// <param name="newState">The state the module will change to</param>
        void SetState(GraphyManager.ModuleState newState, bool silentUpdate);

    }

}
