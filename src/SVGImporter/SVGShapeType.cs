					/*
					 * Shape layer kinds: none, fill, stroke or antialiasing.
					 */
					using UnityEngine;

					namespace SVGImporter {
					public enum SVGShapeType {
						NONE,
						FILL,
						STROKE,
						ANTIALIASING
					}
					}
