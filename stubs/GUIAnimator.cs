// Stand-in for the GUIAnimator package: the scripts only name its namespace.
namespace GUIAnimator {
	static class Namespace { }
}
