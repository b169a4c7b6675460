/*
 * Lists compiler error codes, covering casting, declarations, syntax, functions, plotting, trading
 * and attributes.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Compiler;

enum ErrorCode
{
	/// <summary>
	/// Only this member has an explicit value, so each later code equals its position:
	/// RepeatedDeclarationOfVariable = 1 and TypeIsNotDefined = 2. Inserting a member shifts every
	/// code after it.
	/// </summary>
	IncorrectCasting = 0,
	RepeatedDeclarationOfVariable,
	TypeIsNotDefined,
	DeclaredTypeDiffersFromInitialExpression,
	UnknownSymbol,
	HasNoAccessToArrayHistory,
	HasNoAccessToHistory,
	NumericExpressionExpected,
	LogicExpressionExpected,
	DataStreamExpected,
	SeriesExpected,
	ArrayTypeExpected,
	ArrayInputIsNotAllowed,
	UnexpectedBreak,
	UnknownAttribute,
	MisusedAttribute,
	RepeatedDefaultSwitchCase,
	InternalCompilerError,
	SyntaxError,
	SemanticError,
	WrongFunctionDeclaration,
	RepeatedFunctionDeclaration,
	WrongNumberFunctionArguments,
	WrongLParam,
	UnassignedVariable,
	SimpleStringExpected,
	WrongStringOperation,
	UnsupportedAttribute,
	IncorrectPlotStatement,
	PlottingIsNotAllowed,
	TradingIsNotAllowed,
	TotalIsNotExpected,
	CloseIsExpected,
	OrderTypeIsExpected,
	WrongByRefArgument,
	CannotCompileUnit,
	SystemError,
	IncorrectPlotStyle,
	NoPlotFound,
	UnsupportedInitialExpression,
	MissedExpression,
	Unsupported,
	RepeatedIndicatorDeclaration,
	ExternalTypeIsNotSupported,
	ReservedWord,
	IncorrectWatchVariablesAttribute
}
