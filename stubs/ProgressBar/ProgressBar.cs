// Stand-in for the ProgressBar UI package (not here): the scripts import its namespace but use nothing in it.
namespace ProgressBar {
	// A namespace only exists for other assemblies through a type in it.
	internal static class NamespaceHolder {
	}
}
