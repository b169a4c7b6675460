/*
 * Lists editor commands by group: editing, bookmarks, member lists and info, outlining, macros,
 * text statistics and window splitting.
 */
namespace BRIRETO.Clients.Charts.Custom.IDE;

enum AppAction
{
	/// <summary>
	/// No member has an explicit value, so each equals its position: EditCut = 0 and EditCopy = 2.
	/// Inserting or reordering members renumbers every later one.
	/// </summary>
	EditCut,
	EditCutAndAppend,
	EditCopy,
	EditCopyAndAppend,
	EditPaste,
	EditDelete,
	EditUndo,
	EditRedo,
	EditIndent,
	EditOutdent,
	EditConvertTabsToSpaces,
	EditConvertSpacesToTabs,
	EditTabifySelectedLines,
	EditUntabifySelectedLines,
	EditCommentSelection,
	EditUncommentSelection,
	EditMakeLowercase,
	EditMakeUppercase,
	EditToggleCase,
	EditCapitalize,
	EditDeleteHorizontalWhitespace,
	EditTrimTrailingWhitespace,
	EditDeleteLine,
	EditDuplicateLine,
	EditDeleteBlankLines,
	EditTransposeLines,
	EditTransposeWords,
	EditTransposeCharacters,
	EditToggleBookmark,
	EditEnableBookmark,
	EditNextBookmark,
	EditPreviousBookmark,
	EditClearBookmarks,
	EditListMembers,
	EditParameterInfo,
	EditQuickInfo,
	EditCompleteWord,
	OutliningHideSelection,
	OutliningToggleOutliningExpansion,
	OutliningToggleAllOutlining,
	OutliningStopOutlining,
	OutliningStopHidingCurrent,
	OutliningStartAutomaticOutlining,
	ToolsMacrosCancel,
	ToolsMacrosPause,
	ToolsMacrosRecord,
	ToolsMacrosRun,
	ToolsTextStatistics,
	WindowNoSplits,
	WindowSplitFourWay,
	WindowSplitHorizontally,
	WindowSplitVertically
}
