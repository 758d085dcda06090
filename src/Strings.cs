namespace SysaVan
{
	/// <summary>
	/// Text used by TrendList.
	/// </summary>
	internal static class Strings
	{
		/// <summary>Message for a trend name that is not in the list; {0} is the name.</summary>
		internal const string Trend_NotFoundFmt = "Trend '{0}' not found.";
		/// <summary>Format of the date label at the cursor line.</summary>
		internal const string DateTimeShortFormat = "yyyy-MM-dd HH:mm";
		/// <summary>Label shown when the first trend has no points.</summary>
		internal const string TrendList_EmptyListString = "N/A";
	}

	/// <summary>
	/// Text used by the TrendProperties dialog.
	/// </summary>
	internal static class UIStrings
	{
		/// <summary>A NaN (automatic) limit is shown blank, which Utils.StringToDouble reads back as NaN.</summary>
		internal const string NaN_STRING = "";
		/// <summary>The field's name in the warnings about a limit.</summary>
		internal const string CATEGORY_DISPLAY = "Display limit";
		/// <summary>Text and caption of the warning when max is not above min.</summary>
		internal const string INVALID_MIN_MAX = "Display maximum must be greater than display minimum";
	}
}
