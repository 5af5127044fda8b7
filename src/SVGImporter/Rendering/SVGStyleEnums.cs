/*
 * Style property values for clip path units, clip and fill rules, display modes and visibility; in
 * each enum the first member is the zero default.
 */
namespace SVGImporter.Rendering {
	public enum SVGClipPathUnits
	{
		UserSpaceOnUse,
		ObjectBoundingBox
	}

	public enum SVGClipRule
	{
		nonzero,
		evenodd
	}

	public enum SVGDisplay
	{
		Inline,
		Block,
		Flex,
		InlineBlock,
		InlineFlex,
		InlineTable,
		ListItem,
		RunIn,
		Table,
		TableCaption,
		TableColumnGroup,
		TableHeaderGroup,
		TableFooterGroup,
		TableRowGroup,
		TableCell,
		TableColumn,
		TableRow,
		None
	}

	public enum SVGFillRule
	{
		NonZero,
		EvenOdd
	}

	public enum SVGVisibility
	{
		Visible,
		Hidden,
		Collapse
	}
}
