using System;
using System.Globalization;
namespace TalviMex.Manager {
	public class MathMethods {
		/// <summary>
		/// The number's round-trip text with the current decimal symbol.
		/// </summary>
		public static string LongNumber(double value) {
			return value.ToString("R", CultureInfo.InvariantCulture).Replace('.', GlobalParams.DecimalSymbol);
		}
		public static bool IsNumber(string text) {
			double value;
			return ToDouble(text, out value);
		}
		/// <summary>
		/// Reads a number written with the current decimal symbol.
		/// </summary>
		public static bool ToDouble(string text, out double value) {
			NumberFormatInfo format = new NumberFormatInfo();
			format.NumberDecimalSeparator = GlobalParams.DecimalSymbol.ToString();
			return double.TryParse(text, NumberStyles.Float, format, out value);
		}
	}
}
