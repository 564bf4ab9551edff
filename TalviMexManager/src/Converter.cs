/*
 * A recursive-descent parser. Each precedence level parses its operands by calling the next
 * tighter level, then appends its own operator. Because operators are appended after their
 * operands, result is built in postfix order. An instance holds the text, the position and the
 * decimal symbol for one parse. Parse starts at Definition and rejects any text left over. ToTerms
 * uses the current decimal symbol, and ToTermsStandard uses the standard one.
 */
using System;
using System.Collections.Generic;
namespace TalviMex.Manager {
	/// <summary>
	/// Reads infix text into postfix terms. From the loosest binding to the tightest: the
	/// definition ':', the relations (≡ &lt; &gt; ≤ ≥ ≠), + and -, * and /, the unary minus and
	/// '^' (right to left). A parenthesised part is followed by a bracket term.
	/// </summary>
	public class Converter {
		private string text;
		private int pos;
		private char decimalSymbol;
		/// <summary>
		/// Terms are appended only after their children, which gives postfix order. For example,
		/// "1+2*3" becomes 1 2 3 * +.
		/// </summary>
		private List<Term> result = new List<Term>();

		private Converter(string text, char decimalSymbol) {
			this.text = text;
			this.decimalSymbol = decimalSymbol;
		}
		public static Term[] ToTerms(string text) {
			return Parse(text, GlobalParams.DecimalSymbol);
		}
		public static Term[] ToTermsStandard(string text) {
			return Parse(text, GlobalParams.DecimalSymbolStandard);
		}
		/// <summary>
		/// Rewrites the decimal symbol of every number operand.
		/// </summary>
		public static void CorrectExpressionTerms(ref Term[] expression, char from, char to) {
			foreach (Term term in expression) {
				// Only operands that start with a digit or with the old symbol are treated as
				// numbers, so names are left alone. Going from '.' to ',', "1.5" becomes "1,5".
				if (term.Type == TermType.Operand && term.Text.Length > 0 && (Char.IsDigit(term.Text[0]) || term.Text[0] == from)) {
					term.Text = term.Text.Replace(from, to);
				}
			}
		}
		private static Term[] Parse(string text, char decimalSymbol) {
			Converter converter = new Converter(text, decimalSymbol);
			converter.Definition();
			// Text that is left over is an error. In "2 3", the parse stops after 2 and Peek then
			// sees '3'.
			if (converter.Peek() != '\0') {
				throw new EvaluationException(Error.SyntaxError);
			}
			return converter.result.ToArray();
		}
		private char Peek() {
			// Peek also moves pos past any whitespace, so after a call, pos points at the
			// character it returned. At the end of the text it returns '\0'.
			while (this.pos < this.text.Length && Char.IsWhiteSpace(this.text[this.pos])) {
				this.pos++;
			}
			return this.pos < this.text.Length ? this.text[this.pos] : '\0';
		}
		private void Expect(char c) {
			if (this.Peek() != c) {
				throw new EvaluationException(Error.SyntaxError);
			}
			this.pos++;
		}
		private void Add(string text, TermType type, int childCount) {
			this.result.Add(new Term(text, type, childCount));
		}
		private void Definition() {
			this.Relation();
			// ':' is right-associative through recursion, so "a:b:c" becomes a b c : :.
			if (this.Peek() == ':') {
				this.pos++;
				this.Definition();
				this.Add(":", TermType.Operator, 2);
			}
		}
		/// <summary>
		/// Operands joined left to right by any of the given operators.
		/// </summary>
		private void Binary(string operators, Action operand) {
			operand();
			// The loop makes these operators left-associative. "8-3-2" becomes 8 3 - 2 -, which is
			// 3.
			while (operators.IndexOf(this.Peek()) != -1) {
				// Peek has already skipped the whitespace, so pos is on the operator.
				char op = this.text[this.pos++];
				operand();
				this.Add(op.ToString(), TermType.Operator, 2);
			}
		}
		private void Relation() {
			this.Binary("≡<>≤≥≠", this.Sum);
		}
		private void Sum() {
			this.Binary("+-", this.Product);
		}
		private void Product() {
			this.Binary("*/", this.Unary);
		}
		private void Unary() {
			// Unary minus binds more loosely than '^'. "-2^2" becomes 2 2 ^ -, which is −4.
			if (this.Peek() == '-') {
				this.pos++;
				this.Unary();
				this.Add("-", TermType.Operator, 1);
			} else {
				this.Power();
			}
		}
		private void Power() {
			this.Primary();
			if (this.Peek() == '^') {
				this.pos++;
				// The exponent is parsed by Unary, so 2^-1 is accepted and 2^3^2 groups as
				// 2^(3^2).
				this.Unary();
				this.Add("^", TermType.Operator, 2);
			}
		}
		private void Primary() {
			char c = this.Peek();
			int start = this.pos;
			if (c == '(') {
				this.pos++;
				this.Definition();
				this.Expect(')');
				// A bracket term follows the inner terms, and Calculate passes its value through
				// unchanged.
				this.Add(Bracket.LeftVisible, TermType.Bracket, 1);
			} else if (c.ToString() == Symbol.Infinity) {
				this.pos++;
				this.Add(Symbol.Infinity, TermType.Operand, 0);
			} else if (Char.IsDigit(c) || c == this.decimalSymbol) {
				this.Digits();
				if (this.Next(this.decimalSymbol)) {
					this.pos++;
					this.Digits();
				}
				// An 'e' counts as an exponent only if at least one character follows it.
				if ((this.Next('e') || this.Next('E')) && this.pos + 1 < this.text.Length) {
					int mark = this.pos++;
					if (this.text[this.pos] == '+' || this.text[this.pos] == '-') {
						this.pos++;
					}
					if (this.pos < this.text.Length && Char.IsDigit(this.text[this.pos])) {
						this.Digits();
					} else {
						// If no digit follows the 'e' and its sign, pos goes back to the 'e'. The
						// 'e' is then not part of the number, so "2ex" ends the number at "2".
						this.pos = mark;
					}
				}
				this.Add(this.text.Substring(start, this.pos - start), TermType.Operand, 0);
			} else if (Char.IsLetter(c) || c == '_') {
				while (this.pos < this.text.Length && (Char.IsLetterOrDigit(this.text[this.pos]) || this.text[this.pos] == '_')) {
					this.pos++;
				}
				string name = this.text.Substring(start, this.pos - start);
				// A name directly followed by '(' is a function call. Each argument separated by a
				// comma is a full Definition, so an empty "f()" is a syntax error.
				if (this.Peek() == '(') {
					this.pos++;
					int count = 1;
					this.Definition();
					while (this.Peek() == ',') {
						this.pos++;
						this.Definition();
						count++;
					}
					this.Expect(')');
					// The function term comes after its arguments, with the argument count as its
					// ChildCount. "mat(3, 5, 2, 1)" becomes 3 5 2 1 mat with a count of 4.
					this.Add(name, TermType.Function, count);
				} else {
					this.Add(name, TermType.Operand, 0);
				}
			} else {
				// Any other character, including the end of the text, is an error.
				throw new EvaluationException(Error.SyntaxError);
			}
		}
		private bool Next(char c) {
			return this.pos < this.text.Length && this.text[this.pos] == c;
		}
		private void Digits() {
			while (this.pos < this.text.Length && Char.IsDigit(this.text[this.pos])) {
				this.pos++;
			}
		}
	}
}
