// Stand-in for the engine's UnityEngine.Serialization namespace; the scripts use none of it.
namespace UnityEngine.Serialization { }
