/*
 * Gradient usage setting: Always, Auto or Never, with Always as the zero default.
 */
namespace SVGImporter {
	public enum SVGUseGradients {
		Always,
		Auto,
		Never
	}
}
