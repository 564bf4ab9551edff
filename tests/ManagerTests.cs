/*
 * Covers the manager layer: a grid control's clicks and timer, unit definitions, localized term
 * names, text-to-postfix conversion, argument splitting and a list control. Non-public handlers
 * are invoked by reflection through Call, so the tests depend on their exact names and parameter
 * lists.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using TalviMex.Manager;

public class ManagerTests {
	static string Postfix(Term[] terms) {
		return string.Join(" ", (object[])terms);
	}

	/// <summary>
	/// Looks up a non-public instance method by name and invokes it; a wrong name makes GetMethod
	/// return null and Invoke then fails.
	/// </summary>
	static object Call(object target, string name, params object[] args) {
		return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
	}

	[Fact]
	public void ActiveGridClickTogglesTimerAndTickInvalidatesNextBand() {
		ActiveGrid grid = new ActiveGrid();
		grid.Size = new Size(90, 90);
		grid.CreateControl();
		Assert.False(grid.StopOnStart);
		// A left click sets StopOnStart, and a right click clears it again.
		Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
		Assert.True(grid.StopOnStart);
		Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
		Assert.False(grid.StopOnStart);
		grid.StopOnStart = true;

		// Each tick invalidates the next horizontal band, one tenth of the height: with 90 pixels
		// the bands are 9 high, first at y 0 and then at y 9.
		ArrayList bands = new ArrayList();
		grid.Invalidated += delegate(object s, InvalidateEventArgs e) { bands.Add(e.InvalidRect); };
		grid.Show();
		Call(grid, "sur_timer_Tick", null, EventArgs.Empty);
		Call(grid, "sur_timer_Tick", null, EventArgs.Empty);
		Assert.Equal(new Rectangle(0, 0, 90, 9), bands[0]);
		Assert.Equal(new Rectangle(0, 9, 90, 9), bands[1]);
	}

	[Fact]
	public void UnitRelationIsParsedAndGetsTheLocalDecimalSymbol() {
		// The decimal symbol is global, so it is saved and restored in finally to keep other tests
		// unaffected.
		char saved = GlobalParams.DecimalSymbol;
		GlobalParams.DecimalSymbol = ',';
		try {
			UnitDefinition unit = new UnitDefinition("in", "2.54*cm", null, UnitType.Length);
			// The relation is written with "." but its number displays with the current symbol
			// ",".
			Assert.Equal("2,54 cm *", Postfix(unit.Relation));
			Assert.Null(new UnitDefinition("m", null, null, UnitType.Length, true).Relation);
		} finally {
			GlobalParams.DecimalSymbol = saved;
		}
	}

	[Fact]
	public void TermNameFallsBackToTheDefaultName() {
		// GetName returns the entry for the given key. It falls back to the name under the default
		// key, Guid.Empty here, both when the entry is empty and when the key is absent.
		Guid rus = Guid.NewGuid(), empty = Guid.NewGuid();
		Hashtable names = new Hashtable();
		names[Guid.Empty] = "sin";
		names[rus] = "синус";
		names[empty] = "";
		TermInfo info = new TermInfo(names, Guid.Empty, TermType.Function, 1, null, FunctionSection.Unknown, true);
		Assert.Equal("синус", info.GetName(rus));
		Assert.Equal("sin", info.GetName(empty));
		Assert.Equal("sin", info.GetName(Guid.NewGuid()));
	}

	/// <summary>
	/// The expected postfix shows ^ as right-associative, - as left-associative, unary minus as a
	/// trailing "-", parentheses as a "(" term and ":" applied last; the only function term, mat,
	/// has four children.
	/// </summary>
	[Theory]
	[InlineData("1+2*x^2^3", "1 2 x 2 3 ^ ^ * +")]
	[InlineData("a-b-c", "a b - c -")]
	[InlineData("-x^2*-3", "x 2 ^ - 3 - *")]
	[InlineData("(a+1)/2", "a 1 + ( 2 /")]
	[InlineData("f:mat(1.5, -x, 2,1)≤∞", "f 1.5 x - 2 1 mat ∞ ≤ :")]
	public void ToTermsGivesPostfix(string text, string postfix) {
		Term[] terms = Converter.ToTerms(text);
		Assert.Equal(postfix, Postfix(terms));
		Term call = Array.Find(terms, t => t.Type == TermType.Function);
		if (call != null) {
			Assert.Equal(4, call.ChildCount);
		}
		// An unclosed parenthesis makes conversion throw.
		Assert.Throws<EvaluationException>(() => Converter.ToTerms("2*(x"));
	}

	[Fact]
	public void LocalizerSplitsTheArgumentsOfACall() {
		Term[] terms = Converter.ToTerms("mat(1, x+el(v, 2), -3, 3, 1)");
		// Localizer takes the index of the call term, the last one here, and returns the postfix
		// terms of each argument in order, nested calls included.
		Term[][] args = TalviMex.Manager.Expression.Localizer(terms, terms.Length - 1);
		Assert.Equal(new string[] { "1", "x v 2 el +", "3 -", "3", "1" }, Array.ConvertAll(args, Postfix));
	}

	[Fact]
	public void VariousListTakesAFirstSelectionBeforeItsItems() {
		// Setting SelectedIndex before the list has any items must not throw; after an item is
		// added, index 0 holds.
		VariousList list = new VariousList();
		list.SelectedIndex = 0;
		list.Items.Add(new VariousItem("a", 2, 2));
		list.SelectedIndex = 0;
		Assert.Equal(0, list.SelectedIndex);
	}
}
