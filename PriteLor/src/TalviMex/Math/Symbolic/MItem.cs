using System;
using System.Collections.Generic;
using TalviMex.Manager;
namespace TalviMex.Math.Symbolic
{
	/// <summary>
	/// A node of an expression tree: an operand, or an operator or function over its items.
	/// </summary>
	public class MItem
	{
		private TermType type;
		private string text;
		private MItem[] items;
		public TermType Type
		{
			get { return this.type; }
		}
		public string Text
		{
			get { return this.text; }
		}
		public MItem[] Items
		{
			get { return this.items; }
		}
		public MItem this[int index]
		{
			get { return this.items[index]; }
		}
		public MItem(TermType type, string text, params MItem[] items)
		{
			this.type = type;
			this.text = text;
			this.items = items;
		}
		public override bool Equals(object other)
		{
			MItem item = other as MItem;
			if (item == null || item.type != this.type || item.text != this.text || item.items.Length != this.items.Length)
				return false;
			for (int i = 0; i < this.items.Length; i++)
				if (!this.items[i].Equals(item.items[i]))
					return false;
			return true;
		}
		public override int GetHashCode()
		{
			return this.text.GetHashCode();
		}
		/// <summary>
		/// Binding strength, from the loosest: ':' 0, relations 1, + - 2, * / 3, unary minus 4,
		/// ^ 5, operands and calls 6. A negative number binds as a unary minus.
		/// </summary>
		private int Precedence()
		{
			if (this.type == TermType.Operator)
			{
				if (this.items.Length == 1)
					return 4;
				string[] levels = { ":", "≡<>≤≥≠", "+-", "*/" };
				for (int p = 0; p < levels.Length; p++)
					if (levels[p].Contains(this.text))
						return p;
				return this.text == "^" ? 5 : 1;
			}
			return this.type == TermType.Operand && this.text.StartsWith("-") ? 4 : 6;
		}
		/// <summary>
		/// Infix text that TalviMex.Manager.Converter.ToTerms reads back, with parentheses only
		/// where the binding needs them.
		/// </summary>
		public override string ToString()
		{
			if (this.type == TermType.Function)
				return this.text + "(" + String.Join(", ", Array.ConvertAll(this.items, i => i.ToString())) + ")";
			if (this.type != TermType.Operator)
				return this.text;
			int p = this.Precedence();
			if (this.items.Length == 1)
				return this.text + Wrap(this.items[0], this.items[0].Precedence() < p);
			// '^' reads only a primary on its left and groups to the right; the others group to
			// the left.
			bool power = this.text == "^";
			return Wrap(this.items[0], power ? this.items[0].Precedence() <= p : this.items[0].Precedence() < p) +
				this.text + Wrap(this.items[1], power ? this.items[1].Precedence() < 4 : this.items[1].Precedence() <= p);
		}
		private static string Wrap(MItem item, bool bracket)
		{
			return bracket ? "(" + item + ")" : item.ToString();
		}
	}
}
