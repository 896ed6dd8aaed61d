// Stand-in for the Graphy performance monitor: the two enums its interfaces name, and an empty
// namespace the scripts import.
namespace Tayx.Graphy
{
    public class GraphyManager
    {
        public enum ModulePosition { }

        public enum ModuleState { }
    }
}

namespace Tayx.Graphy.Utils.NumString { }
