/*
 * Handles editor semantic-parse requests by running the supplied parser over the request's text
 * and wrapping each resulting code unit with the line/column-to-offset converter. If that
 * succeeds, the parser sets itself as the request's parse data, so consumers read Units, TopUnit
 * and HasErrors from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.SyntaxEditor;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Domain.Common.Logging;

namespace BRIRETO.Clients.Charts.Custom.IDE.SyntaxEditor
{
	class EasyLanguageParser : ISemanticParserServiceProcessor, ISemanticParseData
	{
		public delegate int PositionToOffsetConverter(int line, int col);

		internal List<ELCompilationUnit> Units;
		private readonly Parser _parser;
		private readonly PositionToOffsetConverter _positionConverter;

		public EasyLanguageParser(Parser parser, PositionToOffsetConverter converter)
		{
			_parser = parser;
			_positionConverter = converter;
		}

		/// <summary>
		/// Returns the last unit; this fails if no parse has completed yet or if the parse produced
		/// no units.
		/// </summary>
		public ELCompilationUnit TopUnit { get { return Units[Units.Count - 1]; } }

		public string Key { get { return "EasyLanguageParser"; } }
		public void Process(SemanticParserServiceRequest request)
		{
			try
			{
				_parser.scanner.buffer = new TextReaderBuffer(request.TextBufferReader);
				_parser.scanner.InitBuffer();
				_parser.scanner.IsReturnComments = true;
				_parser.Parse();

				Units = new List<ELCompilationUnit>(_parser.Units.Count);
				foreach (CodeSmallUnit unit in _parser.Units)
					Units.Add(new ELCompilationUnit(unit, _positionConverter));

				// Set only after every unit is wrapped. If anything throws, the exception is
				// logged and this call does not attach the parser to the request.
				request.SemanticParseData = this;
			}
			catch (Exception e)
			{
				Log.WriteLine(Severity.Error, "EasyLanguageParser Exception: {0}", e);
			}
		}

		public bool HasErrors
		{
			get
			{
				// Before the first parse reaches the wrapping step, Units is null, so no errors
				// are reported.
				if (Units != null)
					return Units.Any(unit => unit.HasErrors);

				return false;
			}
		}
	}
}
