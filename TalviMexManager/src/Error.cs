/*
 * Error codes for evaluation failures, and the exception that carries one. The exception's message
 * is the name of the code, such as "SyntaxError", so a caller can read the Error property or the
 * message.
 */
using System;
namespace TalviMex.Manager {
	public enum Error {
		BadArgument,
		CannotIntegrate,
		WrongSolvingVariable,
		SolveRelationalOperator,
		NoSolutions,
		IntegerRequired,
		SummationPartFlow,
		GammaOfZeroOrNegative,
		NoRangeForInfinity,
		NonNegativeIntegerRequired,
		SyntaxError,
		UndefinedVariable,
		UnknownFunction,
		CannotDifferentiate
	}
	public class EvaluationException : Exception {
		private Error error;
		public Error Error {
			get {
				return this.error;
			}
		}
		public EvaluationException(Error error) : base(error.ToString()) {
			this.error = error;
		}
	}
}
