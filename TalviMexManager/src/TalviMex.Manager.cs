/*
 * Builds an immutable unit description from either a relation expression or a pair of conversion
 * term arrays. In both forms, the stored terms have their decimal symbols changed from
 * GlobalParams.DecimalSymbolStandard to GlobalParams.DecimalSymbol once, at construction. Any
 * later change to those settings does not touch existing instances.
 */
using System;
using TalviMex.Manager;
using IOMan = System.IO;
namespace TalviMex.Manager {
	public class UnitDefinition {
		private string text;
		private Term[] relation;
		private Term[] convertFrom;
		private Term[] convertTo;
		private string description;
		private UnitType type;
		private bool baseUnit;
		public string Text {
			get {
				return this.text;
			}
		}
		public Term[] Relation {
			get {
				return this.relation;
			}
		}
		public Term[] ConvertFrom {
			get {
				return this.convertFrom;
			}
		}
		public Term[] ConvertTo {
			get {
				return this.convertTo;
			}
		}
		public string Description {
			get {
				return this.description;
			}
		}
		public UnitType Type {
			get {
				return this.type;
			}
		}
		public bool BaseUnit {
			get {
				return this.baseUnit;
			}
		}
		/// <summary>
		/// Parses the relation into terms before correcting decimal symbols. A null or empty
		/// relation leaves Relation null. ConvertFrom and ConvertTo stay null, and BaseUnit stays
		/// false.
		/// </summary>
		public UnitDefinition(string text, string relation, string description, UnitType type) {
			this.text = text;
			if (!string.IsNullOrEmpty(relation)) {
				this.relation = Converter.ToTermsStandard(relation);
				Converter.CorrectExpressionTerms(ref this.relation, GlobalParams.DecimalSymbolStandard, GlobalParams.DecimalSymbol);
			} else {
				this.relation = null;
			}
			this.description = description;
			this.type = type;
		}
		/// <summary>
		/// Runs the four-argument constructor first and then sets the base-unit flag.
		/// </summary>
		public UnitDefinition(string text, string relation, string description, UnitType type, bool baseUnit) : this(text, relation, description, type) {
			this.baseUnit = baseUnit;
		}
		/// <summary>
		/// Both arrays are corrected by reference, and the call may replace the stored array.
		/// Relation stays null and BaseUnit false.
		/// </summary>
		public UnitDefinition(string text, Term[] convertFrom, Term[] convertTo, string description, UnitType type) {
			this.text = text;
			this.convertFrom = convertFrom;
			Converter.CorrectExpressionTerms(ref this.convertFrom, GlobalParams.DecimalSymbolStandard, GlobalParams.DecimalSymbol);
			this.convertTo = convertTo;
			Converter.CorrectExpressionTerms(ref this.convertTo, GlobalParams.DecimalSymbolStandard, GlobalParams.DecimalSymbol);
			this.description = description;
			this.type = type;
		}
	}
}
