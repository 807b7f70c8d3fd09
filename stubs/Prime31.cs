// Stand-in for the Prime31 ReplayKit plug-in: Panel_ReplayKit imports its namespace and calls nothing in it.
namespace Prime31 {
	internal class ReplayKit { }
}
