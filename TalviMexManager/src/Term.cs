using System;
namespace TalviMex.Manager {
	public enum TermType {
		Operand,
		Operator,
		Function,
		Bracket
	}
	/// <summary>
	/// One item of a postfix expression; ChildCount is the number of terms it takes from the
	/// stack (0 for an operand, 1 for a unary minus or a bracket, the argument count of a call).
	/// </summary>
	public class Term {
		private string text;
		private TermType type;
		private int childCount;
		public string Text {
			get {
				return this.text;
			}
			set {
				this.text = value;
			}
		}
		public TermType Type {
			get {
				return this.type;
			}
		}
		public int ChildCount {
			get {
				return this.childCount;
			}
		}
		public Term(string text, TermType type, int childCount) {
			this.text = text;
			this.type = type;
			this.childCount = childCount;
		}
		public Term(Term term) : this(term.text, term.type, term.childCount) {
		}
		public override string ToString() {
			return this.text;
		}
	}
}
