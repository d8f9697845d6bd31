// Stand-in for the Unity engine (UnityEngine): placeholder until the engine stand-in lands.
namespace UnityEngine { }
