// Stand-in for the plug-in namespaces Facebook.MiniJSON (Facebook SDK's JSON helper) and P31RestKit (Prime31's
// REST kit): declared empty, since the scripts only name them in `using` lines and call nothing in them.
namespace Facebook.MiniJSON { }

namespace P31RestKit { }
